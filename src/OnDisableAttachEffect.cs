/*
 * When this object is disabled, takes an instance of the effect from the pool and activates it at
 * this object's position.
 */
using UnityEngine;

public class OnDisableAttachEffect: MonoBehaviour
{
    public GameObject effect;
    private bool isApplicationQuitting = false;

    void OnDisable()
    {
        // Unity calls OnApplicationQuit before OnDisable at shutdown, so this skips spawning
        // effects while quitting.
        if (isApplicationQuitting) return;
        GameObject tempEffect = EffectsPool.instance.GetEffect(effect);
        tempEffect.transform.position = transform.position;
        tempEffect.SetActive(true);
    }

    private void OnApplicationQuit()
    {
        isApplicationQuitting = true;
    }
}
