/*
 * Runs a gamepad-driven radial menu of extra skills that opens over a followed world object, and
 * tracks per-skill cooldowns. ShowOptions pulls pooled buttons into radialList and lays them on a
 * circle. After one frame it binds each button to a skill from ExtraSkillsDatabase and builds the
 * stick-angle table that FindSelectedSection reads. Update ticks cooldowns, plays the staggered
 * opening animation, refreshes button states every few frames, and turns stick direction plus
 * Confirm into a click on the selected button. HideOptions and ClearOptionsPanel return buttons
 * and animation records to the pools, while skill components call SetCooldown when disabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using System;
using FMODUnity;

public class ExtraSkillsUI : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to whichever instance woke last; the skill components and
    /// SetExtraSkillAvailability reach the menu through it.
    /// </summary>
    public static ExtraSkillsUI instance;
    public ConstructionGridUI constructionGrid;
    public Image darkOverlay;
    public Color overlayColor;

    [Header("Radial menu")]
    public RectTransform optionsPanel;
    public ExtraSkillRadialButton radialButton;
    public float distanceFromCenter;
    public float animationTime;

    /// <summary>
    /// Fill images that sweep from 0 to 1 over animationTime while the menu opens, moved to the
    /// panel's screen position.
    /// </summary>
    public Image[] radialImage;
    private float radialAnimTimeCounter;
    public EaseTransition animationEase;

    /// <summary>
    /// Size of the button pool built once in PreloadButtons; BuildRadialButtonsMenu draws one
    /// pooled button per skill from it.
    /// </summary>
    private int maxNumOptions = 4;

    //animation variables
    public class RadialAnimations
    {
        /// <summary>
        /// Target local position on the circle; ShowRadialMenu scales it by the eased progress.
        /// </summary>
        public Vector2 position;
        /// <summary>
        /// Starts at zero or below, and the button only animates once it climbs past zero, so a
        /// negative start delays it.
        /// </summary>
        public float timeCounter;
        public bool fullUp;
    }

    [Header("Info menu")]
    public ExtraSkillInfoPanel infoPanel;

    /// <summary>
    /// Button checks and the unavailable-skill pass run once every this many menu frames rather
    /// than every frame.
    /// </summary>
    private int framesUpdate = 3;
    public float showInfoPanelTime;
    /// <summary>
    /// Seconds the panel tracks the followed object once the menu opens; Update counts them down.
    /// </summary>
    private float timeToFollow = 0.2f;

    /// <summary>
    /// True while a button with a real skill is selected; keeps the info panel pinned to the menu
    /// each frame.
    /// </summary>
    private bool showInfoPanel;

    [Header("Containers")]
    public GameObject centralObject;
    public RectTransform directionIndicator;

    /// <summary>
    /// Buttons currently shown, in menu order; index i must stay parallel with radialAnims[i] and
    /// trueAngleSections[i].
    /// </summary>
    public List<ExtraSkillRadialButton> radialList;
    /// <summary>
    /// Hidden buttons that radialList draws from and returns to.
    /// </summary>
    private List<ExtraSkillRadialButton> availableRadial;

    private List<Vector2> radialAngles;
    private List<RadialAnimations> radialAnims;
    private List<RadialAnimations> availableRadialAnim;


    /// <summary>
    /// Grid coordinate of the last opening, reused by RefreshOptions.
    /// </summary>
    private Vector2 currentSelectedCoord;

    /// <summary>
    /// Set when a menu opens and cleared once every shown button has finished growing.
    /// </summary>
    private bool animUp;
    private bool animDown;
    private bool fullUp;
    private bool fullDown;

    /// <summary>
    /// checkingMenu marks the menu as open, and stillCheckingMenu is set once ContinueShowOptions
    /// has started the build; Update only drives input and animation when both hold.
    /// </summary>
    private bool checkingMenu;
    private bool stillCheckingMenu;

    private float angleSections;
    private int totalSections;
    /// <summary>
    /// For each button index, the 11.25-degree stick sectors (0 to 31) that select it; rebuilt by
    /// AngleDistribution on each opening.
    /// </summary>
    List<List<int>> trueAngleSections;

    private Transform objectToFollow;
    private Global.Factions currentFaction;
    private ExtraSkillRadialButton currentSkillRadialButton;
    private int framesCounter;
    /// <summary>
    /// Counts down with unscaled time from timeToFollow; OnGUI keeps the panel on the followed
    /// object while it is positive.
    /// </summary>
    private float timeToFollowCounter;

    private GameObject centerOfRadial;

    public int controllingPlayerIndex;
    public Actor controllingActor;

    private Button selectedButton;

    /// <summary>
    /// Skills that every refresh disables whatever Checks decides; it can hold duplicates, and each
    /// Remove takes out one copy.
    /// </summary>
    private List<ExtraSkillId> unavailableSkills;
    /// <summary>
    /// Running cooldowns, added by SetCooldown and removed by Update once their timer reaches zero.
    /// </summary>
    private List<ExtraSkillCooldowns> cooldowns;

    [Header("SFX")]
    [EventRef]
    public string sfx_onCooldown;

    private void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        radialList = new List<ExtraSkillRadialButton>();
        radialAnims = new List<RadialAnimations>();
        availableRadial = new List<ExtraSkillRadialButton>();
        availableRadialAnim = new List<RadialAnimations>();

        unavailableSkills = new List<ExtraSkillId>();

        cooldowns = new List<ExtraSkillCooldowns>();

        trueAngleSections = new List<List<int>>();

        // Must run after the lists above exist, since it fills availableRadial and
        // availableRadialAnim.
        PreloadButtons();
    }

    private void PreloadButtons()
    {
        // One central object is created and reused; BuildRadialButtonsMenu selects it so no skill
        // button starts selected.
        centerOfRadial = Instantiate(centralObject);
        centerOfRadial.transform.SetParent(optionsPanel, false);
        centerOfRadial.SetActive(false);

        for (int i = 0; i < maxNumOptions; i++)
        {
            ExtraSkillRadialButton button = Instantiate(radialButton);
            button.transform.SetParent(optionsPanel, false);

            // Angle 0 is at the top and grows clockwise because sin drives x and cos drives y;
            // with 4 options, i = 1 gives (1, 0), straight right.
            float angle = Mathf.PI * 2f / maxNumOptions * i;

            float tempX = Mathf.Sin(angle);
            float tempY = Mathf.Cos(angle);

            button.transform.localPosition = new Vector3(tempX, tempY, 0) * distanceFromCenter;
            button.gameObject.SetActive(false);
            availableRadial.Add(button);

            RadialAnimations anims = new RadialAnimations();
            anims.position = button.transform.localPosition;
            // Staggers openings: with animationTime 0.4 and 4 options the clocks start at 0, -0.1,
            // -0.2 and -0.3 seconds. BuildRadialButtonsMenu overwrites these on each opening.
            anims.timeCounter = i * -(animationTime / maxNumOptions);
            availableRadialAnim.Add(anims);

            // Pooled buttons wait collapsed at the centre; the position computed above survives
            // only in the animation record.
            button.transform.localScale = Vector2.zero;
            button.transform.localPosition = Vector2.zero;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // While paused nothing here runs, so cooldowns, the follow timer and menu input all
        // freeze.
        if (GeneralGameController.instance.IsPaused())
            return;

        timeToFollowCounter -= Time.unscaledDeltaTime;

        // Walks backwards so RemoveAt below does not skip the next entry. Cooldowns use scaled
        // time, unlike the menu animation.
        for (int i = cooldowns.Count - 1; i >= 0 ; i--)
        {
            cooldowns[i].cooldownTimer -= Time.deltaTime;
            // Clamped so the last fill shown is exactly 0 before the entry is dropped.
            cooldowns[i].cooldownTimer = cooldowns[i].cooldownTimer < 0 ? 0 : cooldowns[i].cooldownTimer;

            for (int r = 0; r < availableRadial.Count; r++)
            {
                if (availableRadial[r].skillId == cooldowns[i].skillId)
                {
                    // Fill is the fraction left: a 10 s cooldown with 4 s remaining gives 0.4.
                    // This pass covers pooled buttons; the open menu's buttons are updated further
                    // down.
                    availableRadial[r].SetCooldownFill(cooldowns[i].cooldownTimer / cooldowns[i].cooldown);
                }
            }

            if (cooldowns[i].cooldownTimer <= 0)
            {
                cooldowns.RemoveAt(i);
            }
        }

        // stillCheckingMenu only turns true after the build coroutine has started, so input is not
        // read before buttons exist.
        if (checkingMenu && stillCheckingMenu)
        {
            if (animUp)
            {
                bool fullyUp = true;

                // Unscaled time lets the menu animate even when game time is slowed.
                radialAnimTimeCounter += Time.unscaledDeltaTime;

                float perc = radialAnimTimeCounter / animationTime;
                for (int i = 0; i < radialImage.Length; i++)
                {
                    radialImage[i].fillAmount = perc; 
                }

                if (radialAnims.Count > 0)
                {
                    for (int i = 0; i < radialAnims.Count; i++)
                    {
                        radialAnims[i].timeCounter += Time.unscaledDeltaTime;

                        // A button waits while its clock is negative and stops updating once
                        // fullUp; reaching animationTime snaps it to full size and position.
                        if (radialAnims[i].timeCounter >= 0 && !radialAnims[i].fullUp)
                        {
                            perc = radialAnims[i].timeCounter / animationTime;
                            perc = Easing.Ease(perc, animationEase);

                            if (radialAnims[i].timeCounter >= animationTime)
                            {
                                perc = 1;
                                radialAnims[i].fullUp = true;
                                radialAnims[i].timeCounter = animationTime;
                            }

                            // radialAnims[i] and radialList[i] describe the same button because
                            // both are filled in the same loop of BuildRadialButtonsMenu.
                            ShowRadialMenu(perc, radialAnims[i].position, radialList[i].gameObject);
                        }

                        if (!radialAnims[i].fullUp)
                            fullyUp = false;
                    }
                }
                else if(radialAnimTimeCounter < animationTime)
                {
                    // With no buttons, opening still lasts until the fill timer reaches
                    // animationTime.
                    fullyUp = false;
                }

                if (fullyUp)
                {
                    animUp = false;
                }

                if (darkOverlay != null)
                {
                    // Fades the overlay in over animationTime; Color.Lerp clamps the factor, so it
                    // holds at overlayColor afterwards.
                    darkOverlay.color = Color.Lerp(Color.clear, overlayColor, radialAnimTimeCounter / animationTime);
                }
            }

            framesCounter++;
            // With framesUpdate at 3, refreshes run on every third menu frame.
            if (framesCounter >= framesUpdate)
            {
                framesCounter = 0;

                for (int i = 0; i < radialList.Count; i++)
                {
                    radialList[i].Checks(controllingActor.gridCoords, controllingActor);
                }

                // Runs after Checks, so on each refresh the unavailable list has the last say over
                // what Checks set.
                for (int r = 0; r < unavailableSkills.Count; r++)
                {
                    for (int i = 0; i < radialList.Count; i++)
                    {
                        if (unavailableSkills[r] == radialList[i].skillId)
                        {
                            radialList[i].DisableButton();
                        }
                    }
                }
            }

            // Mirrors cooldown fill onto the open menu's buttons every frame, including cooldowns
            // started while it is open.
            for (int r = cooldowns.Count - 1; r >= 0; r--)
            {
                for (int i = 0; i < radialList.Count; i++)
                {
                    if (radialList[i].skillId == cooldowns[r].skillId)
                    {
                        radialList[i].SetCooldownFill( cooldowns[r].cooldownTimer / cooldowns[r].cooldown);
                    }
                }
            }

            if (showInfoPanel)
            {
                // Keeps the info panel beside the menu as the menu follows its object.
                infoPanel.PositionInfoPanel(optionsPanel.position);
            }

            float xJoystick = InputBuffer.instance.playerInput[controllingPlayerIndex].GetAxisRaw("Horizontal");
            float yJoystick = InputBuffer.instance.playerInput[controllingPlayerIndex].GetAxisRaw("Vertical");

            // Atan2(x, y) measures clockwise from straight up, matching the button layout;
            // negatives are shifted into 0 to 360, so full left is 270.
            float angle = Mathf.Atan2(xJoystick, yJoystick) * Mathf.Rad2Deg;
            angle = angle < 0 ? 360 + angle : angle;

            // Only a stick pushed past 0.8 changes the selection, so a resting or lightly touched
            // stick keeps the current choice.
            if (Vector2.Distance(Vector2.zero, new Vector2(yJoystick, xJoystick)) > 0.8f && radialList.Count > 0)
            {
                FindSelectedSection(angle);
            }

            // Confirm clicks whichever button StartSelectedButton last recorded; ShowOptions and
            // HideOptions clear it.
            if (selectedButton != null && InputBuffer.instance.currentInputs[controllingPlayerIndex].tapButtons.Contains(CommandButtons.Confirm))
            {
                selectedButton.onClick.Invoke();
            }
        }
    }

    private void OnGUI()
    {
        // OnGUI can run several times a frame; it repositions only while the follow timer set by
        // ShowOptions is positive.
        if (timeToFollowCounter > 0)
        {
            // These positions skip CorrectAnchor, so during the follow window the panel sits
            // exactly over the object even near screen edges.
            optionsPanel.position = Camera.main.WorldToScreenPoint(objectToFollow.position);
            if (directionIndicator != null)
            {
                directionIndicator.position = optionsPanel.position;
            }

            for (int i = 0; i < radialImage.Length; i++)
            {
                radialImage[i].transform.position = optionsPanel.position;
            }
        }
    }

    /// <summary>
    /// Each call adds an entry, so repeated adds need as many removes.
    /// </summary>
    public void AddToUnavailableList(ExtraSkillId id)
    {
        unavailableSkills.Add(id);
    }

    /// <summary>
    /// List.Remove drops only the first matching entry.
    /// </summary>
    public void RemoveFromUnavaliableList(ExtraSkillId id)
    {
        unavailableSkills.Remove(id);
    }

    public void SetControllingPlayerIndex(int index, Actor actor)
    {
        controllingPlayerIndex = index;
        controllingActor = actor;
    }

    /// <summary>
    /// Starts a cooldown of the skill's cooldownInSecs. Each call adds a separate entry, so a
    /// second call while one runs leaves two entries counting down together.
    /// </summary>
    public void SetCooldown(ExtraSkillId id)
    {
        ExtraSkillInfo skillInfo = ExtraSkillsDatabase.instance.GetSkillInfo(id);

        ExtraSkillCooldowns cooldown = new ExtraSkillCooldowns();
        cooldown.skillId = id;
        cooldown.cooldownTimer = skillInfo.cooldownInSecs;
        cooldown.cooldown = skillInfo.cooldownInSecs;

        cooldowns.Add(cooldown);
    }

    /// <summary>
    /// Returns true while any cooldown entry exists for id, meaning the skill is still cooling
    /// down; ExecuteSkill refuses the skill in that case.
    /// </summary>
    public bool CheckCooldown(ExtraSkillId id)
    {
        bool available = false;

        for (int i = 0; i < cooldowns.Count; i++)
        {
            if (cooldowns[i].skillId == id)
            {
                available = true;
                break;
            }
        }

        return available;
    }

    private void FindSelectedSection(float angle)
    {
        // Splits the circle into 32 sectors of 11.25 degrees: straight right, 90 degrees, is
        // sector 8, which with four buttons belongs to index 1.
        int num = (int)Mathf.Floor(angle / 11.25f);

        int index = -1;

        for (int i = 0; i < trueAngleSections.Count; i++)
        {
            for (int j = 0; j < trueAngleSections[i].Count; j++)
            {
                if (num == trueAngleSections[i][j])
                {
                    index = i;
                    break;
                }
            }

            // Stops at the first list that owns the sector.
            if (index != -1)
                break;
        }

        // A sector owned by no list leaves the selection as it is.
        if (index != -1 && index < radialList.Count)
        {
            // Only reselects and re-aims when the stick moves onto a different button.
            if (EventSystem.current.currentSelectedGameObject != radialList[index].button.gameObject)
            {
                EventSystem.current.SetSelectedGameObject(radialList[index].button.gameObject);

                AimDirectionIndicator(index, radialList.Count);
            }
        }
    }

    /// <summary>
    /// Turns the indicator one step per index, clockwise on screen: index 1 of 4 gives -90 degrees,
    /// matching that button's place on the circle.
    /// </summary>
    private void AimDirectionIndicator(int selected, int options)
    {
        directionIndicator.gameObject.SetActive(true);

        float angle = (-360 / options) * selected;
        directionIndicator.transform.localEulerAngles = new Vector3(0, 0, angle);
    }

    /// <summary>
    /// Grows a button from the centre: perc 0.5 puts it halfway to finalPos at half scale.
    /// </summary>
    public void ShowRadialMenu(float perc, Vector2 finalPos, GameObject animObj)
    {
        animObj.transform.localPosition = finalPos * perc;
        animObj.transform.localScale = Vector3.one * perc;
    }

    /// <summary>
    /// Moves a button back toward the centre while shrinking it, and clears stillCheckingMenu so
    /// Update stops driving the menu.
    /// </summary>
    private void HideRadialMenu(float perc, Vector2 finalPos, GameObject animObj)
    {
        animObj.transform.localPosition = Vector2.Lerp(finalPos, Vector2.zero, perc);
        animObj.transform.localScale = Vector2.Lerp(Vector2.one, Vector2.zero, perc);

        stillCheckingMenu = false;
    }

    /// <summary>
    /// Opens the menu at the screen point of follow. RefreshOptions clears the panel before calling
    /// this, so shown buttons go back to the pool first.
    /// </summary>
    public void ShowOptions(Vector2 coordsInGrid, Transform follow, Global.Factions faction)
    {
        checkingMenu = true;
        stillCheckingMenu = false;

        objectToFollow = follow;

        ContinueShowOptions(coordsInGrid, Camera.main.WorldToScreenPoint(follow.position));

        currentFaction = faction;

        // Lets OnGUI track the object for timeToFollow seconds of unpaused time.
        timeToFollowCounter = timeToFollow;

        // Keeps a selection from the previous opening from being clicked by Confirm.
        selectedButton = null;

        if (darkOverlay != null)
        {
            darkOverlay.gameObject.SetActive(true);
        }
    }

    private void ContinueShowOptions(Vector2 coordsInGrid, Vector2 anchor)
    {
        // StartCoroutine runs ShowSkillsPanel up to its first yield at once, so the buttons are
        // built before stillCheckingMenu is set.
        StartCoroutine(ShowSkillsPanel(coordsInGrid, anchor));
        stillCheckingMenu = true;
    }

    /// <summary>
    /// Builds in two stages: pooled buttons and positions now, skill binding and the angle table
    /// after the end of the frame. Until then the shown buttons carry no skill and
    /// trueAngleSections holds the previous table.
    /// </summary>
    IEnumerator ShowSkillsPanel(Vector2 coordsInGrid, Vector2 anchor)
    {
        currentSelectedCoord = coordsInGrid;

        // CorrectAnchor keeps the panel off the screen edges for the first placement.
        optionsPanel.position = CorrectAnchor(anchor);
        if (directionIndicator != null)
        {
            directionIndicator.position = optionsPanel.position;
        }

        if (radialImage.Length > 0)
        {
            radialImage[0].transform.position = optionsPanel.position;
        }

        // One button per skill in the database.
        totalSections = ExtraSkillsDatabase.instance.skillsList.Count;

        BuildRadialButtonsMenu(totalSections);

        yield return new WaitForEndOfFrame();

        SetupSkillsOptions(coordsInGrid);

        angleSections = 360f / totalSections;

        AngleDistribution();
    }

    /// <summary>
    /// Binds button i to database skill i. With more skills than shown buttons, the out-of-range
    /// index throws, its stack trace is printed, and the loop carries on.
    /// </summary>
    private void SetupSkillsOptions(Vector2 coordsInGrid)
    {
        int countSkills = ExtraSkillsDatabase.instance.skillsList.Count;
        for (int i = 0; i < countSkills; i++)
        {
            ExtraSkillId skill = ExtraSkillsDatabase.instance.skillsList[i].skillId;

            ExtraSkillRadialButton rb;

            try
            {
                rb = radialList[i];

                rb.SetSkillId(skill);

                // skill and rb are declared inside the loop, so each lambda captures its own pair
                // rather than the last one.
                rb.AddButtonCommand(() => ExecuteSkill(skill, rb));

                rb.EnableButton();
            }
            catch (Exception e)
            {
                print(e.StackTrace);
            }

        }
    }

    /// <summary>
    /// Plays the on-cooldown sound and stops while a cooldown entry exists; otherwise hands the
    /// skill to ActorExtraSkillsManager. The cooldown is started later by the skill component's
    /// OnDisable.
    /// </summary>
    private void ExecuteSkill(ExtraSkillId id, ExtraSkillRadialButton rb)
    {
        if (CheckCooldown(id))
        {
            SoundEffectsHandler.instance.Play2DSfx(sfx_onCooldown);

            return;
        }

        ActorExtraSkillsManager.instance.ActivateSkill(id);
    }

    /// <summary>
    /// Splits the 32 stick sectors among the buttons for counts 1, 2, 3, 4 and 8. Sector 0 starts
    /// at straight up and numbers grow clockwise. For any other count the lists stay empty and the
    /// stick selects nothing.
    /// </summary>
    private void AngleDistribution()
    {
        trueAngleSections.Clear();

        for (int i = 0; i < totalSections; i++)
        {
            trueAngleSections.Add(new List<int>());
        }

        switch (totalSections)
        {
            //Full circle
            case 1:
                // A single button owns every sector.
                for (int i = 0; i < 32; i++)
                {
                    trueAngleSections[0].Add(i);
                }
                break;

            case 2:
                //Top
                for (int i = 24; i < 32; i++)
                {
                    trueAngleSections[0].Add(i);
                }

                for (int i = 0; i < 8; i++)
                {
                    trueAngleSections[0].Add(i);
                }

                //Bottom
                for (int i = 9; i < 24; i++)
                {
                    trueAngleSections[1].Add(i);
                }
                break;

            // Three uneven arcs: 13 sectors for index 0, 11 for index 1 and 8 for index 2.
            case 3:
                //Top
                for (int i = 26; i < 32; i++)
                {
                    trueAngleSections[0].Add(i);
                }

                for (int i = 0; i < 7; i++)
                {
                    trueAngleSections[0].Add(i);
                }

                //Right
                for (int i = 7; i < 18; i++)
                {
                    trueAngleSections[1].Add(i);
                }

                //Left
                for (int i = 18; i < 26; i++)
                {
                    trueAngleSections[2].Add(i);
                }
                break;

            // Four quadrants of 8 sectors each, centred on up, right, down and left; the top one
            // wraps through 28 to 31 and 0 to 3.
            case 4:
                //Top
                for (int i = 28; i < 32; i++)
                {
                    trueAngleSections[0].Add(i);
                }

                for (int i = 0; i < 4; i++)
                {
                    trueAngleSections[0].Add(i);
                }

                //Right
                for (int i = 4; i < 12; i++)
                {
                    trueAngleSections[1].Add(i);
                }

                //Bottom
                for (int i = 12; i < 20; i++)
                {
                    trueAngleSections[2].Add(i);
                }

                //Left
                for (int i = 20; i < 28; i++)
                {
                    trueAngleSections[3].Add(i);
                }
                break;

            case 8:
                // Eight arcs of four sectors, index 0 wrapping through 30, 31, 0 and 1 around
                // straight up.
                trueAngleSections[0].Add(30);
                trueAngleSections[0].Add(31);
                trueAngleSections[0].Add(0); //Top1
                trueAngleSections[0].Add(1);
                trueAngleSections[1].Add(2); //TopRight1
                trueAngleSections[1].Add(3);
                trueAngleSections[1].Add(4); //Right
                trueAngleSections[1].Add(5);
                trueAngleSections[2].Add(6); //BottomRight
                trueAngleSections[2].Add(7);
                trueAngleSections[2].Add(8); //Bottom1
                trueAngleSections[2].Add(9);
                trueAngleSections[3].Add(10); //BottomLeft1
                trueAngleSections[3].Add(11);
                trueAngleSections[3].Add(12); //Left
                trueAngleSections[3].Add(13);
                trueAngleSections[4].Add(14); //TopLeft
                trueAngleSections[4].Add(15);
                trueAngleSections[4].Add(16); //TopLeft
                trueAngleSections[4].Add(17);
                trueAngleSections[5].Add(18); //Top2
                trueAngleSections[5].Add(19);
                trueAngleSections[5].Add(20); //TopRight2
                trueAngleSections[5].Add(21);
                trueAngleSections[6].Add(22); //Right
                trueAngleSections[6].Add(23);
                trueAngleSections[6].Add(24); //BottomRight
                trueAngleSections[6].Add(25);
                trueAngleSections[7].Add(26); //Bottom2
                trueAngleSections[7].Add(27);
                trueAngleSections[7].Add(28); //BottomLeft2
                trueAngleSections[7].Add(29);
                break;
        }
    }

    /// <summary>
    /// Closes the menu. Update stops reading input once checkingMenu is false, but cooldowns keep
    /// ticking.
    /// </summary>
    public void HideOptions()
    {
        checkingMenu = false;

        ClearOptionsPanel();

        directionIndicator.gameObject.SetActive(false);

        selectedButton = null;

        if (darkOverlay != null)
        {
            darkOverlay.gameObject.SetActive(false);
            // Resetting to clear makes the next opening fade in from transparent.
            darkOverlay.color = Color.clear;
        }
    }

    /// <summary>
    /// Rebuilds the menu at the last coordinate, object and faction.
    /// </summary>
    public void RefreshOptions()
    {
        ClearOptionsPanel();
        directionIndicator.gameObject.SetActive(false);
        ShowOptions(currentSelectedCoord, objectToFollow, currentFaction);
    }

    /// <summary>
    /// Clamps the screen anchor. A y below a quarter of the height is raised to a third, and one
    /// above two thirds is capped there; x is kept between a fifth and four fifths of the width. On
    /// 1920x1080, y 200 becomes 360, y 900 becomes 720, and x 100 becomes 384.
    /// </summary>
    private Vector2 CorrectAnchor(Vector2 anchorCheck)
    {
        Vector2 anchor = new Vector2(anchorCheck.x, anchorCheck.y);

        if (anchorCheck.y < Screen.height / 4)
        {
            anchor.y = Screen.height / 3;
        }
        else if (anchorCheck.y > (Screen.height / 3) * 2)
        {
            anchor.y = (Screen.height / 3) * 2;
        }

        if (anchorCheck.x < Screen.width / 5)
        {
            anchor.x = Screen.width / 5;
        }
        else if (anchorCheck.x > (Screen.width / 5) * 4)
        {
            anchor.x = (Screen.width / 5) * 4;
        }

        return anchor;
    }

    private void ClearOptionsPanel()
    {
        // Walks backwards returning each button and its animation record to the pools. radialAnims
        // is read with the same i after radialList.RemoveAt, which needs both lists to stay the
        // same length.
        for (int i = radialList.Count - 1; i >= 0; i--)
        {
            radialList[i].ClearButtonCommands();
            radialList[i].ResetButton();
            radialList[i].gameObject.SetActive(false);

            availableRadial.Add(radialList[i]);
            radialList.RemoveAt(i);

            // Reset so the record's next use starts its animation fresh.
            radialAnims[i].fullUp = false;
            radialAnims[i].timeCounter = 0;

            availableRadialAnim.Add(radialAnims[i]);
            radialAnims.RemoveAt(i);
        }

        centerOfRadial.SetActive(false);

        infoPanel.HideInfoPanel();
        infoPanel.CancelInfoPanel();

        for (int i = 0; i < radialImage.Length; i++)
        {
            radialImage[i].gameObject.SetActive(false);
        }

        showInfoPanel = false;
    }

    private void BuildRadialButtonsMenu(int numOptions)
    {
        centerOfRadial.transform.SetParent(optionsPanel, false);
        centerOfRadial.transform.localPosition = Vector3.zero;
        // Selecting the centre object means no skill button is selected until the stick picks one.
        EventSystem.current.SetSelectedGameObject(centerOfRadial);

        centerOfRadial.SetActive(true);

        for (int i = 0; i < numOptions; i++)
        {
            // Takes from the front of the pool, which PreloadButtons filled with maxNumOptions
            // buttons.
            ExtraSkillRadialButton button = availableRadial[0];
            radialList.Add(button);
            availableRadial.RemoveAt(0);

            button.ResetButton();

            button.gameObject.SetActive(true);
            button.transform.SetParent(optionsPanel, false);
            button.transform.localScale = Vector3.zero;
            // Clears old click listeners so a reused button does not keep the previous opening's
            // handlers.
            button.button.onClick.RemoveAllListeners();

            float angle = Mathf.PI * 2f / numOptions * i;

            //Following is a tiny trigonometry:
            //Getting coordinates in space of a circumference with a given distance from the center
            float tempX = Mathf.Sin(angle);
            float tempY = Mathf.Cos(angle);

            button.transform.localPosition = new Vector3(tempX, tempY, 0) * distanceFromCenter;


            RadialAnimations anims = availableRadialAnim[0];
            anims.position = button.transform.localPosition;
            // Later buttons start further below zero, so they pop out one after another around the
            // circle.
            anims.timeCounter = i * -(animationTime / numOptions);
            radialAnims.Add(anims);
            availableRadialAnim.RemoveAt(0);
        }

        // Restarts the opening animation and the fill timer that Update reads.
        animUp = true;
        radialAnimTimeCounter = 0;
        
        for (int i = 0; i < radialImage.Length; i++)
        {
            radialImage[i].gameObject.SetActive(true);
            radialImage[i].fillAmount = 0;
        }
    }

    /// <summary>
    /// Records the button Confirm will click. For a button with a real skill it fills the info
    /// panel with that skill's name and scrap and stamina costs and shows it; a None skill hides
    /// the panel.
    /// </summary>
    public void StartSelectedButton(ExtraSkillRadialButton esrb, Button button)
    {
        if (esrb.skillId != ExtraSkillId.None)
        {
            currentSkillRadialButton = esrb;

            infoPanel.HideInfoPanel();

            infoPanel.PositionInfoPanel(optionsPanel.position);

            ExtraSkillInfo esi = ExtraSkillsDatabase.instance.GetSkillInfo(esrb.skillId);
            infoPanel.SetGeneralInfo(esi.name, esi.scrapCost, esi.scrapCostPerSec, esi.staminaCost, esi.staminaCostPerSec);

            showInfoPanel = true;
        }
        else
        {
            infoPanel.HideInfoPanel();
            showInfoPanel = false;
            currentSkillRadialButton = null;
        }

        if (showInfoPanel)
        {
            infoPanel.ShowInfoPanel();
        }

        currentSkillRadialButton = esrb;
        selectedButton = button;
    }
}

/// <summary>
/// One running cooldown: cooldownTimer counts down to zero from cooldown, and their ratio is the
/// fill shown on the skill's button.
/// </summary>
[Serializable]
public class ExtraSkillCooldowns
{
    public ExtraSkillId skillId;
    public float cooldownTimer;
    public float cooldown;
}
