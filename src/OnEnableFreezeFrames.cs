/*
 * Passes the configured frame count to the time handler's SetFreezeFrames when enabled.
 */
using UnityEngine;

public class OnEnableFreezeFrames : MonoBehaviour
{
    public int freezeFrames;
    
    void OnEnable()
    {
        TimeHandler.instance.SetFreezeFrames(freezeFrames);
    }
}
