/*
 * Builds the enemy pages of the encyclopedia and fills the detail panel for the row the player
 * picks. BuildCurrentSection walks the serialized order array and creates a world header row where
 * the enemy is none and an enemy row otherwise. A row shows "???" until the save data records a
 * visit to the level that reveals it. Each row keeps its position in order and passes it back
 * through the static instance to SelectWorldEntry or SelectEnemyEntry. Choosing an enemy starts an
 * Addressables load, and the enemy's run animation is copied into a UI animation under img_image.
 * selectedIndex is shared by the selection methods and the load coroutine, so a load that finishes
 * after the player has moved on is dropped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;

public class DoggoPediaSection_Enemies : DoggopediaSectionController
{
    /// <summary>
    /// Set in Awake; the entry rows reach this section only through this field, and the last
    /// instance to wake wins.
    /// </summary>
    public static DoggoPediaSection_Enemies instance;
    public ScrollRect scrollRect;
    public RectTransform listContainer;
    public DoggopediaEntry entryPrefab;
    public DoggopediaEntry worldEntryPrefab;
    public RectTransform listDivision;
    public DoggopediaImage_Character enemyAnimation;
    public Sprite transparentSprite;
    /// <summary>
    /// One RectTransform per element of order, added in the same order, so selectables[i] is the
    /// row for order[i]; scroll snapping and the first selection rely on that match.
    /// </summary>
    private List<RectTransform> selectables;
    [Header("UI")]
    public Image img_worldIcon;
    public Image img_image;
    public Text txt_name;
    public Text txt_description;
    public Text txt_flavorText;
    [Header("Order")]
    public EnemyInWorld[] order;
    private RectTransform scrollRectTransform;
    private EnemyRecord currentEnemyRecord;
    /// <summary>
    /// -1 means nothing is selected; both selection methods ignore a call whose index equals this
    /// value.
    /// </summary>
    int selectedIndex = -1;
    private AsyncOperationHandle<GameObject> handle;
    void Awake()
    {
        instance = this;
    }
    void Start()
    {
        
    }
    /// <summary>
    /// Runs the build as a coroutine on this component; BuildAllSections in the main controller
    /// yields on BuildCurrentSection directly instead.
    /// </summary>
    public override void BuildSection()
    {
        StartCoroutine(BuildCurrentSection());
    }
    public override IEnumerator BuildCurrentSection()
    {
        selectables = new List<RectTransform>();
        scrollRectTransform = scrollRect.GetComponent<RectTransform>();
        // Waits a single frame if the database is not yet set, not until it exists.
        if (EnemiesDatabase.instance == null)
        {
            yield return null;
        }
        yield return new WaitForEndOfFrame();
        for (int i=0; i<order.Length; i++)
        {
            if (order[i].enemy == EnemyType.none)
            {
                // WORLD
                var e = Instantiate(worldEntryPrefab);
                // The row stores its position in order and hands it back when it is selected.
                e.SetIndex(i);
                // Without a save data controller every world and enemy is shown as discovered.
                if (GameSaveDataController.instance != null)
                {
                    // A world counts as discovered once its level1 has been visited.
                    if (GameSaveDataController.instance.IsLevelVisited(order[i].world, GameLevels.level1))
                    {
                        var wr = WorldDatabase.instance.GetWorldRecord(order[i].world);
                        e.SetName(TextDatabase.GetText(wr.worldName));
                        e.SetImage(wr.levelIcon);
                        e.unlocked = true;
                    }
                    else
                    {
                        // The row then shows "???" with no icon and reports unlocked as false, so
                        // SelectWorldEntry leaves the panel empty.
                        e.SetBlocked();
                    }
                }
                else
                {
                    var wr = WorldDatabase.instance.GetWorldRecord(order[i].world);
                    e.SetName(TextDatabase.GetText(wr.worldName));
                    e.SetImage(wr.levelIcon);
                    e.unlocked = true;
                }
                e.transform.SetParent(listContainer);
                e.transform.localScale = Vector3.one;
                // Hides the selection marker on the fresh row.
                e.OnDeselect();
                // A divider follows every row, world or enemy.
                var divi = Instantiate(listDivision);
                divi.SetParent(listContainer);
                divi.localScale = Vector3.one;
                selectables.Add(e.GetComponent<RectTransform>());
                // Yielding after each row spreads the build over frames; enemy rows yield twice,
                // before and after their divider.
                yield return new WaitForEndOfFrame();
            }
            else
            {
                // ENEMY
                var e = Instantiate(entryPrefab);
                e.SetIndex(i);
                if (GameSaveDataController.instance != null)
                {
                    var er = EnemiesDatabase.instance.GetEnemyRecord(order[i].world, order[i].enemy);
                    // An enemy is revealed once the level recorded as its first encounter in that
                    // world has been visited; enemy rows never get an icon.
                    if (GameSaveDataController.instance.IsLevelVisited(order[i].world, er.firstEncounter))
                    {
                        e.SetName(TextDatabase.GetText(er.enemyName));
                    }
                    else
                    {
                        e.SetBlocked();
                    }
                }
                else
                {
                    var er = EnemiesDatabase.instance.GetEnemyRecord(order[i].world, order[i].enemy);
                    e.SetName(TextDatabase.GetText(er.enemyName));
                }
                e.transform.SetParent(listContainer);
                e.transform.localScale = Vector3.one;
                e.OnDeselect();
                yield return new WaitForEndOfFrame();
                var divi = Instantiate(listDivision);
                divi.SetParent(listContainer);
                divi.localScale = Vector3.one;
                selectables.Add(e.GetComponent<RectTransform>());
                yield return new WaitForEndOfFrame();
            }
        }
    }

    /// <summary>
    /// Clears the panel, waits a frame, hides every row marker, waits again and then hands
    /// EventSystem focus to the first row. It needs at least one built row.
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
    void OnEnable()
    {
        // Reset so that the automatic selection of the first row after reopening is not skipped by
        // the equal-index check.
        selectedIndex = -1;
        StartCoroutine(WaitOneFrame());
    }
    /// <summary>
    /// Removes any animation that SetAnimation parented under img_image and blanks the texts;
    /// sprites are left as they are.
    /// </summary>
    void ClearEntry()
    {
        //Destroy enemy animation instance
        foreach (Transform child in img_image.transform)
        {
            Destroy(child.gameObject);
        }
        txt_name.text = "";
        txt_description.text = "";
        txt_flavorText.text = "";
    }
    /// <summary>
    /// A repeated call for the current row returns at once. Otherwise it snaps the list to the row,
    /// records the index, clears the panel and fills it only for an unlocked world.
    /// </summary>
    public void SelectWorldEntry(int index, bool unlocked = true)
    {
        if (index == selectedIndex)
        {
            return;
        }
        UtilUi.ScrollSnapTo(selectables[index], listContainer, scrollRect, scrollRectTransform);
        // Recorded before the unlocked check, so a locked row also counts as selected.
        selectedIndex = index;
        img_image.gameObject.SetActive(false);
        ClearEntry();
        if (unlocked == false)
        {
            return;
        }
        // The world icon goes to both the small icon and the main image, while the row itself
        // shows the world's levelIcon.
        img_worldIcon.sprite = WorldDatabase.instance.GetWorldIcon(order[index].world);
        img_worldIcon.gameObject.SetActive(true);
        var wr = WorldDatabase.instance.GetWorldRecord(order[index].world);
        img_image.gameObject.SetActive(true);
        img_image.sprite = wr.worldIcon;
        txt_name.text = TextDatabase.GetText(wr.worldName);
        txt_description.text = TextDatabase.GetText(wr.worldDescription);
        txt_flavorText.text = TextDatabase.GetText(wr.flavorText);
        // The main controller skips the first sound after it is enabled, so the automatic first
        // selection is silent.
        DoggopediaMainController.instance.PlaySelectedSound();
    }
    /// <summary>
    /// Works like SelectWorldEntry, but it hides the world icon before the unlocked check, so a
    /// locked enemy leaves the whole panel empty.
    /// </summary>
    public void SelectEnemyEntry(int index, bool unlocked = true)
    {
        if (index == selectedIndex)
        {
            return;
        }
        UtilUi.ScrollSnapTo(selectables[index], listContainer, scrollRect, scrollRectTransform);
        selectedIndex = index;
        img_image.gameObject.SetActive(false);
        ClearEntry();
        img_worldIcon.gameObject.SetActive(false);
        if (unlocked == false)
        {
            return;
        }
        var er = EnemiesDatabase.instance.GetEnemyRecord(order[index].world, order[index].enemy);
        img_worldIcon.sprite = WorldDatabase.instance.GetWorldIcon(order[index].world);
        img_worldIcon.gameObject.SetActive(true);
        img_image.gameObject.SetActive(true);
        // The main image shows the transparent sprite; the animation appears as its child once the
        // prefab has loaded.
        img_image.sprite = transparentSprite;
        // Only enemies with a valid asset reference get an animation; the others show text only.
        if (er.enemyObject.RuntimeKeyIsValid())
        {
            // Stored for SetAnimation to read ignoreHeight. A stale load is discarded by the index
            // check, so the record read there matches the current selection.
            currentEnemyRecord = er;
            StartCoroutine(LoadEnemyImage(index, er.enemyObject));
        }
        txt_name.text = TextDatabase.GetText(er.enemyName);
        txt_description.text = TextDatabase.GetText(er.enemyDescription);
        txt_flavorText.text = TextDatabase.GetText(er.flavor);
        DoggopediaMainController.instance.PlaySelectedSound();
    }
    IEnumerator LoadEnemyImage(int index, AssetReference reference)
    {
        // The local handle hides the field of the same name.
        var handle = Addressables.LoadAssetAsync<GameObject>(reference);
        yield return handle;
        // On a failed load the panel keeps the transparent sprite and text only.
        if (handle.Status == AsyncOperationStatus.Succeeded)
        {
            //This is to abort a loaded prefab that is no longer selected,
            //which can happen if the player scrolls through the list faster
            //than it takes for a prefab to load.
            if(index != selectedIndex)
            {
                Addressables.Release(handle);
                yield break;
            }
            // The AnimationHandler is read from the loaded prefab asset; the prefab itself is not
            // instantiated.
            AnimationHandler ah = handle.Result.GetComponent<AnimationHandler>();
            if (ah != null)
            {
                SetAnimation(ah);
            }
        }
    }
    void OnLoadEnemy(AsyncOperationHandle<GameObject> obj)
    {
        AnimationHandler ah = obj.Result.GetComponent<AnimationHandler>();
        if (ah != null)
        {
            SetAnimation(ah);
        }
    }

    /// <summary>
    /// Does nothing when the run animation has no frames. Otherwise it copies each frame's sprite
    /// and frame count into a new array on a fresh enemyAnimation instance, so the UI copy does not
    /// share the prefab's array.
    /// </summary>
    void SetAnimation(AnimationHandler ah)
    {
        if (ah.run.spriteFrames.Length > 0)
        {
            var dia = Instantiate(enemyAnimation);
            dia.sequence.animation.spriteFrames = new SpriteFrames[ah.run.spriteFrames.Length];
            float rectHeight = img_image.rectTransform.sizeDelta.y;
            for (int i = 0; i < ah.run.spriteFrames.Length; i++)
            {
                var s = new SpriteFrames();
                s.sprite = ah.run.spriteFrames[i].sprite;
                s.frames = ah.run.spriteFrames[i].frames;
                dia.sequence.animation.spriteFrames[i] = s;
            }
            // Parenting under img_image lets ClearEntry destroy this instance on the next
            // selection.
            dia.transform.SetParent(img_image.transform);
            // Needs a FloorCheck somewhere under the handler.
            float actorHeight = ah.GetComponentInChildren<FloorCheck>().actorHeight;
            dia.transform.localPosition = Vector3.zero;
            // Example: a sprite parent at local y 0.5 with an image 300 high puts the character
            // 0.5 × 300 / 3 = 50 units up.
            dia.characterContainer.transform.localPosition = ah.spriteRenderer.transform.parent.localPosition.y * Vector3.up * rectHeight / 3f;
            dia.spriteContainer.transform.localScale = ah.spriteRenderer.transform.localScale;
            // Example: a sprite at local y 1 with actorHeight 2 gives 1 × 108 / 2 / 2 = 27 units
            // up.
            dia.spriteContainer.transform.localPosition = ah.spriteRenderer.transform.localPosition.y * Vector3.up * 108f / actorHeight / actorHeight;
            // Records marked ignoreHeight drop both offsets: the character stays at the origin and
            // the sprite sits 256 units down.
            if (currentEnemyRecord.ignoreHeight)
            {
                dia.characterContainer.transform.localPosition = Vector3.zero;
                dia.spriteContainer.transform.localPosition = Vector3.zero + Vector3.up * -256f;
            }
            dia.transform.localScale = Vector3.one;
            // The instance is activated only after its frames and offsets are in place.
            dia.gameObject.SetActive(true);
        }
    }
}
/// <summary>
/// One row of the enemy list; an enemy of none marks a world header.
/// </summary>
[System.Serializable]
public class EnemyInWorld
{
    public GameWorlds world;
    public EnemyType enemy;
}
