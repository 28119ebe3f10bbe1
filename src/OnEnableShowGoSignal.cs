/*
 * Shows the go signal for the configured duration when enabled, and hides it on disable if
 * hideGoSignalOnDisable is set. Both steps are skipped when no GeneralUI exists.
 */
using UnityEngine;

public class OnEnableShowGoSignal : MonoBehaviour
{
    public int duration = 5;
    public bool hideGoSignalOnDisable;

    void OnEnable()
    {
        if (GeneralUI.instance != null)
        {
            GeneralUI.instance.ShowGoSignal(duration);
        }
    }

    void OnDisable()
    {
        if (hideGoSignalOnDisable)
        {
            if (GeneralUI.instance != null)
            {
                GeneralUI.instance.HideGoSignal();
            }
        }
    }
}
