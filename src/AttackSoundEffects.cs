/*
 * Plays one randomly chosen clip for an attack, active, hit, block or clash event through the
 * shared SoundEffectsHandler instance, at this object's transform and with the volume paired with
 * that clip array.
 */
using UnityEngine;

//sounds played when someone attacks, active frames, get hit, get block and clash, is shared by everyone
//we might want to dynamically load it somehow
public class AttackSoundEffects : MonoBehaviour
{
    /// <summary>
    /// Each volume is passed only with clips from the array declared right after it.
    /// </summary>
    [Header("Attack sound effects")]
    public float attackVolume = 1;
    public AudioClip[] attack;
    [Header("Active sound effects")]
    public float activeVolume = 1;
    public AudioClip[] active;
    [Header("Hit sound effects")]
    public float hitVolume = 1;
    public AudioClip[] hit;
    [Header("Blocked sound effects")]
    public float blockVolume = 1;
    public AudioClip[] block;
    [Header("Clash sound effects")]
    public float clashVolume = 1;
    public AudioClip[] clash;

    public void PlayAttack(Vector3 position)
    {
        // An empty array plays nothing; the integer Random.Range excludes its upper bound, so with
        // 3 clips the index is 0, 1 or 2.
        if (attack.Length != 0)
            SoundEffectsHandler.instance.PlaySfx(attack[Random.Range(0, attack.Length)], transform, attackVolume);
    }

    public void PlayActive(Vector3 position)
    {
        if (active.Length != 0)
            SoundEffectsHandler.instance.PlaySfx(active[Random.Range(0, active.Length)], transform, activeVolume);
    }

    public void PlayHit(Vector3 position)
    {
        if (hit.Length != 0)
            SoundEffectsHandler.instance.PlaySfx(hit[Random.Range(0, hit.Length)], transform, hitVolume);
    }

    public void PlayBlock(Vector3 position)
    {
        if (block.Length != 0)
            SoundEffectsHandler.instance.PlaySfx(block[Random.Range(0, block.Length)], transform, blockVolume);
    }

    public void PlayClash(Vector3 position)
    {
        if (clash.Length != 0)
            SoundEffectsHandler.instance.PlaySfx(clash[Random.Range(0, clash.Length)], transform, clashVolume);
    }
}
