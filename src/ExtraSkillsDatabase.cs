using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene singleton holding the extra skills as the inspector fills "skillsList", in the order of
/// the skills' radial menu. A skill id no record holds costs nothing, has no object (null), and
/// gives an empty info record (its callers do not test for null).
/// </summary>
public class ExtraSkillsDatabase : MonoBehaviour
{
    public static ExtraSkillsDatabase instance;

    public List<ExtraSkillInfo> skillsList;

    private void Awake()
    {
        // The last instance to wake replaces any earlier one.
        instance = this;
    }

    public ExtraSkillInfo GetSkillInfo(ExtraSkillId skillId)
    {
        for (int i = 0; i < skillsList.Count; i++)
        {
            if (skillsList[i].skillId == skillId)
            {
                return skillsList[i];
            }
        }
        ExtraSkillInfo info = new ExtraSkillInfo();
        info.skillId = skillId;
        info.name = "";
        info.description = "";
        return info;
    }

    public int GetSkillInitialScrap(ExtraSkillId skillId)
    {
        return GetSkillInfo(skillId).scrapCost;
    }

    public float GetSkillInitialStamina(ExtraSkillId skillId)
    {
        return GetSkillInfo(skillId).staminaCost;
    }

    public GameObject GetSkillObject(ExtraSkillId skillId)
    {
        return GetSkillInfo(skillId).skillObject;
    }
}
