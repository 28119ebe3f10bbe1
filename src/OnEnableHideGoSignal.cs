/*
 * Hides the go signal on the general UI when enabled, if that UI exists.
 */
using UnityEngine;

public class OnEnableHideGoSignal : MonoBehaviour
{
    void OnEnable()
    {
        if (GeneralUI.instance != null)
        {
            GeneralUI.instance.HideGoSignal();
        }
    }
}
