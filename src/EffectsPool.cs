/*
 * Hands out visual effect objects from a scene-wide singleton. Pooled requests go through
 * GetEffect, which scans the list of ObjectPool components for one whose parentObject is the
 * requested prefab. When none yields an object, CreateNewPool adds a new ObjectPool component to
 * this GameObject. Each frame Update drops destroyed entries from those pools and pulls inactive
 * ones back under this transform, so objects handed out under another parent return here once they
 * are switched off. Most Get…Effect helpers bypass the pool and instantiate a fresh copy under the
 * given parent. GetEffect needs Start to have run, since effectsPool is only created there.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EffectsPool : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the EffectsPool that woke last; callers reach the pool through it.
    /// </summary>
    public static EffectsPool instance;
    /// <summary>
    /// One ObjectPool per prefab, matched by each pool's parentObject, added lazily by
    /// CreateNewPool.
    /// </summary>
    private List<ObjectPool> effectsPool;

    [Header("Generic Effects shelf")]
    public GameObject shortCircuitEffect;
    public GameObject smokeEffect;
    public GameObject burningEffect;
    public GameObject shockingEffect;
    public GameObject soakedEffect;
    public GameObject poisonedEffect;
    public GameObject chilledEffect;
    public GameObject frozenEffect;
    public GameObject healEffect;

    [Space(10)]
    public GameObject interaction_steam;

    [Space(10)]
    public GameObject armorImpactEffect;
    public GameObject blockImpactEffect;

    public EffectEMPChainGrid empChain;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        effectsPool = new List<ObjectPool>();
    }

    private void Update()
    {
        // Visits every pool's entries; the inner loop runs backwards so that RemoveAt(j) never
        // shifts an entry that has not been checked yet.
        for (int i = 0; i < effectsPool.Count; i++)
        {
            for (int j = effectsPool[i].pool.Count - 1; j >= 0; j--)
            {
                // Unity's overloaded == treats destroyed objects as null, so entries destroyed
                // elsewhere, for example together with a parent they were following, are dropped
                // here.
                if(effectsPool[i].pool[j] == null)
                {
                    effectsPool[i].pool.RemoveAt(j);
                    continue;
                }

                // An inactive entry still sitting under another parent is moved back here, so
                // destroying that parent later does not take the pooled object with it.
                if (!effectsPool[i].pool[j].activeInHierarchy && effectsPool[i].pool[j].transform.parent != transform)
                {
                    effectsPool[i].pool[j].transform.SetParent(transform);
                }
            }
        }
    }

    /// <summary>
    /// Returns an object for the prefab identifier, parented to the pool. If several pools share
    /// the identifier, the last one scanned wins. If that pool yields null, another pool for the
    /// same prefab is created.
    /// </summary>
    public GameObject GetEffect(GameObject identifier)
    {
        GameObject effect = null;
        for (int i = 0; i < effectsPool.Count; i++)
        {
            if (effectsPool[i].parentObject == identifier)
            {
                effect = effectsPool[i].GetAvailableObject();
            }
        }
        if (effect == null)
        {
            effect = CreateNewPool(identifier);
        }
        // Exceptions from reparenting are swallowed, such as when creation also failed and effect
        // is null, and the null is returned.
        try
        {
            effect.transform.SetParent(transform);
        } catch(Exception e) { }

        return effect;
    }

    /// <summary>
    /// Uses the same lookup as the overload above, then writes direction into localScale, so (-1,
    /// 1, 1) mirrors the effect along x.
    /// </summary>
    public GameObject GetEffect(GameObject identifier, Vector3 direction)
    {
        GameObject effect = null;
        for (int i = 0; i < effectsPool.Count; i++)
        {
            if (effectsPool[i].parentObject == identifier)
            {
                effect = effectsPool[i].GetAvailableObject();
            }
        }
        if (effect == null)
        {
            effect = CreateNewPool(identifier);
        }
        effect.transform.SetParent(transform);
        effect.transform.localScale = direction;
        return effect;
    }

    /// <summary>
    /// Uses the same lookup, but the effect is attached to parent only when its EffectSettings has
    /// followParent set. Otherwise it keeps whatever parent it already has, and the zeroed
    /// localPosition is relative to that parent.
    /// </summary>
    public GameObject GetEffect(GameObject identifier, Vector3 direction, Transform parent)
    {
        GameObject effect = null;
        for (int i = 0; i < effectsPool.Count; i++)
        {
            if (effectsPool[i].parentObject == identifier)
            {
                effect = effectsPool[i].GetAvailableObject();
            }
        }
        if (effect == null)
        {
            effect = CreateNewPool(identifier);
        }

        //if the effect is still null the identifier was lost
        if(effect == null)
        {
            return effect;
        }

        EffectSettings settings = effect.GetComponent<EffectSettings>();
        if (settings != null && settings.followParent)
        {
            effect.transform.SetParent(parent);
        }
        
        effect.transform.localScale = direction;
        // A zero local position puts the effect on the origin of parent when it followed, or on
        // the origin of its existing parent otherwise.
        effect.transform.localPosition = Vector3.zero;
        return effect;
    }

    /// <summary>
    /// Adds an ObjectPool component to this GameObject, gives it the prefab and takes the first
    /// object before registering the pool. An exception at any step is swallowed, leaving effect
    /// null; if the exception comes before Add, the pool is also left out of effectsPool.
    /// </summary>
    private GameObject CreateNewPool(GameObject identifier)
    {
        GameObject effect = null;
        try
        {
            ObjectPool newPool = gameObject.AddComponent<ObjectPool>();
            newPool.SetObject(identifier);
            effect = newPool.GetAvailableObject();
            effectsPool.Add(newPool);
        } catch(Exception e) { }
        
        return effect;
    }

    /// <summary>
    /// Not pooled: each call instantiates a new copy as a child of parent, centred on it and
    /// activated. Returns null when the prefab field is empty. The status and impact helpers below
    /// follow the same pattern.
    /// </summary>
    public GameObject GetShortCircuitEffect(Transform parent)
    {
        if (shortCircuitEffect != null)
        {
            GameObject newShortCircuitEffect = Instantiate(shortCircuitEffect, parent);
            newShortCircuitEffect.transform.localPosition = Vector3.zero;
            newShortCircuitEffect.SetActive(true);
            return newShortCircuitEffect;
        }
        return null;
    }

    public GameObject GetSmokeEffect(Transform parent)
    {
        if (smokeEffect != null)
        {
            GameObject newShortCircuitEffect = Instantiate(smokeEffect, parent);
            newShortCircuitEffect.transform.localPosition = Vector3.zero;
            newShortCircuitEffect.SetActive(true);
            return newShortCircuitEffect;
        }
        return null;
    }

    public GameObject GetBurningEffect(Transform parent)
    {
        if (burningEffect != null)
        {
            GameObject newShortCircuitEffect = Instantiate(burningEffect, parent);
            newShortCircuitEffect.transform.localPosition = Vector3.zero;
            newShortCircuitEffect.SetActive(true);
            return newShortCircuitEffect;
        }
        return null;
    }

    public GameObject GetShockingEffect(Transform parent)
    {
        if (shockingEffect != null)
        {
            GameObject newShortCircuitEffect = Instantiate(shockingEffect, parent);
            newShortCircuitEffect.transform.localPosition = Vector3.zero;
            newShortCircuitEffect.SetActive(true);
            return newShortCircuitEffect;
        }
        return null;
    }

    public GameObject GetSoakedEffect(Transform parent)
    {
        if (soakedEffect != null)
        {
            GameObject newShortCircuitEffect = Instantiate(soakedEffect, parent);
            newShortCircuitEffect.transform.localPosition = Vector3.zero;
            newShortCircuitEffect.SetActive(true);
            return newShortCircuitEffect;
        }
        return null;
    }

    public GameObject GetPoisonedEffect(Transform parent)
    {
        if (poisonedEffect != null)
        {
            GameObject newShortCircuitEffect = Instantiate(poisonedEffect, parent);
            newShortCircuitEffect.transform.localPosition = Vector3.zero;
            newShortCircuitEffect.SetActive(true);
            return newShortCircuitEffect;
        }
        return null;
    }

    public GameObject GetChilledEffect(Transform parent)
    {
        if (chilledEffect != null)
        {
            GameObject newShortCircuitEffect = Instantiate(chilledEffect, parent);
            newShortCircuitEffect.transform.localPosition = Vector3.zero;
            newShortCircuitEffect.SetActive(true);
            return newShortCircuitEffect;
        }
        return null;
    }

    public GameObject GetFrozenEffect(Transform parent)
    {
        if (frozenEffect != null)
        {
            GameObject newShortCircuitEffect = Instantiate(frozenEffect, parent);
            newShortCircuitEffect.transform.localPosition = Vector3.zero;
            newShortCircuitEffect.SetActive(true);
            return newShortCircuitEffect;
        }
        return null;
    }

    /// <summary>
    /// Pooled, unlike its neighbours: the effect stays a child of the pool, and parent's world
    /// position is written as its local position. It therefore lands on parent only when the pool's
    /// transform sits at the origin, unrotated and unscaled.
    /// </summary>
    public GameObject GetInteractionSteamEffect(Transform parent)
    {
        if (interaction_steam != null)
        {
            GameObject newShortCircuitEffect = GetEffect(interaction_steam);
            newShortCircuitEffect.transform.localPosition = parent.position;
            newShortCircuitEffect.SetActive(true);

            return newShortCircuitEffect;
        }
        return null;
    }

    public GameObject GetArmorImpactEffect(Transform parent)
    {
        if (armorImpactEffect != null)
        {
            GameObject newShortCircuitEffect = Instantiate(armorImpactEffect, parent);
            newShortCircuitEffect.transform.localPosition = Vector3.zero;
            newShortCircuitEffect.SetActive(true);

            return newShortCircuitEffect;
        }
        return null;
    }

    public GameObject GetBlockImpactEffect(Transform parent)
    {
        if (blockImpactEffect != null)
        {
            GameObject newShortCircuitEffect = Instantiate(blockImpactEffect, parent);
            newShortCircuitEffect.transform.localPosition = Vector3.zero;
            newShortCircuitEffect.SetActive(true);

            return newShortCircuitEffect;
        }
        return null;
    }

    public GameObject GetHealEffect(Transform parent)
    {
        if (healEffect != null)
        {
            GameObject newShortCircuitEffect = Instantiate(healEffect, parent);
            newShortCircuitEffect.transform.localPosition = Vector3.zero;
            newShortCircuitEffect.SetActive(true);

            return newShortCircuitEffect;
        }
        return null;
    }

    /// <summary>
    /// Draws the chain grid's GameObject from the pool and returns its EffectEMPChainGrid
    /// component.
    /// </summary>
    public EffectEMPChainGrid GetEmpChainEffect()
    {
        if(empChain != null)
        {
            return GetEffect(empChain.gameObject).GetComponent<EffectEMPChainGrid>();
        }

        return null;
    }
}
