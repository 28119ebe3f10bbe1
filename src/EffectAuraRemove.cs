/*
 * On Start, hides the effect of the nearest EffectAura on this object or a parent. If
 * reenableOnDisable is set, it shows that effect again when this component is disabled.
 */
using UnityEngine;

public class EffectAuraRemove : MonoBehaviour
{
    EffectAura aura;
    public bool reenableOnDisable;

    void Start()
    {
        aura = GetComponentInParent<EffectAura>();
        if(aura != null)
        {
            aura.effect.SetActive(false);
        }
    }

    private void OnDisable()
    {
        if(aura != null && reenableOnDisable)
        {
            aura.effect.SetActive(true);
        }
    }
}
