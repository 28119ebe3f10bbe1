/*
 * Keeps one background-music AudioSource alive across scene loads and fades its volume on request.
 * When a second instance wakes with a clip name different from the current instance's, it destroys
 * the old one and takes its place. With the same clip name, the newcomer destroys itself, so that
 * music carries on uninterrupted. ChangeVolume records the start and target, and Update
 * interpolates between them over VolumeChangeTime seconds.
 */
using UnityEngine;

public class BGMChange : MonoBehaviour
{
    public static BGMChange instance;

    float VolumeChangeTime = 1;

    public AudioSource audioSource { get; set; }

    float oriVolume = 0;
    float newVolume = 0;
    float timeCounter = 0;

    bool VolumeChange = false;
    void Awake()
    {
        audioSource = GetComponent<AudioSource>();

        if (instance != null)
        {
            print(instance.audioSource.clip.name);
            print(audioSource.clip.name);

            if (instance.audioSource.clip.name != audioSource.clip.name)
            {
                Destroy(instance.gameObject);

                instance = this;
                DontDestroyOnLoad(gameObject);
            }
            else
            {
                Destroy(gameObject);
            }
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }

    void Update()
    {
        if (VolumeChange == true)
        {
            timeCounter += Time.deltaTime;
            // Linear fade: going from 1 to 0.2 with the default 1 second, the volume is 0.6 after
            // 0.5 s.
            float part = timeCounter / VolumeChangeTime;

            if (part > 1)
                part = 1f;

            audioSource.volume = Mathf.Lerp(oriVolume, newVolume, part);

            if (part >= 1)
            {
                VolumeChange = false;
                timeCounter = 0;
            }
        }
    }

    public void ChangeVolume(float volume)
    {
        timeCounter = 0;
        oriVolume = audioSource.volume;
        newVolume = volume;
        VolumeChange = true;
    }
}
