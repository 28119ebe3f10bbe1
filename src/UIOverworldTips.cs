/*
 * Holds tip content and shows one tip on a dismissable panel. Tip is serialized data with texts,
 * optional sprites and an optional ending event. SetTip writes a Tip into the panel, showing each
 * optional title or image only when it is set, and keeps the tip's event. Confirm starts the exit
 * animation once and invokes that event straight away, and WaitForExitAnimation raises confirm
 * only after the animation component has disabled itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

[System.Serializable]
public class Tip
{
    public Sprite tipGiver;
    public string tipGiverName;
    public string title;
    /// <summary>
    /// Optional second title; a null, empty or whitespace value hides the extra title text.
    /// </summary>
    public string title2;
    [TextArea]
    public string tip;
    public Sprite big_img;
    public Sprite icon;
    public Sprite big_character;
    public UnityEvent extraEndingEvent;
}

public class UIOverworldTips : MonoBehaviour
{
    public Image img_tipGiver;
    public Text txt_tipGiverName, txt_title, txt_title_extra, txt_tipText;
    public Image image_big;
    public GameObject iconContainer;
    public Image image_icon, image_bigCharacter;

    public MonoBehaviour exitAnimation;
    public bool confirm { get; set; }

    /// <summary>
    /// The current tip's ending event, invoked by Confirm; SetTip replaces it on every call.
    /// </summary>
    UnityEvent eventToExecute;

    /// <summary>
    /// Set by the first Confirm so later calls do nothing until OnEnable clears it.
    /// </summary>
    bool exiting;

    private void OnEnable()
    {
        confirm = false;
        exiting = false;
        // Disabling the animation on enable lets a reused panel start with the animation off.
        exitAnimation.enabled = false;
    }

    private void Update()
    {
        
    }

    public void Confirm()
    {
        if(exiting)
        {
            return;
        }

        exiting = true;
        exitAnimation.enabled = true;
        StartCoroutine(WaitForExitAnimation());


        // The event runs as the exit animation starts, without waiting for it to finish.
        if(eventToExecute != null)
        {
            eventToExecute.Invoke();
        }
    }

    public void SetTip(Tip tip)
    {
        txt_title.text = TextDatabase.GetText(tip.title);
        if(string.IsNullOrWhiteSpace(tip.title2) == false)
        {
            txt_title_extra.gameObject.SetActive(true);
            txt_title_extra.text = TextDatabase.GetText(tip.title2);
        }
        else
        {
            txt_title_extra.gameObject.SetActive(false);
        }
        txt_tipText.text = TextDatabase.GetText(tip.tip);


        if (tip.big_img != null)
        {
            image_big.gameObject.SetActive(true);
            image_big.sprite = tip.big_img;
        }
        else
        {
            image_big.gameObject.SetActive(false);
        }

        if (tip.big_character != null)
        {
            image_bigCharacter.gameObject.SetActive(true);
            image_bigCharacter.sprite = tip.big_character;
        }
        else
        {
            image_bigCharacter.gameObject.SetActive(false);
        }

        // The icon container and icon image are shown or hidden together.
        if (tip.icon != null)
        {
            iconContainer.SetActive(true);
            image_icon.gameObject.SetActive(true);
            image_icon.sprite = tip.icon;
        }
        else
        {
            iconContainer.SetActive(false);
            image_icon.gameObject.SetActive(false);
        }


        if(tip.extraEndingEvent != null)
        {
            eventToExecute = tip.extraEndingEvent;
        }
        else
        {
            eventToExecute = null;
        }
    }

    IEnumerator WaitForExitAnimation()
    {
        while (exitAnimation.enabled == true)
        {
            yield return new WaitForEndOfFrame();
        }

        confirm = true;
    }
}
