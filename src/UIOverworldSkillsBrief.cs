/*
 * Shows a brief card for one extra skill and reports when the player dismisses it. SetSkill fills
 * the icon, name and description from the skill database; pressing UISubmit or calling Confirm
 * enables exitAnimation, and confirm turns true only once that component has disabled itself
 * again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIOverworldSkillsBrief : MonoBehaviour
{
    public Image img_skillIcon, img_skillSplash;
    public Text txt_skillName, txt_skillDescription, txt_skillPrice;

    public MonoBehaviour exitAnimation;
    public bool confirm { get; set; }
    /// <summary>
    /// Stops Update from starting a second exit animation on repeated UISubmit presses; OnEnable
    /// clears it.
    /// </summary>
    bool preConfirm;

    private void OnEnable()
    {
        confirm = false;
        preConfirm = false;
    }

    private void Update()
    {
        if ((InputBuffer.instance.rewiredInput.GetButtonDown("UISubmit")) && preConfirm == false)
        {
            preConfirm = true;
            exitAnimation.enabled = true;
            StartCoroutine(WaitForExitAnimation());
        }
    }

    public void Confirm()
    {
        preConfirm = true;
        exitAnimation.enabled = true;
        StartCoroutine(WaitForExitAnimation());
    }

    public void SetSkill(ExtraSkillId skill)
    {
        ExtraSkillInfo info = ExtraSkillsDatabase.instance.GetSkillInfo(skill);
        img_skillIcon.sprite = info.icon;
        txt_skillName.text = TextDatabase.GetText(info.name);
        txt_skillDescription.text = TextDatabase.GetText(info.description);
    }

    /// <summary>
    /// Polls every frame until the exit-animation component disables itself, then raises confirm.
    /// </summary>
    IEnumerator WaitForExitAnimation()
    {
        while (exitAnimation.enabled == true)
        {
            yield return new WaitForEndOfFrame();
        }

        confirm = true;
    }
}
