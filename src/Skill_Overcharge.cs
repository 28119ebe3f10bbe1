/*
 * Starts this skill's menu cooldown whenever the component is disabled, if the menu exists.
 */
using UnityEngine;

public class Skill_Overcharge : MonoBehaviour
{
    public ExtraSkillId id;

    private void OnDisable()
    {
        if (ExtraSkillsUI.instance != null)
            ExtraSkillsUI.instance.SetCooldown(id);
    }
}
