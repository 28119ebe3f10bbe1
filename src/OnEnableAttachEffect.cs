/*
 * On enable, takes an effect from the pool, parents it to this object at the local origin and
 * activates it. On disable it can optionally destroy that effect.
 */
using UnityEngine;

public class OnEnableAttachEffect: MonoBehaviour
{
    public GameObject effectToAttach;
    public bool destroyEffectOnDisable;

    private GameObject effectAttached;

    void OnEnable()
    {
        GameObject tempEffect = EffectsPool.instance.GetEffect(effectToAttach);
        tempEffect.transform.parent = transform;
        tempEffect.transform.localPosition = Vector3.zero;
        tempEffect.SetActive(true);
        // Only the most recent effect is remembered, so only that one can be destroyed on disable.
        effectAttached = tempEffect;
    }

    void OnDisable()
    {
        if(destroyEffectOnDisable && effectAttached != null)
        {
            GameObject.Destroy(effectAttached);
        }
    }
}
