/*
 * Shows achievement pop-ups one at a time from a queue whose entry at index 0 is the one on
 * screen. Update runs three stages in turn: it slides the panel in over popUpTime, holds it for
 * showTime, then slides it out. All three stages use unscaled time, so they keep running while the
 * game is paused. When the slide-out ends, the head is removed and the next entry is set up, or
 * the panel is hidden when none remain.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AchievementUINotification : MonoBehaviour
{
    public RectTransform notificationContainer;
    public RectTransform imageLayoutContainer;
    public Image img_achievementIcon;
    public Text txt_achievementName;
    public Text txt_achievementReward;

    public float popUpTime = 0.1f;
    public float showTime = 5f;

    public EaseTransition popUpEase = EaseTransition.BackEaseInOut;

    /// <summary>
    /// Head is the notification on screen; the rest wait in arrival order.
    /// </summary>
    List<Achievement> achievementQueue;
    bool showing;
    bool show;
    bool hiding;
    float popUpTimeCounter;
    float showTimeCounter; float perc;

    // Start is called before the first frame update
    void Start()
    {
        ResetNotificationPosition();

        notificationContainer.gameObject.SetActive(false);

        achievementQueue = new List<Achievement>();
    }

    // Update is called once per frame
    void Update()
    {
        if (showing)
        {
            ShowNotification();
        }
        else if (show)
        {
            showTimeCounter += Time.unscaledDeltaTime;

            if (showTimeCounter >= showTime)
            {
                show = false;
                hiding = true;
            }
        }
        else if (hiding)
        {
            HideNotification();
        }
    }

    public void ShowNotification()
    {
        popUpTimeCounter += Time.unscaledDeltaTime;

        // perc can pass 1 on the last frame, but Mathf.Lerp clamps it, so the panel stops exactly
        // at its end position.
        perc = popUpTimeCounter / popUpTime;

        if (perc >= 1)
        {
            showing = false;
            show = true;
            popUpTimeCounter = 0;
        }

        // Starts one unit further left than the panel width so it is fully hidden; a width of 300
        // slides from -301 to 0.
        notificationContainer.anchoredPosition = new Vector3(Mathf.Lerp(-notificationContainer.rect.width - 1, 0, perc), notificationContainer.anchoredPosition.y);
    }

    public void HideNotification()
    {
        popUpTimeCounter += Time.unscaledDeltaTime;

        perc = popUpTimeCounter / popUpTime;

        if (perc >= 1)
        {
            hiding = false;
            popUpTimeCounter = 0;
        }

        notificationContainer.anchoredPosition = new Vector3(Mathf.Lerp(0, -notificationContainer.rect.width - 1, perc), notificationContainer.anchoredPosition.y);

        // The head is dropped only after the slide-out finishes, so a notification queued
        // mid-animation waits its turn.
        if (hiding == false)
        {
            achievementQueue.RemoveAt(0);

            if (achievementQueue.Count > 0)
            {
                SetNotificationInto(achievementQueue[0]);
            }
            else
            {
                notificationContainer.gameObject.SetActive(false);
            }
        }
    }

    public void AddToQueue(Achievement achievement)
    {
        achievementQueue.Add(achievement);

        // Only an item that becomes the sole entry starts showing; later ones are picked up by
        // HideNotification when the current one finishes.
        if (achievementQueue.Count == 1)
        {
            SetNotificationInto(achievement);
        }
    }

    public void SetNotificationInto(Achievement achievement)
    {
        ResetNotificationPosition();

        img_achievementIcon.sprite = achievement.icon;
        txt_achievementName.text = TextDatabase.GetText(achievement.name);
        txt_achievementReward.text = achievement.treatPrize.ToString();

        popUpTimeCounter = 0;
        showTimeCounter = 0;

        notificationContainer.gameObject.SetActive(true);
        showing = true;

        // Rebuilds the icon layout at the end of the frame, after the new sprite and texts are
        // set, so the layout reflects the new content.
        StartCoroutine(WaitOneFrame());
    }

    IEnumerator WaitOneFrame()
    {
        yield return new WaitForEndOfFrame();

        LayoutRebuilder.ForceRebuildLayoutImmediate(imageLayoutContainer);
    }

    public void ResetNotificationPosition()
    {
        notificationContainer.anchoredPosition = new Vector3(-notificationContainer.rect.width - 1, notificationContainer.anchoredPosition.y);
    }
}
