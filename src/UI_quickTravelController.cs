/*
 * Builds and runs the quick-travel menu: one button per record from QuickTravelDatabase, a
 * placeholder for an unvisited level that comes before a visited one, separators between entries,
 * and one world icon per world group. Buttons are linked into a vertical navigation loop, and
 * SetInfo keeps the chosen record's index and shows its thumbnail. QuickTravel opens a yes/no
 * modal; confirming loads the chosen level's world scene, and cancelling reselects the button.
 * Exit fades and squashes the panel over screenExitDuration in Update, then disables the object
 * and turns pause back on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class UI_quickTravelController : MonoBehaviour
{
    private List<Sprite> zoneIconSprites = new List<Sprite>();
    private List<Image> zoneIconsList = new List<Image>();
    public static UI_quickTravelController instance;
    public Color color_zoneSelected = Color.white;
    public Color color_zoneDeselected = Color.grey;
    private void Awake()
    {
        instance = this;
	}

    public UI_btn_quickTravel btn_quickTravel;
    public GameObject btn_quickTravel_empty;
    public Transform buttonsContainer;
    public Image img_thumbnail;
    public Transform zoneIcons;
    public Image img_iconPrefab;
    public GameObject separator;
    public GameObject separator_long;
    [Header("Animation")]
    public float screenExitDuration = 0.1f;
    [Header("Editor")]
    public Image img_bg;
    public Image img_character;
    public GameObject container_stuff;
    public Color color_bg;

    EaseTransition ease = EaseTransition.SineEaseIn;
    public GameObject[] worldIcons;

    float screenDurationCounter;
    /// <summary>
    /// Grows while exit is set and is reset to 0 once the fade finishes.
    /// </summary>
    float screenExitCounter;
    bool exit;

    /// <summary>
    /// Set while the confirmation modal is open; it blocks both a second modal and Exit.
    /// </summary>
    bool questioned;

    List<QuickTravelData> quickTravelRecords;
    List<UI_btn_quickTravel> btnList;
    /// <summary>
    /// A position in quickTravelRecords (the index given to SetInfo), not in btnList; it starts at
    /// 0.
    /// </summary>
    int selectedIndex;


    // Start is called before the first frame update
    void Start()
    {
        SetUpButtons();

    }

    /// <summary>
    /// On first activation OnEnable runs before Start, so btnList is still null and SetUpButtons
    /// makes the selection; on later activations the built buttons are reselected here. The colour
    /// and scale resets undo what ExitScreen faded out.
    /// </summary>
    private void OnEnable()
    {
        GeneralGameController.instance.EnablePause(false);
        img_character.color = Color.white;
        img_bg.color = color_bg;
        container_stuff.transform.localScale = Vector3.one;
        if (btnList != null)
        {
            StartCoroutine(waitOneFrame());
        }
    }

    private void SetUpButtons()
    {

        if (QuickTravelDatabase.instance != null)
        {
            quickTravelRecords = QuickTravelDatabase.instance.quickTravelRecords;
            btnList = new List<UI_btn_quickTravel>();
            // Records are expected to be grouped by world: a new world icon is activated whenever
            // a record's world differs from the last one seen, so worldIcons needs one entry per
            // group. E.g. worlds A, A, B activate icons 0 and 1.
            for (int i = 0; i < quickTravelRecords.Count; i++)
            {
                if (GameSaveDataController.instance != null)
                {
                    if (GameSaveDataController.instance.IsLevelVisited(quickTravelRecords[i].world, quickTravelRecords[i].levelToGo))
                    {
                        if (i == 0)
                        {
                            currentWorldCheck = quickTravelRecords[i].world;
                            worldsIndex = 0;
                            worldIcons[0].SetActive(true);
                        }
                        else if (currentWorldCheck != quickTravelRecords[i].world)
                        {
                            currentWorldCheck = quickTravelRecords[i].world;
                            worldsIndex++;
                            worldIcons[worldsIndex].SetActive(true);
                        }

                        UI_btn_quickTravel newBtn = Instantiate(btn_quickTravel);
                        // The button keeps its record index i, which can differ from its position
                        // in btnList once records are skipped.
                        newBtn.SetIndex(i);

                        newBtn.SetText(TextDatabase.GetText(WorldDatabase.instance.GetWorldName(quickTravelRecords[i].world)) + " - " + TextDatabase.GetText(quickTravelRecords[i].name));

                        int starsCurrent = 0;
                        int starsMax = 0;
                        CalculateStars(quickTravelRecords[i], out starsCurrent, out starsMax);

                        newBtn.SetStarCount(starsCurrent, starsMax);
                        newBtn.transform.SetParent(buttonsContainer);
                        newBtn.transform.localScale = Vector3.one;

                        btnList.Add(newBtn);
                        // A short separator follows when the next record is in the same world and
                        // a long one when it starts a new world; the last record gets none.
                        if (i + 1 < quickTravelRecords.Count)
                        {
                            if (quickTravelRecords[i + 1].world == quickTravelRecords[i].world)
                            {
                                GameObject sep = Instantiate(separator);
                                sep.transform.SetParent(buttonsContainer);
                                sep.transform.localScale = Vector3.one;
                            }
                            else
                            {
                                GameObject sep = Instantiate(separator_long);
                                sep.transform.SetParent(buttonsContainer);
                                sep.transform.localScale = Vector3.one;
                            }
                        }
                    }
                    else if (i + 1 < quickTravelRecords.Count)
                    {
                        bool check = false;
                        for (int j = i + 1; j < quickTravelRecords.Count; j++)
                        {
                            if (GameSaveDataController.instance.IsLevelVisited(quickTravelRecords[j].world, quickTravelRecords[j].levelToGo))
                            {
                                check = true;
                                break;
                            }
                        }

                        if (check)
                        {
                            if (i == 0)
                            {
                                currentWorldCheck = quickTravelRecords[i].world;
                                worldsIndex = 0;
                                worldIcons[0].SetActive(true);
                            }
                            else if (currentWorldCheck != quickTravelRecords[i].world)
                            {
                                currentWorldCheck = quickTravelRecords[i].world;
                                worldsIndex++;
                                worldIcons[worldsIndex].SetActive(true);
                            }

                            GameObject newEmpty = Instantiate(btn_quickTravel_empty);
                            newEmpty.transform.SetParent(buttonsContainer);
                            newEmpty.transform.localScale = Vector3.one;

                            if (quickTravelRecords[i + 1].world == quickTravelRecords[i].world)
                            {
                                GameObject sep = Instantiate(separator);
                                sep.transform.SetParent(buttonsContainer);
                                sep.transform.localScale = Vector3.one;
                            }
                            else
                            {
                                GameObject sep = Instantiate(separator_long);
                                sep.transform.SetParent(buttonsContainer);
                                sep.transform.localScale = Vector3.one;
                            }
                        }
                    }
                }
                else
                {
                    // Without a save controller, visited status is not checked, and buttons get
                    // the raw record name rather than TextDatabase text, with no star count.
                    if (i == 0)
                    {
                        currentWorldCheck = quickTravelRecords[i].world;
                        worldsIndex = 0;
                        worldIcons[0].SetActive(true);
                    }
                    else if (currentWorldCheck != quickTravelRecords[i].world)
                    {
                        currentWorldCheck = quickTravelRecords[i].world;
                        worldsIndex++;
                        worldIcons[worldsIndex].SetActive(true);
                        UI_btn_quickTravel newBtn = Instantiate(btn_quickTravel);
                        newBtn.SetIndex(i);
                        newBtn.SetText(quickTravelRecords[i].name);
                        newBtn.transform.SetParent(buttonsContainer);

                        newBtn.transform.localScale = Vector3.one;

                        btnList.Add(newBtn);
                        if (i + 1 < quickTravelRecords.Count)
                        {
                            if (quickTravelRecords[i + 1].world == quickTravelRecords[i].world)
                            {
                                GameObject sep = Instantiate(separator);
                                sep.transform.SetParent(buttonsContainer);
                                sep.transform.localScale = Vector3.one;
                            }
                            else
                            {
                                GameObject sep = Instantiate(separator_long);
                                sep.transform.SetParent(buttonsContainer);
                                sep.transform.localScale = Vector3.one;
                            }
                        }
                    }
                }

            }

            // Links the buttons into a loop: with three buttons, up from the first selects the
            // third and down from the third selects the first. Navigation is a struct, so the
            // changed copy must be assigned back.
            for (int i = 0; i < btnList.Count; i++)
            {
                Navigation nav = btnList[i].me.navigation;

                if (i == 0)
                {
                    nav.selectOnUp = btnList[btnList.Count - 1].me;
                }
                else
                {
                    nav.selectOnUp = btnList[i - 1].me;
                }

                if(i == btnList.Count - 1)
                {
                    nav.selectOnDown = btnList[0].me;
                }
                else
                {
                    nav.selectOnDown = btnList[i + 1].me;
                }
                btnList[i].me.navigation = nav;
            }

            // Selects the first button: no record has been chosen yet.
            StartCoroutine(waitOneFrame());
        }

    }

    /// <summary>
    /// Totals the stars of every level listed in the record's overworld entry: max adds each
    /// level's number of star descriptions, and current adds the stars saved for that level. Levels
    /// with no record or no star descriptions add nothing; e.g. levels with 3 and 2 descriptions
    /// and 1 and 2 stars earned give 3 of 5.
    /// </summary>
    private void CalculateStars(QuickTravelData qtr, out int current, out int max)
    {
        WorldRecord wr = WorldDatabase.instance.GetWorldRecord(qtr.world);
        current = 0;
        max = 0;
        for (int i = 0; i < wr.overworld[qtr.overworldIndex].levelsContained.Count; i++)
        {
            LevelRecord lr = WorldDatabase.instance.GetLevelRecord(qtr.world, wr.overworld[qtr.overworldIndex].levelsContained[i]);
            if (lr != null)
            {
                if (lr.starsDescription.Length > 0)
                {
                    max += lr.starsDescription.Length;
                    current += GameSaveDataController.instance.GetStarsInLevel(qtr.world, lr.levelID);
                }
            }
        }

    }

    int worldsIndex;
    GameWorlds currentWorldCheck;
    /// <summary>
    /// Returns the position in zoneIconsList of the entry whose sprite equals icon. A sprite not
    /// yet seen gets a new Image under zoneIcons, and the new last index is returned.
    /// </summary>
    private int SetWorldIcons(Sprite icon)
    {
        bool contains = false;
        int index = -1;
        for (int i = 0; i < zoneIconSprites.Count; i++)
        {
            if (zoneIconSprites[i] == icon)
            {
                contains = true;
                index = i;
                break;
            }
        }

        if (!contains)
        {
            zoneIconSprites.Add(icon);
            Image newImg = Instantiate(img_iconPrefab);
            newImg.sprite = icon;
            zoneIconsList.Add(newImg);
            newImg.transform.SetParent(zoneIcons);
            newImg.transform.localScale = Vector3.one;
            return zoneIconsList.Count - 1;
        }
        else
        {
            return index;
        }
    }

    public void HighlightWorldIcon(int index)
    {
        
    }

    /// <summary>
    /// The selection is cleared at the end of the current frame and set two frame-ends later.
    /// Clearing first makes the later Select count as a change even if the same button was still
    /// selected, since the EventSystem ignores selecting the object it already has.
    /// </summary>
    IEnumerator waitOneFrame()
    {
        yield return new WaitForEndOfFrame();
        EventSystem.current.SetSelectedGameObject(null);
        yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		// selectedIndex is the record index SetInfo stored; before any selection, the first button.
		(btnList.Find(b => b.index == selectedIndex) ?? btnList[0]).me.Select();
    }

    // Update is called once per frame
    void Update()
    {
        // Each frame while exit is set advances the fade. Once screenExitCounter reaches
        // screenExitDuration the panel is deactivated, which stops Update until the panel is
        // enabled again.
        if (exit)
        {
            ExitScreen();
            if (screenExitCounter >= screenExitDuration)
            {
                GeneralGameController.instance.EnablePause(true);
                exit = false;
                screenExitCounter = 0;
                gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// t is elapsed time over duration, then eased; e.g. with duration 0.1 and 0.05 s elapsed, t is
    /// 0.5 before easing. At t 1 the character and background are transparent and the container's
    /// height is scaled to 0; Lerp clamps any t above 1.
    /// </summary>
    public void ExitScreen()
    {
        screenExitCounter += Time.deltaTime;
        float t = screenExitCounter / screenExitDuration;
        t = Easing.Ease(t, ease);
        img_character.color = Color.Lerp(Color.white, Color.clear, t);
        img_bg.color = Color.Lerp(color_bg, Color.clear, t);
        container_stuff.transform.localScale = Vector3.Lerp(Vector3.one, new Vector3(1, 0, 1), t);
    }

    /// <summary>
    /// The player is reactivated at once, while the panel fades out over the following frames.
    /// </summary>
    public void Exit()
    {
        if (questioned)
        {
            return;
        }

        exit = true;
        Player.instance.gameObject.SetActive(true);
    }

    /// <summary>
    /// index is a position in quickTravelRecords; QuickTravel and QuickTravelConfirm later read the
    /// record at that position.
    /// </summary>
    public void SetInfo(int index)
    {
        selectedIndex = index;
        img_thumbnail.sprite = quickTravelRecords[index].thumbnail;
        img_thumbnail.gameObject.SetActive(true);
    }


    /// <summary>
    /// The modal's buttons call back QuickTravelConfirm or QuickTravelCancel, and both clear
    /// questioned again.
    /// </summary>
    public void QuickTravel()
    {
        if (!questioned)
        {
            questioned = true;
            ModalHandler.instance.CreateModal();
            ModalHandler.instance.SetMessage("Will you travel to " + quickTravelRecords[selectedIndex].name + "?");
            ModalHandler.instance.SetOption1Text("Yes");
            ModalHandler.instance.SetOption2Text("No");
            ModalHandler.instance.SetButton1Action(new UnityAction(() => QuickTravelConfirm()));
            ModalHandler.instance.SetButton2Action(new UnityAction(() => QuickTravelCancel()));
        }
    }

    /// <summary>
    /// The scene to load is requested only after SetCurrentLevel has been given the selected
    /// record's world and level.
    /// </summary>
    void QuickTravelConfirm()
    {
        questioned = false;
        ModalHandler.instance.RemoveModalWindow();
        WorldDatabase.instance.ClearCampData();
        WorldDatabase.instance.SetCurrentLevel(quickTravelRecords[selectedIndex].world, quickTravelRecords[selectedIndex].levelToGo, false);
        SceneFadeInOut.instance.EndScene(WorldDatabase.instance.GetWorldScene());
    }

    /// <summary>
    /// Reselects the button of the last chosen record after the modal is removed.
    /// </summary>
    void QuickTravelCancel()
    {
        questioned = false;
        ModalHandler.instance.RemoveModalWindow();
        StartCoroutine(waitOneFrame());
    }
}
