/*
 * Builds and drives the list of humans in the encyclopedia. BuildSection starts a coroutine that
 * adds one entry and one divider per key in order. An entry is blocked until the level where that
 * human is first met has been visited. Each enable clears the panel and hands the first entry to
 * the EventSystem. SelectEntry fills the panel at once from the human's record, with no
 * asynchronous loading.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;

public class DoggopediaSection_Humans : DoggopediaSectionController
{
    public static DoggopediaSection_Humans instance;

    public ScrollRect scrollRect;
    public RectTransform listContainer;

    public DoggopediaEntry entryPrefab;
    public RectTransform listDivision;

    public Sprite transparentSprite;

    List<RectTransform> selectables = new List<RectTransform>();

    int selectedIndex = -1;

    [Header("UI")]
    public Image img_splashImage;
    public Text txt_name;
    public Text txt_title;
    public Text txt_description;
    public Text txt_flavorText;

    [Header("Order")]
    public string[] order;

    RectTransform scrollRectTransform;

    void Awake()
    {
        instance = this;
    }
    void Start()
    {
        
    }

    public override void BuildSection()
    {
        StartCoroutine(BuildCurrentSection());
    }

    public override IEnumerator BuildCurrentSection()
    {
        selectables = new List<RectTransform>();
        scrollRectTransform = scrollRect.GetComponent<RectTransform>();

        if (HumanDatabase.instance == null)
            yield return null;

        yield return new WaitForEndOfFrame();
        for (int i = 0; i < order.Length; i++)
        {
            DoggopediaEntry de = Instantiate(entryPrefab);
            de.SetIndex(i);
            HumanRecord h = HumanDatabase.instance.GetHumanRecord(order[i]);

            // A human is unlocked once the level of its first encounter has been visited. Without
            // a save controller, every human is listed by name.
            if (GameSaveDataController.instance != null)
            {
                if (GameSaveDataController.instance.IsLevelVisited(h.firstWorldEncounter, h.firstLevelEncounter))
                {
                    de.SetName(TextDatabase.GetText(h.name));
                }
                else
                {
                    de.SetBlocked();
                }
            }
            else
            {
                de.SetName(TextDatabase.GetText(h.name));
            }

            de.transform.SetParent(listContainer);
            de.transform.localScale = Vector3.one;
            de.OnDeselect();

            yield return new WaitForEndOfFrame();

            RectTransform rt = Instantiate(listDivision);
            rt.SetParent(listContainer);
            rt.localScale = Vector3.one;

            // Only entries go into selectables, so its indices stay aligned with order and with
            // SetIndex.
            selectables.Add(de.GetComponent<RectTransform>());

            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Runs on every enable. It clears the panel, deselects every entry after one frame, and after
    /// another frame gives the first entry to the EventSystem.
    /// </summary>
    IEnumerator WaitOneFrame()
    {
        ClearEntry();

        yield return new WaitForEndOfFrame();
        for(int i = 0; i < selectables.Count; i++)
        {
            selectables[i].GetComponent<DoggopediaEntry>().OnDeselect();
        }
        yield return new WaitForEndOfFrame();
        EventSystem.current.SetSelectedGameObject(selectables[0].gameObject);
    }

    private void OnEnable()
    {
        selectedIndex = -1;
        StartCoroutine(WaitOneFrame());
    }

    /// <summary>
    /// Puts transparentSprite into the splash image and blanks the four texts.
    /// </summary>
    void ClearEntry()
    {
        img_splashImage.sprite = transparentSprite;
        txt_name.text = "";
        txt_title.text = "";
        txt_description.text = "";
        txt_flavorText.text = "";
    }

    /// <summary>
    /// Shows the human at position index. Selecting the current index again does nothing; otherwise
    /// the list snaps to the entry and the panel is cleared. A locked entry leaves the panel empty
    /// but still records the index.
    /// </summary>
    public void SelectEntry(int index, bool unlocked = true)
    {
        if (index == selectedIndex)
            return;

        UtilUi.ScrollSnapTo(selectables[index], listContainer, scrollRect, scrollRectTransform);

        selectedIndex = index;

        ClearEntry();

        if (!unlocked)
            return;

        HumanRecord h = HumanDatabase.instance.GetHumanRecord(order[index]);

        // The splash sprite comes directly from the record, so the panel is complete when this
        // method returns.
        img_splashImage.sprite = h.splashImage;
        txt_name.text = TextDatabase.GetText(h.name);
        txt_title.text = TextDatabase.GetText(h.title);
        txt_description.text = TextDatabase.GetText(h.description);
        txt_flavorText.text = TextDatabase.GetText(h.flavorText);

        DoggopediaMainController.instance.PlaySelectedSound();
    }
}
