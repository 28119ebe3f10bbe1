/*
 * Drives a stick-operated radial build menu for a tower-defense construction grid. ShowOptions
 * opens it on a grid cell. An empty cell gets the initial options ring, and a built cell gets one
 * button per upgrade. The buttons come from a pool that PreloadButtons fills and ClearOptionsPanel
 * refills. Update then animates the ring open, maps stick direction to a button through the
 * 11.25-degree slice table built by AngleDistribution, keeps the info panel's buildable state
 * current every few frames, and removes the tower when Cancel is held long enough. Building or
 * upgrading calls the construction grid and then RefreshOptions, which clears the ring and reopens
 * it on the same cell, target and faction.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using FMODUnity;

/// <summary>
/// Scene-wide menu controller. Other code reaches it through the static instance set in Awake, so
/// only one should exist per scene.
/// </summary>
public class TowerDefUI_revPast : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so callers must not use it before the object has awoken.
    /// </summary>
    public static TowerDefUI_revPast instance;

    public ConstructionGridUI constructionGrid;

    public Image darkOverlay;
    public Color overlayColor;

    [Header("Radial menu")]
    public RectTransform optionsPanel;
    /// <summary>
    /// Prefab that is cloned maxNumOptions times in PreloadButtons. Menus never instantiate buttons
    /// after that.
    /// </summary>
    public TowerDefRadialButton radialButton;

    /// <summary>
    /// Radius, in the panel's local units, of the circle the buttons end on.
    /// </summary>
    public float distanceFromCenter;
    /// <summary>
    /// Seconds each button takes to grow to full size. The same value also sets the ring fill
    /// speed, the overlay fade and the stagger between buttons.
    /// </summary>
    public float animationTime;
    /// <summary>
    /// Ring images whose fillAmount grows from 0 while the menu opens.
    /// </summary>
    public Image[] radialImage;

    float radialAnimTimeCounter;
    public EaseTransition animationEase;

    public GameObject cannotBuildImg;

    [Header("Info menu")]
    public TowerDefInfoPanel infoPanel;
    public float showInfoPanelTime;
    bool showInfoPanel;

    [Header("Containers")]
    public GameObject centralObject;

    public RectTransform directionIndicator;

    /// <summary>
    /// Buttons currently shown, in ring order. Index i here always pairs with radialAnims[i],
    /// because BuildRadialButtonsMenu and ClearOptionsPanel add and remove both lists together.
    /// </summary>
    public List<TowerDefRadialButton> radialList;
    /// <summary>
    /// Pool of hidden buttons. BuildRadialButtonsMenu takes from the front, and ClearOptionsPanel
    /// appends returned ones at the back.
    /// </summary>
    List<TowerDefRadialButton> availableRadial;
    List<Vector2> radialAngles;

    /// <summary>
    /// Per-button open animation. position is the button's final local position. timeCounter starts
    /// at zero or below, so a negative value is a delay before the button starts growing. fullUp
    /// marks that the button has reached full size.
    /// </summary>
    public class RadialAnimations
    {
        public Vector2 position;
        public float timeCounter;
        public bool fullUp;
    }

    List<RadialAnimations> radialAnims;
    List<RadialAnimations> availableRadialAnim;

    /// <summary>
    /// The three counts sum to 8, which fills every pooled button and selects the eight-section
    /// case in AngleDistribution.
    /// </summary>
    int attackOptions = 3, trueAttackOptions = 3;
    int defenseOptions = 3, trueDefenseOptions = 3;
    int utilityOptions = 2, trueUtilityOptions = 2;
    /// <summary>
    /// Seconds Cancel must be held before the selected tower is removed.
    /// </summary>
    float destructionHoldNecesary = 1;

    /// <summary>
    /// The buttons' checks and the buildable re-evaluation in Update run once every this many
    /// frames.
    /// </summary>
    int framesUpdate = 3;
    /// <summary>
    /// Seconds after ShowOptions during which OnGUI keeps the panel pinned to the followed
    /// transform.
    /// </summary>
    float timeToFollow = .2F;

    /// <summary>
    /// Pool size. No single menu may ask BuildRadialButtonsMenu for more buttons than this, or
    /// availableRadial[0] runs out.
    /// </summary>
    int maxNumOptions = 8;

    [Header("SFX")]
    [EventRef]
    public string sfx_turretDestroy;

    Vector2 currentSelectedCoord;
    TowerDefGridButton currentSelectedGridButton;

    bool animUp, animDown;
    bool fullUp, fullDown;

    /// <summary>
    /// Submenu depth. It is 0 on the first ring and 1 after a category button opened a submenu.
    /// ReturnToPreviousMenu acts only at 1.
    /// </summary>
    int menuDeep = 0;

    /// <summary>
    /// checkingMenu is true between ShowOptions and HideOptions. stillCheckingMenu is true only
    /// once ContinueShowOptions accepted the cell. Update's menu logic runs only while both are
    /// true.
    /// </summary>
    bool checkingMenu;
    bool stillCheckingMenu;

    float angleSections;
    int totalSections;
    /// <summary>
    /// One list per section holding the 11.25-degree slice indices (0 to 31, clockwise from
    /// straight up) that select that section.
    /// </summary>
    List<List<int>> trueAngleSections;

    float destructionHold = 0;

    Transform objectToFollow;

    Global.Factions currentFaction;

    /// <summary>
    /// tower_new marks an empty cell, and tower_canDestroy marks a built one. tower_upgradable is
    /// set when the built tower has upgrades. tower_buildable holds the last affordability result,
    /// so Update only redraws the info panel when it flips.
    /// </summary>
    bool tower_new, tower_upgradable, tower_buildable, tower_canDestroy;

    TowerDefRadialButton currentTowerDefRadialButton;

    int framesCounter = 0;

    float timeToFollowCounter;

    GameObject centerOfRadial;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        radialList = new List<TowerDefRadialButton>();
        radialAnims = new List<RadialAnimations>();
        availableRadial = new List<TowerDefRadialButton>();
        availableRadialAnim = new List<RadialAnimations>();
        trueAngleSections = new List<List<int>>();
        // The pools and lists must exist before any ShowOptions call, so callers should not open
        // the menu before Start has run.
        PreloadButtons();
    }

    void PreloadButtons()
    {
        // A single central object is reused for every menu. BuildRadialButtonsMenu selects it in
        // the EventSystem so no ring button is selected until the stick points somewhere.
        centerOfRadial = Instantiate(centralObject) as GameObject;
        centerOfRadial.transform.SetParent(optionsPanel, false);
        centerOfRadial.SetActive(false);

        for (int i = 0; i < maxNumOptions; i++)
        {
            TowerDefRadialButton twr = (Instantiate(radialButton) as TowerDefRadialButton);
            twr.transform.SetParent(optionsPanel, false);
            // Angle measured clockwise from straight up, because x uses Sin and y uses Cos. With 8
            // options, button 2 lands at 90 degrees, directly right of centre.
            float c = 2 * Mathf.PI / maxNumOptions * i;
            var x = Mathf.Sin(c);
            var y = Mathf.Cos(c);
            twr.transform.localPosition = new Vector3(x, y, 0) * distanceFromCenter;

            twr.gameObject.SetActive(false);

            availableRadial.Add(twr);

            RadialAnimations ra = new RadialAnimations();
            ra.position = twr.transform.localPosition;
            // Staggers the start times. For example, with animationTime 0.4 and 8 buttons, button
            // 3 starts at -0.15 and waits 0.15 s before growing.
            ra.timeCounter = i * -(animationTime / maxNumOptions);
            availableRadialAnim.Add(ra);

            // Buttons rest at zero scale at the centre, which is the state ShowRadialMenu grows
            // them from with perc 0.
            twr.transform.localScale = Vector2.zero;
            twr.transform.localPosition = Vector2.zero;
        }
    }

    void Update()
    {
        // While paused the whole menu freezes, including stick selection and the destruction hold.
        if (GeneralGameController.instance.IsPaused())
        {
            return;
        }

        // Unscaled time keeps the menu's animation, follow window and hold timer independent of
        // Time.timeScale.
        timeToFollowCounter -= Time.unscaledDeltaTime;

        if (checkingMenu && stillCheckingMenu)
        {
            if (animUp)
            {
                bool totalUp = true;

                radialAnimTimeCounter += Time.unscaledDeltaTime;
                // This ratio passes 1 after animationTime. fillAmount and Color.Lerp both clamp
                // it, so the ring and overlay simply stay full.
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

                        // A button stays hidden until its negative start delay has counted up to
                        // zero.
                        if (radialAnims[i].timeCounter >= 0)
                        {
                            if (!radialAnims[i].fullUp)
                            {
                                perc = radialAnims[i].timeCounter / animationTime;

                                perc = Easing.Ease(perc, animationEase);

                                // Snapping to exactly 1 keeps the last frame from overshooting by
                                // the leftover frame time and marks this button done.
                                if (radialAnims[i].timeCounter >= animationTime)
                                {
                                    perc = 1;
                                    radialAnims[i].fullUp = true;
                                    radialAnims[i].timeCounter = animationTime;
                                }

                                // The easing is only sampled while the button is growing. Once
                                // fullUp is set, ShowRadialMenu is not called again for it.
                                ShowRadialMenu(perc, radialAnims[i].position, radialList[i].gameObject);
                            }
                        }

                        if (!radialAnims[i].fullUp)
                        {
                            totalUp = false;
                        }
                    }
                }
                else if (radialAnimTimeCounter < animationTime)
                {
                    totalUp = false;
                }

                if (totalUp)
                {
                    animUp = false;
                }

                if (darkOverlay != null)
                {
                    darkOverlay.color = Color.Lerp(Color.clear, overlayColor, radialAnimTimeCounter / animationTime);
                }
            }

            if (tower_canDestroy)
            {
                infoPanel.SetAsDestroyable();
                // While the menu is open on a built tower, the recoverable scrap is refreshed
                // every frame. A rate of -1 instead makes the menu rebuild itself from the grid's
                // current state.
                if (ConstructionGrid.instance.GetReturnResourcesRate(currentSelectedCoord) != -1)
                {
                    infoPanel.SetRecoverableScrap(ConstructionGrid.instance.GetReturnResourcesRate(currentSelectedCoord));
                }
                else
                {
                    RefreshOptions();
                }
            }

            framesCounter++;

            if (framesCounter >= framesUpdate)
            {
                framesCounter = 0;

                for (int i = 0; i < radialList.Count; i++)
                {
                    // The argument-free Checks runs on every shown button at the reduced rate set
                    // by framesUpdate.
                    radialList[i].Checks();
                }

                if (showInfoPanel)
                {
                    if (currentTowerDefRadialButton != null)
                    {
                        TowerData td = TowerDefTowerDatabase.instance.GetTowerData(currentTowerDefRadialButton.towerId);

                        if (GameController.instance != null)
                        {
                            // The buildable rule here matches StartSelectedButton: the scrap price
                            // must not exceed the player's scrap, and either the tower uses no
                            // energy or the grid check passes at the selected cell.
                            // StartSelectedButton is called again only when that result differs
                            // from tower_buildable, so the info panel is redrawn on changes rather
                            // than every check.
                            if (TowerDefTowerDatabase.instance.GetTowerScrapPrice(currentTowerDefRadialButton.towerId) <= GameController.instance.GetScrap())
                            {
                                if (td.towerObject.energyUse <= 0 || (td.towerObject.energyUse > 0 && ConstructionGrid.instance.CheckEnergyGrid(currentSelectedCoord)))
                                {
                                    if (!tower_buildable)
                                    {
                                        StartSelectedButton(currentTowerDefRadialButton);
                                        tower_buildable = true;
                                    }
                                }
                                else
                                {
                                    if (tower_buildable)
                                    {
                                        StartSelectedButton(currentTowerDefRadialButton);
                                        tower_buildable = false;
                                    }
                                }
                            }
                            else
                            {
                                if (tower_buildable)
                                {
                                    StartSelectedButton(currentTowerDefRadialButton);
                                    tower_buildable = false;
                                }
                            }
                        }
                        else
                        {
                            // Without a GameController the panel is rebuilt on every check cycle,
                            // because affordability cannot be tested.
                            StartSelectedButton(currentTowerDefRadialButton);
                        }
                    }

                }
            }

            if (showInfoPanel)
            {
                // Keeps the info panel beside the ring, which may still be moving during the
                // follow window.
                infoPanel.PositionInfoPanel(optionsPanel.position);
            }

            float horizontalInput = InputBuffer.instance.rewiredInput.GetAxisRaw("Horizontal");
            float verticalInput = InputBuffer.instance.rewiredInput.GetAxisRaw("Vertical");
            // The arguments are passed as (horizontal, vertical), so 0 degrees is straight up and
            // pushing right gives +90, the same clockwise-from-up convention used to place the
            // buttons.
            float angle = Mathf.Atan2(horizontalInput, verticalInput) * Mathf.Rad2Deg;

            // Acts as a dead zone: only a stick pushed past 0.8 of full deflection changes the
            // selection, and releasing it keeps the last choice.
            if (Vector2.Distance(Vector2.zero, new Vector2(verticalInput, horizontalInput)) > .8f && radialList.Count > 0)
            {
                FindSelectedSection(angle);
            }

            if (InputBuffer.instance.rewiredInput.GetButton("Cancel") && tower_canDestroy)
            {
                destructionHold += Time.unscaledDeltaTime;

                // Drives the panel's progress display. For example, 0.5 s held out of the 1 s
                // requirement sends 0.5.
                infoPanel.SetDestroyPercent(destructionHold / destructionHoldNecesary);

                if (destructionHold >= destructionHoldNecesary)
                {
                    ConstructionGrid.instance.RemoveFromConstructionGrid(currentSelectedCoord, true);
                    SoundEffectsHandler.instance.PlaySfx(sfx_turretDestroy);
                    // The timer is reset before RefreshOptions so a still-held Cancel starts
                    // counting from zero on the rebuilt menu.
                    destructionHold = 0;
                    RefreshOptions();
                }
            }

            if (InputBuffer.instance.rewiredInput.GetButtonUp("Cancel"))
            {
                // Releasing Cancel early loses all progress rather than pausing it.
                destructionHold = 0;
                infoPanel.SetDestroyPercent(0);
            }
        }
    }

    void OnGUI()
    {
        // The panel follows its target on screen only while this counter is positive. It is set to
        // timeToFollow in ShowOptions and counted down in Update.
        if (timeToFollowCounter > 0)
        {
            // OnGUI can run several times per frame. Each call re-reads the followed transform, so
            // the panel tracks a moving target during the window.
            optionsPanel.position = Camera.main.WorldToScreenPoint(objectToFollow.transform.position);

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

    void FindSelectedSection(float angle)
    {
        if (angle < 0)
        {
            // Maps Atan2's range of -180 to 180 onto 0 to 360. For example, -90 (stick left)
            // becomes 270.
            angle = 360 + angle;
        }

        // Splits the circle into 32 slices of 11.25 degrees. For example, a stick pointing right
        // gives 90 degrees and index 8. In the three-section table that index belongs to section
        // 1.
        int index = (int)Mathf.Floor(angle / 11.25f);

        int sectionSelected = -1;

        for (int i = 0; i < trueAngleSections.Count; i++)
        {
            for (int j = 0; j < trueAngleSections[i].Count; j++)
            {
                // Stops at the first section that contains the slice. For counts without a table
                // case every list is empty, and nothing is selected.
                if (index == trueAngleSections[i][j])
                {
                    sectionSelected = i;
                    break;
                }
            }
            if (sectionSelected != -1)
            {
                break;
            }
        }

        // The bound check keeps a table built for more sections than buttons from indexing past
        // radialList.
        if (sectionSelected != -1 && sectionSelected < radialList.Count)
        {
            EventSystem.current.SetSelectedGameObject(radialList[sectionSelected].button.gameObject);
            AimDirectionIndicator(sectionSelected, radialList.Count);
        }
    }

    void AimDirectionIndicator(int selected, int options)
    {
        directionIndicator.gameObject.SetActive(true);
        // Rotates the indicator clockwise by one section per step, because a negative z angle
        // turns clockwise. For example, with 3 options and section 1 selected, f is -120.
        float f = (-360 / options) * selected;

        directionIndicator.localEulerAngles = new Vector3(0, 0, f);
    }

    public void ShowRadialMenu(float perc, Vector2 finalPos, GameObject animObj)
    {
        // perc scales both distance and size, so at 0.5 the button sits halfway out at half size.
        animObj.transform.localPosition = finalPos * perc;
        animObj.transform.localScale = Vector3.one * perc;
    }

    void HideRadialMenu(float perc, Vector2 finalPos, GameObject animObj)
    {
        // Reverse of ShowRadialMenu. It also clears stillCheckingMenu, which stops Update's menu
        // handling until ContinueShowOptions accepts a cell again.
        animObj.transform.localPosition = Vector2.Lerp(finalPos, Vector2.zero, perc);
        animObj.transform.localScale = Vector2.Lerp(Vector2.one, Vector2.zero, perc);
        stillCheckingMenu = false;
    }

    public void ShowOptions(Vector2 coordsInGrid, Transform follow, Global.Factions faction)
    {
        checkingMenu = true;
        // Stays false when ContinueShowOptions rejects the cell. In that case Update ignores the
        // menu even though checkingMenu is set.
        stillCheckingMenu = false;

        objectToFollow = follow;

        // The coroutines started here run synchronously until their first yield, so the panel is
        // already positioned when this call returns.
        ContinueShowOptions(coordsInGrid, Camera.main.WorldToScreenPoint(follow.position));
        currentFaction = faction;

        timeToFollowCounter = timeToFollow;

        if (darkOverlay != null)
        {
            darkOverlay.gameObject.SetActive(true);
        }
    }

    void ContinueShowOptions(Vector2 coordsInGrid, Vector2 anchor)
    {
        // Only available or already built cells open a menu. Any other cell leaves the panel
        // unchanged.
        if (ConstructionGrid.instance.CheckConstructionGridAvailability(coordsInGrid) || ConstructionGrid.instance.CheckConstructionGridConstructed(coordsInGrid))
        {
            TowerDefTowerDatabase.Towers currentTowerId = ConstructionGrid.instance.GetTowerInGrid(coordsInGrid);
            menuDeep = 0;
            tower_upgradable = false;

            if (currentTowerId != TowerDefTowerDatabase.Towers.empty)
            {
                // A built tower opens its upgrade ring and may be destroyed. An empty cell opens
                // the initial ring and may not.
                StartCoroutine(ShowUpgradesPanel(coordsInGrid, anchor, currentTowerId));
                tower_new = false;
                tower_canDestroy = true;
            }
            else
            {
                StartCoroutine(ShowInitialOptionsPanel(coordsInGrid, anchor));
                tower_new = true;
                tower_canDestroy = false;
            }

            stillCheckingMenu = true;
        }
    }

    IEnumerator ShowInitialOptionsPanel(Vector2 coordsInGrid, Vector2 anchor)
    {
        currentSelectedCoord = coordsInGrid;

        // The anchor is clamped so the ring stays away from the screen edges. The direct
        // positioning in OnGUI is not clamped.
        optionsPanel.position = CorrectAnchor(anchor);

        if (directionIndicator != null)
        {
            directionIndicator.position = optionsPanel.position;
        }

        if (radialImage.Length != 0)
        {
            // Only the first ring image is re-centred here, while OnGUI moves every ring image
            // during the follow window.
            radialImage[0].transform.position = optionsPanel.position;
        }

        // 3 + 3 + 2 gives 8 sections of 45 degrees, matching AngleDistribution's eight-section
        // case.
        totalSections = attackOptions + defenseOptions + utilityOptions;
        BuildRadialButtonsMenu(totalSections);

        // Defers the setup calls and the section table until the end of this frame, after the
        // newly activated buttons have rendered once.
        yield return new WaitForEndOfFrame();

        SetupAttackOptions(coordsInGrid);
        SetupDefenseOptions(coordsInGrid, attackOptions);
        SetupUtilityOptions(coordsInGrid, attackOptions + defenseOptions);

        angleSections = 360f / (totalSections);
        AngleDistribution();

        // An empty restriction set shows the cannot-build marker over the ring.
        if(TowerDefRestrictions.instance != null)
        {
            if(TowerDefRestrictions.instance.empty)
            {
                ShowCannotBuild();
            }
        }
    }

    void AngleDistribution()
    {
        // The table is rebuilt from scratch for the current totalSections. Only 1, 2, 3, 4 and 8
        // have cases, and any other count leaves every section empty.
        trueAngleSections.Clear();
        for (int i = 0; i < totalSections; i++)
        {
            trueAngleSections.Add(new List<int>());
        }

        switch (totalSections)
        {
            case 1:
                // One section takes all 32 slices, so any stick direction selects it.
                for (int i = 32 - 1; i >= 0; i--)
                {
                    trueAngleSections[0].Add(i);
                }
                break;
            case 2:
                // The upper half, slices 24 to 31 and 0 to 7, maps to button 0 at the top. Slices
                // 9 to 23 map to button 1 at the bottom.
                for (int i = 32 - 1; i >= 24; i--)
                {
                    trueAngleSections[0].Add(i);
                }
                for (int i = 0; i <= 8 - 1; i++)
                {
                    trueAngleSections[0].Add(i);
                }
                for (int i = 9; i <= 23; i++)
                {
                    trueAngleSections[1].Add(i);
                }
                break;

            case 3:

                // Section 0 spans slices 26 to 6 across straight up, section 1 spans slices 7 to
                // 17, and section 2 spans slices 18 to 25.
                for (int i = 32 - 1; i >= 26; i--)
                {
                    trueAngleSections[0].Add(i);
                }
                for (int i = 0; i <= 6; i++)
                {
                    trueAngleSections[0].Add(i);
                }
                for (int i = 7; i <= 18 - 1; i++)
                {
                    trueAngleSections[1].Add(i);
                }
                for (int i = 18; i <= 25; i++)
                {
                    trueAngleSections[2].Add(i);
                }

                break;

            case 4:

                // Each section spans 8 slices (90 degrees) centred on its button. For example,
                // section 1 spans slices 4 to 11, which is 45 to 135 degrees, around the button at
                // 90.
                for (int i = 32 - 1; i >= 28; i--)
                {
                    trueAngleSections[0].Add(i);
                }
                for (int i = 0; i <= 3; i++)
                {
                    trueAngleSections[0].Add(i);
                }
                for (int i = 4; i <= 11; i++)
                {
                    trueAngleSections[1].Add(i);
                }
                for (int i = 12; i <= 19; i++)
                {
                    trueAngleSections[2].Add(i);
                }
                for (int i = 20; i <= 27; i++)
                {
                    trueAngleSections[3].Add(i);
                }

                break;

            case 8:
                // Each section spans 4 slices (45 degrees) centred on its button. Section 0 wraps
                // through 0 with slices 30, 31, 0 and 1, which is -22.5 to 22.5 degrees.
                trueAngleSections[0].Add(32 - 2);
                trueAngleSections[0].Add(32 - 1);
                trueAngleSections[0].Add(0);
                trueAngleSections[0].Add(1);

                trueAngleSections[1].Add(2);
                trueAngleSections[1].Add(3);
                trueAngleSections[1].Add(4);
                trueAngleSections[1].Add(5);

                trueAngleSections[2].Add(6);
                trueAngleSections[2].Add(7);
                trueAngleSections[2].Add(8);
                trueAngleSections[2].Add(9);

                trueAngleSections[3].Add(10);
                trueAngleSections[3].Add(11);
                trueAngleSections[3].Add(12);
                trueAngleSections[3].Add(13);

                trueAngleSections[4].Add(14);
                trueAngleSections[4].Add(15);
                trueAngleSections[4].Add(16);
                trueAngleSections[4].Add(17);

                trueAngleSections[5].Add(18);
                trueAngleSections[5].Add(19);
                trueAngleSections[5].Add(20);
                trueAngleSections[5].Add(21);

                trueAngleSections[6].Add(22);
                trueAngleSections[6].Add(23);
                trueAngleSections[6].Add(24);
                trueAngleSections[6].Add(25);

                trueAngleSections[7].Add(26);
                trueAngleSections[7].Add(27);
                trueAngleSections[7].Add(28);
                trueAngleSections[7].Add(29);

                break;
        }
    }

    public void HideOptions()
    {
        checkingMenu = false;

        // Returns every button to the pool before the overlay and indicator are hidden.
        ClearOptionsPanel();

        directionIndicator.gameObject.SetActive(false);

        if (darkOverlay != null)
        {
            darkOverlay.gameObject.SetActive(false);
            darkOverlay.color = Color.clear;
        }

        cannotBuildImg.SetActive(false);
    }

    public void ShowCannotBuild()
    {
        cannotBuildImg.SetActive(true);
        // Moves the marker last among its siblings so it draws above the buttons.
        cannotBuildImg.transform.SetAsLastSibling();
    }

    public void RefreshOptions()
    {
        // Reopens on the same cell, follow target and faction, so the rebuilt menu reflects any
        // change made to that cell.
        ClearOptionsPanel();
        directionIndicator.gameObject.SetActive(false);
        ShowOptions(currentSelectedCoord, objectToFollow, currentFaction);
    }

    public void ReturnToPreviousMenu()
    {
        // Only a category submenu can go back. The upgrade ring and the initial ring stay at depth
        // 0.
        if (menuDeep == 1)
        {
            menuDeep--;

            ClearOptionsPanel();

            // The panel's current position is used as the anchor. It was already clamped, so
            // CorrectAnchor leaves it in place.
            StartCoroutine(ShowInitialOptionsPanel(currentSelectedCoord, optionsPanel.transform.position));
        }
    }

    public IEnumerator ShowUpgradesPanel(Vector2 coordsInGrid, Vector2 anchor, TowerDefTowerDatabase.Towers towerId)
    {
        currentSelectedCoord = coordsInGrid;

        List<TowerDefTowerDatabase.Towers> upgrades = TowerDefTowerDatabase.instance.GetTowerUpgrades(towerId);
        int index = upgrades.Count;

        // The count sets tower_upgradable, which StartSelectedButton uses to label the panel as an
        // upgrade.
        if (index > 0)
        {
            tower_upgradable = true;
        }
        else
        {
            tower_upgradable = false;
        }

        infoPanel.SetAsDestroyable();
        infoPanel.SetRecoverableScrap(ConstructionGrid.instance.GetReturnResourcesRate(currentSelectedCoord));
        // Marks the info panel as shown so Update keeps positioning it and re-checks
        // affordability.
        showInfoPanel = true;

        BuildRadialButtonsMenu(index);

        yield return new WaitForEndOfFrame();

        SetupUpgradeOptions(towerId, coordsInGrid, upgrades);

        angleSections = 360f / (index);
        totalSections = index;
        AngleDistribution();

        // A single upgrade is selected at once, because angle 0 falls in section 0's slice list.
        if (totalSections == 1)
        {
            FindSelectedSection(0);
        }
    }

    Vector2 CorrectAnchor(Vector2 anchorCheck)
    {
        float desiredX = anchorCheck.x;
        float desiredY = anchorCheck.y;

        // Screen sizes are ints, so these thresholds use integer division. For example, on
        // 1920x1080, y below 270 moves to 360, y above 720 becomes 720, and x is kept between 384
        // and 1536.
        if (anchorCheck.y < Screen.height / 4)
        {
            desiredY = Screen.height / 3;
        }
        else if (anchorCheck.y > Screen.height / 3 * 2)
        {
            desiredY = Screen.height / 3 * 2;
        }

        if (anchorCheck.x < Screen.width / 5)
        {
            desiredX = Screen.width / 5;
        }
        else if (anchorCheck.x > Screen.width / 5 * 4)
        {
            desiredX = Screen.width / 5 * 4;
        }

        return new Vector2(desiredX, desiredY);
    }

    void ClearOptionsPanel()
    {
        // Iterates backwards so RemoveAt never shifts an entry that has not been visited yet.
        // radialAnims is trimmed in the same step, which keeps it parallel to radialList.
        for (int i = radialList.Count - 1; i >= 0; i--)
        {
            radialList[i].ClearButtonCommands();
            radialList[i].ResetButton();
            radialList[i].gameObject.SetActive(false);
            availableRadial.Add(radialList[i]);
            radialList.RemoveAt(i);
            // Resets the animation so the next menu that reuses it starts from a clean state
            // before BuildRadialButtonsMenu assigns a new stagger.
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

        // Clearing the flag stops Update from re-checking affordability for a button that is no
        // longer shown.
        showInfoPanel = false;
    }

    void BuildRadialButtonsMenu(int numOptions)
    {
        // The central object is selected before the buttons appear, so no ring button is focused
        // until the stick chooses one.
        centerOfRadial.transform.SetParent(optionsPanel, false);
        centerOfRadial.transform.localPosition = Vector3.zero;

        EventSystem.current.SetSelectedGameObject(centerOfRadial);
        centerOfRadial.SetActive(true);

        for (int i = 0; i < numOptions; i++)
        {
            // Takes from the front of the pool. numOptions must not exceed the buttons currently
            // pooled.
            TowerDefRadialButton tdrb = (availableRadial[0] as TowerDefRadialButton);
            radialList.Add(tdrb);
            availableRadial.RemoveAt(0);
            tdrb.ResetButton();
            
            tdrb.gameObject.SetActive(true);
            tdrb.transform.SetParent(optionsPanel, false);
            tdrb.transform.localScale = Vector3.zero;

            // Drops the click listeners left by the previous use of this pooled button.
            tdrb.button.onClick.RemoveAllListeners();
            
            // Same clockwise-from-up layout as PreloadButtons, but spaced for numOptions. For
            // example, with 3 options the buttons sit at 0, 120 and 240 degrees.
            float c = 2 * Mathf.PI / numOptions * i;
            var x = Mathf.Sin(c);
            var y = Mathf.Cos(c);
            tdrb.transform.localPosition = new Vector3(x, y, 0) * distanceFromCenter;
            
            RadialAnimations ra = availableRadialAnim[0];
            ra.position = tdrb.transform.localPosition;
            ra.timeCounter = i * -(animationTime / numOptions);
            radialAnims.Add(ra);
            availableRadialAnim.RemoveAt(0);
        }

        // Restarts the opening animation that Update plays while animUp is set.
        animUp = true;
        radialAnimTimeCounter = 0;

        for (int i = 0; i < radialImage.Length; i++)
        {
            radialImage[i].gameObject.SetActive(true);
            radialImage[i].fillAmount = 0;
        }
    }

    void SetupFirstOptions()
    {
        for (int i = 0; i < radialList.Count; i++)
        {
            // Binds the first three buttons to the category submenus. Any further buttons are
            // labelled and bound by nothing here.
            switch (i)
            {
                case 0:
                    radialList[i].button.onClick.AddListener(ShowAttackOptions);
                    radialList[i].txt_description.text = "Attack";
                    break;
                case 1:
                    radialList[i].button.onClick.AddListener(ShowDefenseOptions);
                    radialList[i].txt_description.text = "Defense";
                    break;
                case 2:
                    radialList[i].button.onClick.AddListener(ShowUtilityOptions);
                    radialList[i].txt_description.text = "Utility";
                    break;
            }
        }
    }

    void SendConstruction(TowerDefTowerDatabase.Towers towerId)
    {
        // Builds on the currently selected cell for the faction passed to the last ShowOptions
        // call.
        ConstructionGrid.instance.ConstructTower(currentSelectedCoord, towerId, currentFaction);

        RefreshOptions();
    }

    void SendUpgrade(TowerDefTowerDatabase.Towers towerId)
    {
        ConstructionGrid.instance.UpgradeTower(currentSelectedCoord, towerId, currentFaction);
        RefreshOptions();
    }

    void ShowAttackOptions()
    {
        ClearOptionsPanel();
        CheckAttackOptions();

        BuildRadialButtonsMenu(trueAttackOptions);
        // Depth 1 lets ReturnToPreviousMenu rebuild the initial ring.
        menuDeep++;
    }

    void CheckAttackOptions()
    {
        // The submenu builds trueAttackOptions buttons, which is refreshed here from the
        // configured count.
        trueAttackOptions = attackOptions;
    }

    void SetupAttackOptions(Vector2 coordsInGrid, int offset = 0)
    {

    }

    void ShowDefenseOptions()
    {
        ClearOptionsPanel();
        CheckDefenseOptions();

        BuildRadialButtonsMenu(trueDefenseOptions);
        menuDeep++;
    }

    void CheckDefenseOptions()
    {
        trueDefenseOptions = defenseOptions;
    }

    void SetupDefenseOptions(Vector2 coordsInGrid, int offset = 0)
    {
    }

    void ShowUtilityOptions()
    {
        ClearOptionsPanel();
        CheckUtilityOptions();

        BuildRadialButtonsMenu(trueUtilityOptions);
        menuDeep++;
    }

    void CheckUtilityOptions()
    {
        trueUtilityOptions = utilityOptions;
    }

    void SetupUtilityOptions(Vector2 coordsInGrid, int offset = 0)
    {
    }

    void SetupUpgradeOptions(TowerDefTowerDatabase.Towers towerId, Vector2 coordsInGrid, List<TowerDefTowerDatabase.Towers> upgrades)
    {
        for (int i = 0; i < upgrades.Count; i++)
        {
            // Copied into a per-iteration local, so each lambda below captures its own upgrade id
            // rather than the loop variable.
            TowerDefTowerDatabase.Towers currentTower = upgrades[i];
            try
            {
                radialList[i].SetTowerId(currentTower);
                radialList[i].AddButtonCommand(() => SendUpgrade(currentTower));
                radialList[i].image.sprite = TowerDefTowerDatabase.instance.GetTowerIcon(currentTower);
                radialList[i].txt_description.text = TowerDefTowerDatabase.instance.GetTowerName(currentTower);
                // The energy figure is the upgrade's extra maintenance. For example, a current
                // cost of 2 and an upgrade cost of 5 pass 3.
                radialList[i].Checks(TowerDefTowerDatabase.instance.GetTowerScrapPrice(currentTower), TowerDefTowerDatabase.instance.GetTowerEnergyMaintenanceCost(currentTower) - TowerDefTowerDatabase.instance.GetTowerEnergyMaintenanceCost(towerId), coordsInGrid);
            }
            catch (System.Exception)
            {

            }
        }
    }

    public void StartSelectedButton(TowerDefRadialButton tdrb)
    {
        // A button without a tower id hides the info panel and clears the current button, so
        // Update stops re-checking it.
        if (tdrb.towerId != TowerDefTowerDatabase.Towers.empty)
        {
            currentTowerDefRadialButton = tdrb;
            // tower_buildable is recomputed from scratch below. It becomes true only if the scrap
            // price is within the player's scrap and the energy condition holds.
            tower_buildable = false;
            infoPanel.HideInfoPanel();
            infoPanel.PositionInfoPanel(optionsPanel.position);

            ActorTowerBehaviour atb = TowerDefTowerDatabase.instance.GetTowerObject(tdrb.towerId);
            TowerData td = TowerDefTowerDatabase.instance.GetTowerData(currentTowerDefRadialButton.towerId);
            infoPanel.SetGeneralInfo(td.type, TextDatabase.GetText(td.displayName), td.towerLvl.ToString(), TowerDefTowerDatabase.instance.GetTowerScrapPrice(currentTowerDefRadialButton.towerId), atb.energyUse, (int)atb.GetComponent<Actor>().MaxHP, td.towerObject.damageType);
            infoPanel.SetDescription(TowerDefTowerDatabase.instance.GetTowerDescription(tdrb.towerId));

            if (GameController.instance != null)
            {
                if (TowerDefTowerDatabase.instance.GetTowerScrapPrice(currentTowerDefRadialButton.towerId) <= GameController.instance.GetScrap())
                {
                    if (atb.energyUse <= 0 || (atb.energyUse > 0 && ConstructionGrid.instance.CheckEnergyGrid(currentSelectedCoord)))
                    {
                        tower_buildable = true;
                    }
                }

                // Scrap and energy shortages are each flagged separately, so both can show at
                // once.
                if (TowerDefTowerDatabase.instance.GetTowerScrapPrice(currentTowerDefRadialButton.towerId) > GameController.instance.GetScrap())
                {
                    infoPanel.SetNoScrap();
                }
                if(atb.energyUse > 0 && !ConstructionGrid.instance.CheckEnergyGrid(currentSelectedCoord))
                {
                    infoPanel.SetNoEnergy();
                }
            }

            showInfoPanel = true;

            if(TowerDefRestrictions.instance != null)
            {
                // A restricted tower hides the panel, and showInfoPanel is cleared so Update stops
                // refreshing it.
                if(TowerDefRestrictions.instance.CheckTowerRestriction(tdrb.towerId))
                {
                    infoPanel.HideInfoPanel();
                    showInfoPanel = false;
                }
            }
        }
        else
        {
            infoPanel.HideInfoPanel();
            showInfoPanel = false;
            currentTowerDefRadialButton = null;
        }

        if (showInfoPanel)
        {
            infoPanel.ShowInfoPanel();

            // The new-tower label needs an empty cell that is affordable. The upgrade label needs
            // upgrades available and an affordable choice. Otherwise the panel shows with neither
            // label.
            if(tower_new && tower_buildable)
            {
                infoPanel.SetAsNewTower();
            }
            else
            {
                if(tower_upgradable && tower_buildable)
                {
                    infoPanel.SetAsUpgrade();
                }
            }
        }
    }

    void SetAdditionalInfo(ActorTowerBehaviour atb)
    {
        // Fills the type-specific section of the info panel from the tower's stats. Tower types
        // without a case add nothing.
        switch (TowerDefTowerDatabase.instance.GetTowerType(atb.id))
        {
            case TowerDefTowerDatabase.TowerType.attack:
                infoPanel.SetAttackTowerInfo(atb.damage, atb.rateOfFire, atb.firingRange);
                break;

            case TowerDefTowerDatabase.TowerType.wall:
                infoPanel.SetDefenseInfo();
                break;

            case TowerDefTowerDatabase.TowerType.trap:
                // Trap info is always passed 0 here.
                infoPanel.SetTrapInfo(0);
                break;

            case TowerDefTowerDatabase.TowerType.battery:
                infoPanel.SetBatteryInfo(atb.energyGiven);
                break;

            case TowerDefTowerDatabase.TowerType.support:
                infoPanel.SetUtilityInfo(atb.damageModifier, atb.rateOfFireModifier, atb.rangeModifier);
                break;

            default:
                break;
        }
    }
}
