/*
 * Plays the clip at the object's current position and at the set volume, every time the object is
 * enabled.
 */
using UnityEngine;

public class SoundOnEnableObject : MonoBehaviour {

    public AudioClip clip;
    public float volume = 1;

    void OnEnable()
    {
        AudioSource.PlayClipAtPoint(clip, gameObject.transform.position, volume);
    }
}
