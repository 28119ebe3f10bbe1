/*
 * Builds and drives the dog list of the encyclopedia. BuildSection starts a coroutine that fills
 * listContainer with one entry and one divider per race, and marks locked dogs as blocked. Each
 * time the section is enabled, the panel state is reset and the first entry is handed to the
 * EventSystem. SelectEntry takes a position in order, scrolls the list to it, clears the detail
 * panel and refills it with localized texts and an idle animation. The first time a race is shown,
 * its actor is loaded through Addressables and its AnimationHandler is cached by race in
 * animations.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;

public class DoggopediaSection_Dogs : DoggopediaSectionController
{
    /// <summary>
    /// Static handle assigned in Awake; a later Awake overwrites it.
    /// </summary>
    public static DoggopediaSection_Dogs instance;

    public ScrollRect scrollRect;
    public RectTransform listContainer;

    public DoggopediaEntry entryPrefab;
    public RectTransform listDivision;

    public DoggopediaImage_Character enemyIdleSequence;

    public Sprite transparentSprite;

    /// <summary>
    /// Holds the RectTransforms of the list entries only, without the dividers, so position i
    /// matches order[i] and the index each entry got from SetIndex.
    /// </summary>
    List<RectTransform> selectables = new List<RectTransform>();

    /// <summary>
    /// Position of the entry shown in the panel, with -1 meaning none. OnEnable restores -1, so the
    /// first selection after re-enabling always redraws.
    /// </summary>
    int selectedIndex = -1;

    [Header("UI")]
    public RectTransform img_dogAnim;
    public Text txt_dogRace;
    public Text txt_dogDescription;
    public Text txt_skillName;
    public Text txt_skillDescription;
    public Text txt_flavorText;

    [Header("Order")]
    public List<DogRace> order;

    RectTransform scrollRectTransform;

    /// <summary>
    /// Idle animation handlers from loaded dog actors, keyed by race, so a race whose actor has
    /// already loaded is drawn without loading again.
    /// </summary>
    Dictionary<DogRace, AnimationHandler> animations;
    /// <summary>
    /// Race currently shown. OnLoadDogActor compares against it so that a late load only draws if
    /// its dog is still selected.
    /// </summary>
    DogRace selectedRace;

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
        if (DogOrder.instance != null)
        {
            order = new List<DogRace>();
            // A randomized run lists dogs in finalOrder, otherwise in originalOrder. The elements
            // are copied into a new list, so later changes to DogOrder's lists do not reach this
            // one.
            if (DogOrder.instance.randomized)
            {
                for (int i = 0; i < DogOrder.instance.finalOrder.Count; i++)
                {
                    order.Add(DogOrder.instance.finalOrder[i]);
                }
            }
            else
            {
                for (int i = 0; i < DogOrder.instance.originalOrder.Count; i++)
                {
                    order.Add(DogOrder.instance.originalOrder[i]);
                }
            }
        }

        // Both collections are recreated, so a rebuild empties the selection list and the
        // animation cache.
        selectables = new List<RectTransform>();
        animations = new Dictionary<DogRace, AnimationHandler>();

        scrollRectTransform = scrollRect.GetComponent<RectTransform>();

        // End-of-frame waits before and inside the loop spread the build over several frames
        // instead of one.
        yield return new WaitForEndOfFrame();
        for (int i = 0; i < order.Count; i++)
        {
            DoggopediaEntry de = Instantiate(entryPrefab);
            de.SetIndex(i);
            
            // TJuan skips the unlock check and is always listed with its name and icon.
            if(order[i] != DogRace.TJuan)
            {
                if (DogDataSave.instance.IsDogUnlocked(order[i]))
                {
                    // The record is looked up in the passive list first, and in the super list
                    // only if that returns null.
                    DogRecord r = DogListPassive.instance.GetDog(order[i]);

                    if (r == null)
                        r = DogListSuper.instance.GetDog(order[i]);

                    de.SetName(TextDatabase.GetText(r.dogName));
                    de.SetImage(r.img_dogIcon);
                }
                else
                {
                    de.SetBlocked();
                }
            }
            else
            {
                DogRecord r = DogListPassive.instance.GetDog(order[i]);

                if (r == null)
                    r = DogListSuper.instance.GetDog(order[i]);

                de.SetName(TextDatabase.GetText(r.dogName));
                de.SetImage(r.img_dogIcon);
            }

            de.transform.SetParent(listContainer);
            de.transform.localScale = Vector3.one;
            // Every entry starts deselected; WaitOneFrame selects the first one later.
            de.OnDeselect();

            yield return new WaitForEndOfFrame();

            RectTransform rt = Instantiate(listDivision);
            rt.SetParent(listContainer);
            rt.localScale = Vector3.one;

            // Only the entry is added, so the dividers never shift the indices used by
            // SelectEntry.
            selectables.Add(de.GetComponent<RectTransform>());

            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Runs on every enable. After three end-of-frame waits it deselects every entry except the
    /// first, then marks the first entry selected and gives it to the EventSystem, so navigation
    /// starts at the top.
    /// </summary>
    IEnumerator WaitOneFrame()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        for (int i = 1; i < selectables.Count; i++)
        {
            selectables[i].GetComponent<DoggopediaEntry>().OnDeselect();
        }
        yield return new WaitForEndOfFrame();

        selectables[0].GetComponent<DoggopediaEntry>().OnSelect();
        EventSystem.current.SetSelectedGameObject(selectables[0].gameObject);
    }

    private void OnEnable()
    {
        selectedIndex = -1;
        StartCoroutine(WaitOneFrame());
    }

    /// <summary>
    /// Empties the detail panel: it clears the animation area under img_dogAnim and blanks all five
    /// texts.
    /// </summary>
    void ClearEntry()
    {
        for (int i = img_dogAnim.transform.childCount - 1; i >= 0; i--)
        {
            Destroy(img_dogAnim.transform.GetChild(0).gameObject);
        }

        txt_dogRace.text = "";
        txt_dogDescription.text = "";
        txt_skillName.text = "";
        txt_skillDescription.text = "";
        txt_flavorText.text = "";
    }

    /// <summary>
    /// Shows the dog at position index of order. Selecting the current index again does nothing;
    /// otherwise the list snaps to the entry and the panel is cleared. With unlocked false the
    /// panel stays empty, but the index is still recorded, so the blocked entry counts as selected.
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

        DogRecord r = DogListPassive.instance.GetDog(order[index]);

        if (r == null)
            r = DogListSuper.instance.GetDog(order[index]);

        selectedRace = r.dogRace;

        // A cached handler is drawn at once. Otherwise the actor prefab loads asynchronously and
        // OnLoadDogActor draws it, while the texts below are filled right away.
        if (animations.ContainsKey(selectedRace))
        {
            SetAnimation(animations[selectedRace]);
        }
        else
        {
            // A record with no actor address gets texts but no animation.
            if (r.dogActorAdress != null)
            {
                var handle = Addressables.LoadAssetAsync<GameObject>(r.dogActorAdress);
                handle.Completed += OnLoadDogActor;
            }
        }

        SkillRecord s = SkillDatabase.instance.getSkillRecord(r.perk);

        txt_dogRace.text = TextDatabase.GetText(r.dogName);
        txt_dogDescription.text = TextDatabase.GetText(r.dogDescription);

        // If the perk has no skill record, the skill texts stay empty from ClearEntry.
        if(s != null)
        {
            txt_skillName.text = TextDatabase.GetText(s.skillName);
            txt_skillDescription.text = TextDatabase.GetText(s.skillGeneralDescription);
        }
        txt_flavorText.text = TextDatabase.GetText(r.flavorText);

        DoggopediaMainController.instance.PlaySelectedSound();
    }

    /// <summary>
    /// Addressables completion callback. It caches the actor's AnimationHandler by race and draws
    /// it only if that race is still selected, because the user may have moved to another entry
    /// during the load. A null result is ignored.
    /// </summary>
    private void OnLoadDogActor(AsyncOperationHandle<GameObject> obj)
    {
        GameObject entity = obj.Result;
        if (entity == null)
            return;

        DogActor dogActor = entity.GetComponent<DogActor>();

        AnimationHandler handler = dogActor.GetComponent<AnimationHandler>();
        if (handler != null)
        {
            animations.Add(dogActor.race, handler);
            if(dogActor.race == selectedRace)
            {
                SetAnimation(handler);
            }
        }
    }

    /// <summary>
    /// Builds a UI copy of the handler's idle animation. A new enemyIdleSequence instance gets its
    /// own array of new SpriteFrames, with each sprite and frame count copied over. Nothing is
    /// drawn when the idle animation has no frames.
    /// </summary>
    void SetAnimation(AnimationHandler ah)
    {
        if(ah.idle.spriteFrames.Length > 0)
        {
            DoggopediaImage_Character ei = Instantiate(enemyIdleSequence);
            ei.sequence.animation.spriteFrames = new SpriteFrames[ah.idle.spriteFrames.Length];

            // The sprite container is moved down by half the height of the image area. With a
            // sizeDelta.y of 200 it sits at y = -100 from img_dogAnim's pivot.
            float heightOffset = img_dogAnim.sizeDelta.y;

            for (int i = 0; i < ah.idle.spriteFrames.Length; i++)
            {
                SpriteFrames sf = new SpriteFrames();
                sf.sprite = ah.idle.spriteFrames[i].sprite;
                sf.frames = ah.idle.spriteFrames[i].frames;

                ei.sequence.animation.spriteFrames[i] = sf;
            }

            // Parenting under img_dogAnim is what lets ClearEntry remove the animation on the next
            // selection.
            ei.transform.SetParent(img_dogAnim.transform);
            float actorHeight = ah.GetComponentInChildren<FloorCheck>().actorHeight;

            ei.transform.localPosition = Vector3.zero;
            ei.characterContainer.transform.localPosition = Vector3.zero;
            ei.spriteContainer.transform.localScale = Vector3.one;
            ei.spriteContainer.transform.localPosition = Vector3.down * heightOffset / 2;
            ei.transform.localScale = Vector3.one;
            ei.gameObject.SetActive(true);
        }
    }
}
