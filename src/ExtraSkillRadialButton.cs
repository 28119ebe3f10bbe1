using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// One option of the extra skills menu. Checks enables it while the scrap and the actor's stamina
/// cover the skill's starting costs (and, for repairTurret, a tower stands on the actor's square).
/// Selecting it shows its info through ExtraSkillsUI. A disabled button runs no command, even when
/// its onClick is invoked directly.
/// </summary>
public class ExtraSkillRadialButton : MonoBehaviour, ISelectHandler
{
    public ExtraSkillId skillId;
    public Button button;
    public Image img_icon;
    [Tooltip("Filled with the part of the cooldown left")]
    public Image img_cooldownFill;

    public void SetSkillId(ExtraSkillId skillId)
    {
        this.skillId = skillId;
        if (img_icon != null)
        {
            img_icon.sprite = ExtraSkillsDatabase.instance.GetSkillInfo(skillId).icon;
        }
    }

    public void SetCooldownFill(float fill)
    {
        img_cooldownFill.fillAmount = fill;
    }

    public void Checks(Vector2 coordsInGrid, Actor actor)
    {
        ExtraSkillInfo info = ExtraSkillsDatabase.instance.GetSkillInfo(skillId);

        bool enoughScrap = GameController.instance.CheckAvailableScrap(info.scrapCost);
        bool enoughStamina = info.staminaCost <= 0 || actor.STA >= info.staminaCost;
        bool target = skillId != ExtraSkillId.repairTurret || ConstructionGrid.instance.GetTowerActorInGrid(coordsInGrid) != null;

        button.interactable = enoughScrap && enoughStamina && target;
    }

    public void EnableButton()
    {
        button.interactable = true;
    }

    public void DisableButton()
    {
        button.interactable = false;
    }

    public void AddButtonCommand(UnityAction command)
    {
        button.onClick.AddListener(() =>
        {
            if (button.interactable)
            {
                command();
            }
        });
    }

    public void ClearButtonCommands()
    {
        button.onClick.RemoveAllListeners();
    }

    /// <summary>
    /// Makes a pooled button blank again for its next use.
    /// </summary>
    public void ResetButton()
    {
        skillId = ExtraSkillId.none;
        button.interactable = true;
        SetCooldownFill(0);
    }

    public void OnSelect(BaseEventData eventData)
    {
        ExtraSkillsUI.instance.StartSelectedButton(this, button);
    }
}
