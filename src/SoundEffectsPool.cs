using FMODUnity;
using UnityEngine;

/// <summary>
/// The interface sounds that several scripts share (cursor moves, a failed combo sequence, the
/// low-health warning), played through SoundEffectsHandler.
/// </summary>
public class SoundEffectsPool : MonoBehaviour
{
    public static SoundEffectsPool instance;

    [EventRef]
    public string sfx_comboSequenceFail, sfx_uiMoveCursor, sfx_lowHealth;

    private void Awake()
    {
        instance = this;
    }

    public void PlayComboSequenceFail()
    {
        Play(sfx_comboSequenceFail);
    }

    public void PlayUIMoveCursor()
    {
        Play(sfx_uiMoveCursor);
    }

    public void PlayLowHealth()
    {
        Play(sfx_lowHealth);
    }

    private void Play(string fmodEvent)
    {
        if (SoundEffectsHandler.instance != null)
        {
            SoundEffectsHandler.instance.Play2DSfx(fmodEvent);
        }
    }
}
