/*
 * Runs a radial sorting screen where dog slots around a centre are picked by stick direction and
 * reordered by grabbing, dragging and dropping. Update reads the stick each frame, maps its angle
 * to a slot through the section table built in Start, and moves the event-system selection there.
 * Grab, drag, assign and drop calls record the held slot in tempIndex, write the new order into
 * TowerDefRadialOrder, and queue short position-and-scale tweens on preview buttons. Once every
 * tween has finished and nothing is held, SetupEntryList rebuilds all slots from
 * TowerDefRadialOrder, so that shared order is what the slots show when motion settles.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_OverworldLevelPreview_radialOrder : MonoBehaviour
{
    public static UI_OverworldLevelPreview_radialOrder instance;


    /// <summary>
    /// Section that last caused a reselection; Update compares it with currentSelectedIndex so
    /// selection only changes when the stick enters a different section.
    /// </summary>
    int lastSelectedIndex = -1;
    /// <summary>
    /// Section the stick points at now, or -1 while the stick is inside the dead zone.
    /// </summary>
    int currentSelectedIndex = -1;

    /// <summary>
    /// Slot whose dog is held by a grab or drag, or -1 when nothing is held. It picks the confirm
    /// label, gates preview movement in Update and blocks the rebuild in AnimateSlot.
    /// </summary>
    public int tempIndex = -1;

    public GameObject mainContainer;

    public GameObject centralPoint;

    public Text txt_towerName;

    /// <summary>
    /// Angle ranges in degrees, x inclusive and y exclusive, measured clockwise from stick-up.
    /// </summary>
    List<Vector2> realAngleSections = new List<Vector2>();
    int totalSections = 8;

    /// <summary>
    /// Rest positions indexed like dogSlots, so there must be at least as many entries as dogSlots
    /// has.
    /// </summary>
    public RectTransform[] emptySlots;

    public UI_preview_dogButtonRadialOrder[] dogSlots;
    public UI_preview_dogButtonRadialOrder topPreview;
    public UI_preview_dogButtonRadialOrder bottomPreview;
    public RectTransform draggingObject;

    public float radius;

    public bool dragging;
    public bool selecting;

    #region texts
    [Header("Texts")]
    public GameObject btn_confirm;
    public Text txt_confirmButton;

    public string sortTurrets;
    public string textBtn_select;
    public string textBtn_sort;
    #endregion

    bool exit;

    private void Awake()
    {
        instance = this;
    }

    void OnEnable()
    {
        exit = false;

        // Slots are filled at once; the coroutine fills them again a frame later and then moves
        // controller focus to the first slot.
        SetupEntryList();

        StartCoroutine(SelectGameObject(dogSlots[0].gameObject));
    }

    void OnDisable()
    {
        UI_OverworldLevelPreview.instance.inScreen = false;
    }

    IEnumerator SelectGameObject(GameObject obj)
    {
        yield return new WaitForEndOfFrame();
        SetupEntryList();

        // Selection is cleared and then set a frame later, so the target gets a fresh selection
        // instead of keeping an older one.
        UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);

        yield return new WaitForEndOfFrame();
        UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(obj);

        if(dogSlots[0].dogButton.assignedDogRace == DogRace.none)
        {
            txt_towerName.text = "Sort Turrets";
        }
    }

    void Start()
    {
        animList = new List<UI_preview_radialButtonTempAnimation>();

        AngleDistribution();
    }

    #region angle setup
    /// <summary>
    /// With totalSections 8, th = 22.5 and division = 45. This gives [0,22.5), then seven 45-degree
    /// ranges from [22.5,67.5) to [292.5,337.5), then [337.5,360). That makes nine entries for
    /// eight directions: the first and last entries both cover the wedge around straight up.
    /// </summary>
    void AngleDistribution()
    {
        realAngleSections.Clear();

        float th = 360f / totalSections / 2f;
        float division = 360f / totalSections;

        realAngleSections.Add(new Vector2(0, th));

        for(int i = 0; i < totalSections - 1; i++)
        {
            realAngleSections.Add(new Vector2(th + division * i, th + division * (i + 1)));
        }

        realAngleSections.Add(new Vector2(360 - th, 360));
    }
    #endregion

    void Update()
    {
        if (dragging)
        {
            draggingObject.anchoredPosition = Input.mousePosition - draggingObject.parent.position;
        }

        FindOutSelectedByDirection();

        // Acts only when the stick points at a section that differs from the one last acted on, so
        // a held stick does not reselect every frame.
        if(currentSelectedIndex != -1 && lastSelectedIndex != currentSelectedIndex)
        {

            for (int i = 0; i < dogSlots.Length; i++)
            {
                dogSlots[i].SetDeselected();
            }

            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(dogSlots[currentSelectedIndex].gameObject);

            // While a dog is held, its preview glides toward the hovered slot.
            if (tempIndex != -1)
            {
                SetMovementAnimation(topPreview, currentSelectedIndex);
            }

            if (lastSelectedIndex != currentSelectedIndex)
            {
                lastSelectedIndex = currentSelectedIndex;
            }
        }

        AnimateSlot(Time.deltaTime);
    }

    #region finding stick direction
    void FindOutSelectedByDirection()
    {
        float h = InputBuffer.instance.rewiredInput.GetAxisRaw("Horizontal");
        float v = InputBuffer.instance.rewiredInput.GetAxisRaw("Vertical");

        // Atan2(h, v) measures clockwise from up: up gives 0, right 90, down 180, and left -90,
        // which the next line turns into 270.
        float angle = Mathf.Atan2(h, v) * Mathf.Rad2Deg;

        angle = angle < 0 ? 360 + angle : angle;

        // The stick counts only when its length is above 0.8.
        if (Vector2.Distance(Vector2.zero, new Vector2(v, h)) > 0.8f)
        {
            FindSelectedSection(angle);
        }
        else
        {
            // Releasing the stick remembers the section it left, so pushing back into that same
            // section does not reselect it.
            if (currentSelectedIndex != -1)
            {
                lastSelectedIndex = currentSelectedIndex;
            }

            currentSelectedIndex = -1;
        }
    }


    /// <summary>
    /// Linear search over the table. For example, 350 degrees falls in [337.5,360), which is index
    /// 8. Index 8 is folded into 0, the same result as 10 degrees.
    /// </summary>
    void FindSelectedSection(float angle)
    {
        int sectionFound = -1;

        for (int i = 0; i < realAngleSections.Count; i++)
        {
            if (angle >= realAngleSections[i].x && angle < realAngleSections[i].y)
            {
                sectionFound = i;
                break;
            }
        }

        //THE LAST SECTION HAS IT DIVIDED- ON THE REAL ANGLE GUIDE
        //HOWEVER, IT IS FINE TO PLACE IN THE FIRST SECTION FOR NOW
        sectionFound = sectionFound == realAngleSections.Count - 1 ? 0 : sectionFound;

        currentSelectedIndex = sectionFound;
    }
    #endregion

    #region setting up list
    /// <summary>
    /// Copies the shared race and tower order into the slots, then renumbers each slot and snaps it
    /// back to its rest position. The first loop runs over towerOrder, so dogSlots and raceOrder
    /// need at least that many entries.
    /// </summary>
    void SetupEntryList()
    {
        for (int i = 0; i < TowerDefRadialOrder.instance.towerOrder.Length; i++)
        {
            dogSlots[i].dogButton.SetAssignedDog(TowerDefRadialOrder.instance.raceOrder[i]);
            dogSlots[i].towerInfo = TowerDefTowerDatabase.instance.GetTowerData(TowerDefRadialOrder.instance.towerOrder[i]);
        }
            

        for(int n = 0; n < dogSlots.Length; n++)
        {
            dogSlots[n].index = n;
            dogSlots[n].transform.position = emptySlots[n].position;
        }
    }

    public void ShowTowerName(string name)
    {
        txt_towerName.text = name;
    }
    #endregion

    /// <summary>
    /// Confirm is shown; its label reads select when nothing is held and sort while a dog is held.
    /// </summary>
    public void SelectHasDog()
    {
        btn_confirm.SetActive(true);

        if(tempIndex == -1)
        {
            txt_confirmButton.text = textBtn_select;
        }
        else
        {
            txt_confirmButton.text = textBtn_sort;
        }
    }

    public void SelectHasNoDog()
    {
        if (tempIndex == -1)
        {
            btn_confirm.SetActive(false);
        }
        else
        {
            txt_confirmButton.text = textBtn_sort;
        }
    }

    #region swapping
    /// <summary>
    /// Starts a pick-up: remembers the source slot and puts its dog on topPreview at that slot's
    /// position. The grabbing tween then empties the source slot.
    /// </summary>
    public void GrabDogSlot(int index)
    {
        tempIndex = index;
        topPreview.dogButton.SetAssignedDog(dogSlots[index].dogButton.assignedDogRace);
        topPreview.transform.position = dogSlots[index].transform.position;

        SetGrabbingAnimation(topPreview, index);
    }

    public void AssignDogSlot(int index)
    {
        // An occupied target's dog is shown on bottomPreview and tweened into the source slot,
        // which turns the move into a swap. This needs tempIndex, so it must run before the reset
        // below.
        if(TowerDefRadialOrder.instance.towerOrder[index] != TowerDefTowerDatabase.Towers.none)
        {
            bottomPreview.dogButton.SetAssignedDog(dogSlots[index].dogButton.assignedDogRace);
            bottomPreview.transform.position = dogSlots[index].transform.position;

            bottomPreview.gameObject.SetActive(true);

            SetPlacingAnimation(bottomPreview, tempIndex);
        }

        // The shared order changes first, so the name lookup reads the tower now at the target.
        TowerDefRadialOrder.instance.Rearange(tempIndex, index);
        txt_towerName.text = TextDatabase.GetText(TowerDefTowerDatabase.instance.GetTowerName(TowerDefRadialOrder.instance.towerOrder[index]));
        SetPlacingAnimation(topPreview, index);

        // Clearing the hold lets AnimateSlot rebuild the slots once all tweens end.
        tempIndex = -1;
    }

    public void CancelGrabDogSlot()
    {
        if (dragging)
        {
            CancelDragging();
            return;
        }

        SetPlacingAnimation(topPreview, tempIndex);
        tempIndex = -1;
    }
    #endregion

    #region animation aux
    /// <summary>
    /// Queues a tween that runs position from emptySlots[index] to the preview's current position,
    /// and scale from smallScale to normalScale. When it ends, the tween writes the preview's race
    /// into dogSlots[index] and hides the preview. The slot is emptied now so the dog does not
    /// appear twice while it moves.
    /// </summary>
    void SetPlacingAnimation(UI_preview_dogButtonRadialOrder dogSlot, int index)
    {
        UI_preview_radialButtonTempAnimation newAnim = new UI_preview_radialButtonTempAnimation();
        newAnim.slot = dogSlot;
        newAnim.timeCounter = animationTime;
        newAnim.targetPos = dogSlot.transform.position;
        newAnim.originalPos = emptySlots[index].position;
        newAnim.targetScale = Vector3.one * normalScale;
        newAnim.originalScale = Vector3.one * smallScale;
        newAnim.pushIn = dogSlots[index];

        dogSlots[index].SetAsEmpty();

        animList.Add(newAnim);
    }

    /// <summary>
    /// Queues the pick-up. The preview shifts from the slot by half the slot size right and down,
    /// times 0.6, while shrinking from 0.6 to 0.3. For example, a 100 by 100 slot gives an offset
    /// of (30, -30).
    /// </summary>
    void SetGrabbingAnimation(UI_preview_dogButtonRadialOrder dogSlot, int index)
    {
        UI_preview_radialButtonTempAnimation newAnim = new UI_preview_radialButtonTempAnimation();
        newAnim.slot = dogSlot;
        newAnim.timeCounter = animationTime;
        newAnim.originalPos = emptySlots[index].position;
        newAnim.targetPos = emptySlots[index].position + new Vector3(emptySlots[index].rect.width / 2, -emptySlots[index].rect.height/2) * normalScale;
        newAnim.originalScale = Vector3.one * normalScale;
        newAnim.targetScale = Vector3.one * smallScale;
        newAnim.pullFrom = dogSlots[index];

        dogSlots[index].SetAsEmpty();

        dogSlot.gameObject.SetActive(true);

        animList.Add(newAnim);
    }

    /// <summary>
    /// The counter starts at half of animationTime, but AnimateSlot divides by the full time. With
    /// 0.05 seconds, the blend therefore starts at 0.5 and finishes after 0.025 seconds; scale
    /// stays at 0.3.
    /// </summary>
    void SetMovementAnimation(UI_preview_dogButtonRadialOrder dogSlot, int index)
    {
        UI_preview_radialButtonTempAnimation newAnim = new UI_preview_radialButtonTempAnimation();
        newAnim.slot = dogSlot;
        newAnim.timeCounter = animationTime / 2;
        newAnim.originalPos = dogSlot.transform.position;
        newAnim.targetPos = emptySlots[index].position + new Vector3(emptySlots[index].rect.width / 2, -emptySlots[index].rect.height / 2) * normalScale;
        newAnim.originalScale = Vector3.one * smallScale;
        newAnim.targetScale = Vector3.one * smallScale;

        animList.Add(newAnim);
    }


    List<UI_preview_radialButtonTempAnimation> animList;

    public class UI_preview_radialButtonTempAnimation
    {
        public UI_preview_dogButtonRadialOrder slot;
        public float timeCounter;
        public Vector2 originalPos;
        public Vector2 targetPos;
        public Vector2 originalScale;
        public Vector2 targetScale;
        public UI_preview_dogButtonRadialOrder pullFrom;
        public UI_preview_dogButtonRadialOrder pushIn;
    }

    /// <summary>
    /// Slot scale at rest and while held; animationTime is the full tween length in seconds.
    /// </summary>
    float normalScale = .6f;
    float smallScale = .3f;
    float animationTime = 0.05f;

    /// <summary>
    /// Walks the list backwards so RemoveAt does not skip the next entry. The blend is x = 1 -
    /// timeLeft / animationTime: a 0.02 step takes 0.05 to 0.03, giving x = 0.4. The clamp makes
    /// the last frame land exactly on x = 1.
    /// </summary>
    void AnimateSlot(float deltaTime)
    {
        for (int i = animList.Count - 1; i >= 0; i--)
        {
            animList[i].timeCounter -= deltaTime;
            animList[i].timeCounter = animList[i].timeCounter < 0 ? 0 : animList[i].timeCounter;

            float x = 1 - animList[i].timeCounter / animationTime;
            animList[i].slot.transform.position = Vector2.Lerp(animList[i].originalPos, animList[i].targetPos, x);
            animList[i].slot.transform.localScale = Vector2.Lerp(animList[i].originalScale, animList[i].targetScale, x);

            if (animList[i].timeCounter == 0)
            {
                if(animList[i].pushIn != null)
                {
                    animList[i].pushIn.dogButton.SetAssignedDog(animList[i].slot.dogButton.assignedDogRace);
                    animList[i].slot.gameObject.SetActive(false);
                }

                animList.RemoveAt(i);

                refresh = true;
            }
        }

        // The rebuild waits until no tweens remain and nothing is held, then resyncs the slots
        // with the shared order once.
        if(refresh && animList.Count == 0 && tempIndex == -1)
        {
            SetupEntryList();
            refresh = false;
        }
    }
    #endregion

    bool refresh;

    #region dragging
    /// <summary>
    /// Drag start: the dragged icon takes the race and the source slot empties at once, with no
    /// pick-up tween.
    /// </summary>
    public void SetDragging(DogRace race, int index)
    {
        dragging = true;
        tempIndex = index;
        draggingObject.GetComponent<UI_preview_dogButton>().SetAssignedDog(race);
        dogSlots[index].SetAsEmpty();
        draggingObject.gameObject.SetActive(true);
    }

    public void CancelDragging()
    {
        dragging = false;

        SetPlacingAnimation(draggingObject.GetComponent<UI_preview_dogButtonRadialOrder>(), tempIndex);

        tempIndex = -1;
    }
    #endregion

    /// <summary>
    /// Drop version of AssignDogSlot: an occupied target's dog tweens back into the source slot,
    /// the order is rearranged, and the dragged icon settles into the target.
    /// </summary>
    public void DropDogSlot(int index)
    {
        if (TowerDefRadialOrder.instance.towerOrder[index] != TowerDefTowerDatabase.Towers.none)
        {
            bottomPreview.dogButton.SetAssignedDog(dogSlots[index].dogButton.assignedDogRace);
            bottomPreview.transform.position = dogSlots[index].transform.position;

            SetPlacingAnimation(bottomPreview, tempIndex);
        }

        TowerDefRadialOrder.instance.Rearange(tempIndex, index);
        txt_towerName.text = TextDatabase.GetText(TowerDefTowerDatabase.instance.GetTowerName(TowerDefRadialOrder.instance.towerOrder[index]));

        SetPlacingAnimation(draggingObject.GetComponent<UI_preview_dogButtonRadialOrder>(), index);

        tempIndex = -1;

        dragging = false;
    }

    /// <summary>
    /// With nothing held this leaves the screen; otherwise it returns the held dog to its slot.
    /// </summary>
    public void Cancel()
    {
        if(tempIndex == -1)
        {
            exit = true;
            UI_OverworldLevelPreview.instance.BackToReality();
            mainContainer.SetActive(false);
        }
        else
        {
            CancelGrabDogSlot();
        }
    }
}
