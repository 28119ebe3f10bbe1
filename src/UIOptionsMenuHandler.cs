using UnityEngine;

/// <summary>
/// Saves the settings of the options menu it sits beside (UIOptionsMenu) to the preferences. The
/// volumes and toggles live in OptionsController, which reads these preferences back when it
/// starts. The screen mode is applied when it is chosen (ui_graphicsOptions) and the player keeps
/// it between runs, so saving the video settings only writes the preferences out.
/// </summary>
public class UIOptionsMenuHandler : MonoBehaviour
{
    public void SaveVideoSettings()
    {
        PlayerPrefs.Save();
    }

    /// <summary>
    /// OptionsController writes its options all together, since it reads them back only when all
    /// are there.
    /// </summary>
    public void SaveAudioSettings()
    {
        OptionsController.instance.SaveDefaultOptions();
        PlayerPrefs.Save();
    }
}
