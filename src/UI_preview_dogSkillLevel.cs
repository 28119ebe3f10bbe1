/*
 * Shows one level entry of a dog skill. SetInfo stores the index and unlocked flag, and styles the
 * preview, description and paw number for the locked or unlocked state. Selecting or hovering
 * reports those stored values to the skill info singleton, so SetInfo must run first.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UI_preview_dogSkillLevel : MonoBehaviour
{
    public GameObject unlockedColor;

    public Image img_previewImage;

    public Color txt_unlockedColor = Color.white;
    public Color txt_lockedColor = Color.black;
    public Color txt_unlockedPaw = Color.red;

    public Text txt_description;

    public GameObject selectedObject;

    public Image img_paw;
    public Text txt_paw;
    public Sprite pawUnlock;
    public Sprite pawLocked;

    private int index;
    private bool unlocked;

    public void SetInfo(bool unlocked, Sprite image, string text, int index)
    {
        this.index = index;

        unlockedColor.gameObject.SetActive(unlocked);
        img_previewImage.sprite = image;
        txt_description.text = TextDatabase.GetText(text);
        // The paw shows a one-based number, so index 0 displays 1.
        txt_paw.text = (index + 1).ToString();
        this.unlocked = unlocked;

        if (unlocked)
        {
            img_previewImage.material = null;
            txt_description.color = txt_unlockedColor;
            img_paw.sprite = pawUnlock;
            txt_paw.color = txt_unlockedPaw;
        }
        else
        {
            // Locked levels use the preview's silhouette material and the locked colour for both
            // texts.
            img_previewImage.material = UI_OverworldLevelPreview.instance.mat_ui_silhouette;
            txt_description.color = txt_lockedColor;
            img_paw.sprite = pawLocked;
            txt_paw.color = txt_lockedColor;
        }
    }

    public void SetSelected()
    {
        selectedObject.SetActive(true);
    }

    public void SetUnselected()
    {
        selectedObject.SetActive(false);
    }

    public void Selected()
    {
        UI_OverworldLevelPreview_skillInfo.instance.SelectSkillLevel(index, unlocked);
    }

    /// <summary>
    /// Unity calls this every frame the pointer is over the object, so the same selection is
    /// reported again each frame.
    /// </summary>
    public void OnMouseOver()
    {
        UI_OverworldLevelPreview_skillInfo.instance.SelectSkillLevel(index, unlocked);
    }
}
