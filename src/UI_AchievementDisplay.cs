/*
 * Builds and maintains the scrolling list of achievements. BuildCurrentSection creates one row and
 * one divider per achievement over several frames, indexing the rows both by achievement id and in
 * order. Later enables refresh those rows from the achievements database and reselect a row after
 * a frame. Selecting a row scrolls the list to it and plays a sound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UI_AchievementDisplay : DoggopediaSectionController
{
    public static UI_AchievementDisplay instance;

    public AchievementDisplayObject prefab_achievementDisplay;
    public RectTransform listDivision;
    public ScrollRect scrollRect;
    public RectTransform container;


    public bool orderByAchievementCompleted;
    public bool orderByAchievemtntCompletedDate;

    Dictionary<string, AchievementDisplayObject> displayList;
    List<AchievementDisplayObject> list;
    RectTransform scrollRectTransform;

    string selectedId;

    /// <summary>
    /// The first enable only clears this flag. Refreshing and reselecting start from the second
    /// enable.
    /// </summary>
    bool firstDisplay = true;

    void Awake()
    {
        instance = this;
    }

    void OnEnable()
    {
        if (AchievementsDatabase.instance == null)
        {
            return;
        }

        if (firstDisplay)
        {
            firstDisplay = false;
            return;
        }

        UpdateAchievementList();
        StartCoroutine(WaitOneFrame());
    }

    public override void BuildSection()
    {
        StartCoroutine(BuildCurrentSection());
    }
    
    /// <summary>
    /// Yields one frame before reading the database and two frames per achievement, so a list of 10
    /// achievements takes about 21 frames to finish.
    /// </summary>
    public override IEnumerator BuildCurrentSection()
    {
        displayList = new Dictionary<string, AchievementDisplayObject>();
        list = new List<AchievementDisplayObject>();

        scrollRectTransform = scrollRect.GetComponent<RectTransform>();

        yield return new WaitForEndOfFrame();

        if (AchievementsDatabase.instance == null)
        {
            yield break;
        }


        for (int i = 0; i < AchievementsDatabase.instance.achievements.Count; i++)
        {
            Achievement ach = AchievementsDatabase.instance.achievements[i];

            var display = Instantiate(prefab_achievementDisplay);
            display.SetTitle(TextDatabase.GetText(ach.name));
            display.SetDescription(TextDatabase.GetText(ach.description));
            display.id = ach.id;

            // Progress is shown only for multi-step achievements (fullProgress above 1) that do
            // not hide it.
            if (ach.fullProgress > 1 && !ach.hideProgress)
            {
                display.SetProgress(ach.progress, ach.fullProgress);

            }

            if (ach.unlocked)
            {
                display.SetUnlocked();
                display.SetDate(ach.unlockDate);

                if (ach.fullProgress > 1 && !ach.hideProgress)
                {
                    display.SetProgress(ach.fullProgress, ach.fullProgress);
                }
                display.SetIcon(ach.icon);
            }
            else
            {
                // A locked hidden achievement stays masked until its progress reaches
                // hiddenProgressMark.
                if (ach.hidden && ach.progress < ach.hiddenProgressMark && !ach.hideProgress)
                {
                    display.SetAsHidden();
                }

                display.SetIcon(ach.lockedIcon);
            }

            // Ids must be unique, because Dictionary.Add throws on a repeated key.
            displayList.Add(ach.id, display);
            list.Add(display);

            display.transform.SetParent(container);
            display.transform.localScale = Vector3.one;

            display.OnDeselect();

            yield return new WaitForEndOfFrame();

            var div = Instantiate(listDivision);
            div.SetParent(container);
            div.localScale = Vector3.one;

            yield return new WaitForEndOfFrame();

        }

        // The first achievement's row is the one selected when the list is shown again; this step
        // expects at least one achievement.
        selectedId = AchievementsDatabase.instance.achievements[0].id;


    }

    public IEnumerator WaitOneFrame()
    {

        // All rows are deselected now. After the frame ends, the EventSystem selection moves to
        // the row for selectedId.
        for (int i = 0; i < list.Count; i++)
        {
            list[i].OnDeselect();
        }

        yield return new WaitForEndOfFrame();

        EventSystem.current.SetSelectedGameObject(displayList[selectedId].gameObject);


    }



    void OnDisable()
    {

    }


    void UpdateAchievementList()
    {
        // Only updates rows created by BuildCurrentSection; every database id must already be in
        // displayList, or the lookup throws.
        for (int i = 0; i < AchievementsDatabase.instance.achievements.Count; i++)
        {
            Achievement ach = AchievementsDatabase.instance.achievements[i];
            var display = displayList[ach.id];
            // Unlocked rows get their icon, text and date reapplied. Locked rows only update their
            // progress and the hidden mask.
            if (ach.unlocked)
            {
                display.SetUnlocked();
                display.SetIcon(ach.icon);
                display.SetTitle(TextDatabase.GetText(ach.name));
                display.SetDescription(TextDatabase.GetText(ach.description));
                display.SetDate(ach.unlockDate);

                if (ach.fullProgress > 1 && !ach.hideProgress)
                {
                    display.SetProgress(ach.fullProgress, ach.fullProgress);
                }
            }
            else
            {
                if (ach.fullProgress > 1 && !ach.hideProgress)
                {
                    display.SetProgress(ach.progress, ach.fullProgress);

                }
                if (ach.hidden && ach.progress < ach.hiddenProgressMark && !ach.hideProgress)
                {
                    display.SetAsHidden();
                }

            }

        }

    }

    void OrderAchievements()
    {
    }

    public void SelectAchievement(string id)
    {
        // Scrolls the list so the row for this id is in view.
        UtilUi.ScrollSnapTo(displayList[id].rectTransform, container, scrollRect, scrollRectTransform);
        if (DoggopediaMainController.instance != null)
        {
            DoggopediaMainController.instance.PlaySelectedSound();
        }
    }
}
