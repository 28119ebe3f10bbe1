/*
 * Holds the aura effect object that EffectAuraRemove components below it hide and show again.
 */
using UnityEngine;

public class EffectAura : MonoBehaviour
{
    public GameObject effect;

}
