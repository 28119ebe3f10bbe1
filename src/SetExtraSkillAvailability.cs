/*
 * Marks a skill available or unavailable in the skills menu, once at Start or when the component
 * is disabled, as setOnDisable chooses.
 */
using UnityEngine;

public class SetExtraSkillAvailability : MonoBehaviour
{
    public bool available;
    public bool setOnDisable;
    public ExtraSkillId skill;

    // Use this for initialization
    void Start()
    {
        if (!setOnDisable)
        {
            if (available)
            {
                // Removing drops one matching entry, undoing one earlier add.
                ExtraSkillsUI.instance.RemoveFromUnavaliableList(skill);
            }
            else
            {
                ExtraSkillsUI.instance.AddToUnavailableList(skill);
            }
        }
    }

    private void OnDisable()
    {
        if (setOnDisable)
        {
            if (available)
            {
                ExtraSkillsUI.instance.RemoveFromUnavaliableList(skill);
            }
            else
            {
                ExtraSkillsUI.instance.AddToUnavailableList(skill);
            }
        }
    }
}
