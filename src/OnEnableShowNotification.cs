/*
 * Shows the configured notification text for the set duration when enabled, and can optionally
 * hide it on disable. Both calls are skipped when no GeneralUI exists.
 */
using UnityEngine;

public class OnEnableShowNotification: MonoBehaviour
{
    [TextArea]
    public string notification;
    public float duration;

    public bool hideNotificationOnDisable;

    public void OnEnable()
    {
        if (GeneralUI.instance != null)
        {
            GeneralUI.instance.ShowNotification(notification, duration);
        }
    }

    public void OnDisable()
    {
        if (hideNotificationOnDisable)
            if (GeneralUI.instance != null)
            {
                GeneralUI.instance.HideNotification();
            }
    }
}
