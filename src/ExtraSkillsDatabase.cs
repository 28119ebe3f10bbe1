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
        ExtraSkillInfo info = FindSkill(skillId);
        if (info == null)
        {
            info = new ExtraSkillInfo();
            info.skillId = skillId;
            info.name = "";
            info.description = "";
        }
        return info;
    }

    public int GetSkillInitialScrap(ExtraSkillId skillId)
    {
        ExtraSkillInfo info = FindSkill(skillId);
        return info != null ? info.scrapCost : 0;
    }

    public float GetSkillInitialStamina(ExtraSkillId skillId)
    {
        ExtraSkillInfo info = FindSkill(skillId);
        return info != null ? info.staminaCost : 0f;
    }

    public GameObject GetSkillObject(ExtraSkillId skillId)
    {
        ExtraSkillInfo info = FindSkill(skillId);
        return info != null ? info.skillObject : null;
    }

    private ExtraSkillInfo FindSkill(ExtraSkillId skillId)
    {
        if (skillsList == null)
        {
            return null;
        }
        for (int i = 0; i < skillsList.Count; i++)
        {
            if (skillsList[i] != null && skillsList[i].skillId == skillId)
            {
                return skillsList[i];
            }
        }
        return null;
    }
}
