/*
 * Builds and drives the guide list of the encyclopedia. Its list building, enable reset and entry
 * selection follow the same pattern as the other sections. A guide can have several pages: each
 * page is an image address loaded through Addressables, and OnGuideImage puts the result into the
 * splash image. While a multi-page guide is selected, the submit button in Update moves through
 * its pages with wraparound, and a "page / total" counter shows the position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;

public class DoggopediaSection_Guides : DoggopediaSectionController
{
    public static DoggopediaSection_Guides instance;

    public ScrollRect scrollRect;
    public RectTransform listContainer;

    public DoggopediaEntry entryPrefab;
    public RectTransform listDivision;

    public Sprite transparentSprite;

    List<RectTransform> selectables = new List<RectTransform>();

    int selectedIndex = -1;

    [Header("UI")]
    public Image img_splashImage;
    public Text txt_description;
    public GameObject nextContainer;
    public Text txt_guideLength;

    [Header("Order")]
    public string[] order;

    /// <summary>
    /// Zero-based page of the selected guide; ClearEntry resets it to 0.
    /// </summary>
    int guideIndex = 0;

    RectTransform scrollRectTransform;

    /// <summary>
    /// True only while the selected guide has more than one image. It gates page turning in Update.
    /// </summary>
    bool moreAvailable = false;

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

    private void Update()
    {
        // Each press of the submit button turns to the next page, but only for multi-page guides.
        if(moreAvailable && InputBuffer.instance.rewiredInput.GetButtonDown("UISubmit"))
        {
            GoNext();
        }
    }


    public override IEnumerator BuildCurrentSection()
    {
        selectables = new List<RectTransform>();
        scrollRectTransform = scrollRect.GetComponent<RectTransform>();
        
        // When the database is missing, this only waits one extra frame before the loop reads
        // GuidesDatabase.instance.
        if (GuidesDatabase.instance == null)
            yield return null;

        yield return new WaitForEndOfFrame();
        for (int i = 0; i < order.Length; i++)
        {
            DoggopediaEntry de = Instantiate(entryPrefab);
            de.SetIndex(i);
            GuideRecord g = GuidesDatabase.instance.GetGuideRecord(order[i]);

            // With a save controller, a guide is unlocked once its level is completed; without
            // one, every guide is listed by name.
            if (GameSaveDataController.instance != null)
            {
                if (GameSaveDataController.instance.IsLevelCompleted(g.world, g.level))
                {
                    de.SetName(TextDatabase.GetText(g.name));
                }
                else
                {
                    de.SetBlocked();
                }
            }
            else
            {
                de.SetName(TextDatabase.GetText(g.name));
            }
            

            de.transform.SetParent(listContainer);
            de.transform.localScale = Vector3.one;
            de.OnDeselect();

            yield return new WaitForEndOfFrame();

            RectTransform rt = Instantiate(listDivision);
            rt.SetParent(listContainer);
            rt.localScale = Vector3.one;

            // Only entries go into selectables, which keeps its indices aligned with order.
            selectables.Add(de.GetComponent<RectTransform>());

            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Runs on every enable. It clears the panel and the page state, deselects every entry after
    /// one frame, and after another frame gives the first entry to the EventSystem if the list is
    /// not empty.
    /// </summary>
    IEnumerator WaitOneFrame()
    {
        ClearEntry();

        yield return new WaitForEndOfFrame();
        for (int i = 0; i < selectables.Count; i++)
        {
            selectables[i].GetComponent<DoggopediaEntry>().OnDeselect();
        }
        yield return new WaitForEndOfFrame();

        if (selectables.Count > 0)
            EventSystem.current.SetSelectedGameObject(selectables[0].gameObject);
    }

    private void OnEnable()
    {
        selectedIndex = -1;
        StartCoroutine(WaitOneFrame());
    }

    void ClearEntry()
    {
        img_splashImage.sprite = transparentSprite;
        txt_description.text = "";
        nextContainer.SetActive(false);

        moreAvailable = false;
        guideIndex = 0;
    }

    /// <summary>
    /// Shows the guide at position index. Selecting the current index again does nothing. The first
    /// image loads asynchronously while the description is set at once. A guide with more than one
    /// image shows nextContainer, starts the counter at "1 / N" and enables paging.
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

        GuideRecord g = GuidesDatabase.instance.GetGuideRecord(order[index]);

        var handle = Addressables.LoadAssetAsync<Sprite>(g.guidesImageAddress[0]);
        handle.Completed += OnGuideImage;

        txt_description.text = TextDatabase.GetText(g.description);

        if(g.guidesImageAddress.Length > 1)
        {
            nextContainer.SetActive(true);
            txt_guideLength.text = "1 / " + g.guidesImageAddress.Length.ToString();
            moreAvailable = true;
        }

        DoggopediaMainController.instance.PlaySelectedSound();
    }

    /// <summary>
    /// Advances one page and wraps. With three images, index 2 becomes 3 and wraps to 0, and the
    /// counter reads "1 / 3". Each page is loaded through Addressables and shown by OnGuideImage.
    /// </summary>
    void GoNext()
    {
        GuideRecord g = GuidesDatabase.instance.GetGuideRecord(order[selectedIndex]);
        guideIndex++;
        if(guideIndex >= g.guidesImageAddress.Length)
        {
            guideIndex = 0;
        }

        var handle = Addressables.LoadAssetAsync<Sprite>(g.guidesImageAddress[guideIndex]);
        handle.Completed += OnGuideImage;

        txt_guideLength.text = (guideIndex + 1).ToString() + " / " + g.guidesImageAddress.Length.ToString();
    }

    /// <summary>
    /// Steps back one page and wraps from the first image to the last. With three images, index 0
    /// becomes 2 and the counter reads "3 / 3".
    /// </summary>
    void GoPrev()
    {
        GuideRecord g = GuidesDatabase.instance.GetGuideRecord(order[selectedIndex]);
        guideIndex--;
        if (guideIndex < 0)
        {
            guideIndex = g.guidesImageAddress.Length-1;
        }

        var handle = Addressables.LoadAssetAsync<Sprite>(g.guidesImageAddress[guideIndex]);
        handle.Completed += OnGuideImage;

        txt_guideLength.text = (guideIndex + 1).ToString() + " / " + g.guidesImageAddress.Length.ToString();
    }

    /// <summary>
    /// Only a successful load replaces the splash image. On failure the previous sprite stays, or
    /// the transparent one if ClearEntry ran.
    /// </summary>
    private void OnGuideImage(AsyncOperationHandle<Sprite> handle)
    {
        if (handle.Status == AsyncOperationStatus.Succeeded)
        {
            Sprite skillSprite = handle.Result;
            img_splashImage.sprite = skillSprite;
        }
    }
}
