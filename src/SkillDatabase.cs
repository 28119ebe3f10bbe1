using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AddressableAssets;

/// <summary>
/// Scene singleton holding the dogs' skills as the inspector fills "skills", one record per perk.
/// A perk no record holds gives null (callers test for it).
/// </summary>
public class SkillDatabase : MonoBehaviour
{
    public static SkillDatabase instance;

    public List<SkillRecord> skills;

    private void Awake()
    {
        // The last instance to wake replaces any earlier one.
        instance = this;
    }

    public SkillRecord getSkillRecord(Perk perk)
    {
        for (int i = 0; i < skills.Count; i++)
        {
            if (skills[i].perk == perk)
            {
                return skills[i];
            }
        }
        return null;
    }

    /// <summary>
    /// The addressable DogModifier prefab that holds the skill's per-level objects, or null.
    /// </summary>
    public AssetReference GetSkillModifier(Perk perk)
    {
        SkillRecord skill = getSkillRecord(perk);
        return skill != null ? skill.skillModifier : null;
    }
}
