/*
 * Builds and drives the turret list of the encyclopedia. BuildSection starts a coroutine that adds
 * one entry and one divider per tower id in order. A tower is blocked until the level that unlocks
 * it has been visited. Each enable clears the panel and hands the first entry to the EventSystem.
 * SelectEntry fills the panel from the tower's TowerData.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;

public class DoggopediaSection_Turrets : DoggopediaSectionController
{
    public static DoggopediaSection_Turrets instance;

    public ScrollRect scrollRect;
    public RectTransform listContainer;

    public DoggopediaEntry entryPrefab;
    public RectTransform listDivision;

    public Image turretIconPrefab;
    public Image arrowPrefab;

    List<RectTransform> selectables = new List<RectTransform>();

    int selectedIndex = -1;

    [Header("UI")]
    public Image img_turretSplash;
    public Text txt_turretName;
    public Text txt_turretDescription;
    public Image img_upgradeTree;
    public Text txt_flavorText;

    [Header("Order")]
    public TowerDefTowerDatabase.Towers[] order;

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

        yield return new WaitForEndOfFrame();
        for (int i = 0; i < order.Length; i++)
        {
            DoggopediaEntry de = Instantiate(entryPrefab);
            de.SetIndex(i);

            TowerData d = TowerDefTowerDatabase.instance.GetTowerData(order[i]);

            if (GameSaveDataController.instance != null)
            {
                // A tower is unlocked once its worldUnlock and levelUnlock level has been visited,
                // and then shows its name and icon. Without a save controller, every tower is
                // shown this way.
                if (GameSaveDataController.instance.IsLevelVisited(d.worldUnlock, d.levelUnlock))
                {
                    de.SetName(TextDatabase.GetText(d.displayName));
                    de.SetImage(d.towerIcon);
                }
                else
                {
                    de.SetBlocked();
                }
            }
            else
            {
                de.SetName(TextDatabase.GetText(d.displayName));
                de.SetImage(d.towerIcon);
            }

            de.transform.SetParent(listContainer);
            de.transform.localScale = Vector3.one;
            de.OnDeselect();

            yield return new WaitForEndOfFrame();

            RectTransform rt = Instantiate(listDivision);
            rt.SetParent(listContainer);
            rt.localScale = Vector3.one;

            // Only entries go into selectables, so position i matches order[i].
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
        for (int i = 0; i < selectables.Count; i++)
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
    /// Hides the splash image object instead of swapping its sprite, and clears and hides the
    /// upgrade tree image.
    /// </summary>
    void ClearEntry()
    {
        img_turretSplash.gameObject.SetActive(false);
        txt_turretName.text = "";
        txt_turretDescription.text = "";
        txt_flavorText.text = "";

        img_upgradeTree.sprite = null;
        img_upgradeTree.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows the tower at position index. Selecting the current index again does nothing. For a
    /// locked tower the panel stays cleared, so no splash shows; an unlocked tower turns the splash
    /// image back on before filling the texts.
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

        TowerData d = TowerDefTowerDatabase.instance.GetTowerData(order[index]);

        img_turretSplash.gameObject.SetActive(true);
        img_turretSplash.sprite = d.towerSplash;
        txt_turretName.text = TextDatabase.GetText(d.displayName);
        txt_turretDescription.text = TextDatabase.GetText(d.towerDescription);
        txt_flavorText.text = TextDatabase.GetText(d.towerFlavorText);

        DoggopediaMainController.instance.PlaySelectedSound();
    }
}
