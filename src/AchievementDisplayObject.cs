using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// One medal in the achievements list: title, description, icon, progress bar and unlock date.
/// Selecting it highlights it and scrolls the list to it.
/// </summary>
public class AchievementDisplayObject : MonoBehaviour, ISelectHandler, IDeselectHandler
{
    public string id;

    public Text txt_title;
    public Text txt_description;
    public Image img_icon;

    [Header("Progress")]
    public GameObject progressContainer;
    public Image img_progressFill;
    public Text txt_progress;

    [Header("Unlocked")]
    public GameObject unlockedContainer;
    public Text txt_date;

    public GameObject selectedFrame;

    public RectTransform rectTransform
    {
        get { return GetComponent<RectTransform>(); }
    }

    public void SetTitle(string title)
    {
        txt_title.text = title;
    }

    public void SetDescription(string description)
    {
        txt_description.text = description;
    }

    public void SetIcon(Sprite icon)
    {
        img_icon.sprite = icon;
    }

    /// <summary>
    /// Shows the bar filled to current out of full, and the count, e.g. "3/10".
    /// </summary>
    public void SetProgress(int current, int full)
    {
        progressContainer.SetActive(true);
        img_progressFill.fillAmount = full > 0 ? Mathf.Clamp01((float)current / full) : 0;
        txt_progress.text = current + "/" + full;
    }

    public void SetUnlocked()
    {
        unlockedContainer.SetActive(true);
    }

    public void SetDate(string date)
    {
        txt_date.text = date;
    }

    /// <summary>
    /// Masks the title and description; setting them again shows them.
    /// </summary>
    public void SetAsHidden()
    {
        txt_title.text = "???";
        txt_description.text = "???";
    }

    public void OnSelect(BaseEventData eventData)
    {
        selectedFrame.SetActive(true);
        UI_AchievementDisplay.instance.SelectAchievement(id);
    }

    public void OnDeselect(BaseEventData eventData)
    {
        OnDeselect();
    }

    public void OnDeselect()
    {
        selectedFrame.SetActive(false);
    }
}
