using UnityEngine;
using FMODUnity;

//sounds that play without animations, like for example, being poisoned, burning or shocked. These play on loop until the status ends
public class ActorExtraSoundEffects : MonoBehaviour
{
    /// <summary>
    /// Each status sound plays only when its event path is not null or whitespace.
    /// </summary>
    [EventRef]
    public string sfx_burning, sfx_poisoned, sfx_shocked;

    public void PlayBurning()
    {
        if (string.IsNullOrWhiteSpace(sfx_burning) == false)
            SoundEffectsHandler.instance.FMODPlaySfx(sfx_burning, transform.position);
    }

    public void PlayPoisoned()
    {
        if (string.IsNullOrWhiteSpace(sfx_poisoned) == false)
            SoundEffectsHandler.instance.FMODPlaySfx(sfx_poisoned, transform.position);
    }

    public void PlayShocked()
    {
        if (string.IsNullOrWhiteSpace(sfx_shocked) == false)
            SoundEffectsHandler.instance.FMODPlaySfx(sfx_shocked, transform.position);
    }
}
