/*
 * Shows a radial build-or-upgrade menu over a chosen grid cell and turns stick direction and
 * button holds into selection, construction, upgrade and demolition. ShowOptions sends a free cell
 * to ShowInitialOptionsPanel and a built cell to ShowUpgradesPanel. Each coroutine takes buttons
 * from a pool through BuildRadialButtonsMenu, waits one frame, fills them in, then
 * AngleDistribution maps 32 stick slices onto button indices. While both menu flags are set,
 * Update grows the buttons on staggered timers and rechecks affordability every few frames. It
 * also maps the stick to a button and runs hold-Cancel demolition. ClearOptionsPanel returns the
 * buttons and their index-matched animation records to the pools.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

using System;
using System.Collections;
using System.Collections.Generic;

public class TowerDefUI_backup : MonoBehaviour
{
    public ConstructionGridUI       constructionGrid;
    public Image                    darkOverlay;
    /// <summary>
    /// Target colour for darkOverlay, which lerps from clear toward it as radialAnimTimeCounter
    /// goes from 0 to animationTime.
    /// </summary>
    public Color                    overlayColor;

    [Header("Radial menu")]
    public RectTransform            optionsPanel;   // this is the container for the radial buttons - the OptionsPanel
    /// <summary>
    /// Cloned maxNumOptions times in PreloadButtons; menus only ever use those clones.
    /// </summary>
    public TowerDefRadialButton     radialButton;   // original button, needs to be cloned - for both Radial Object and Central object
    /// <summary>
    /// Ring radius in optionsPanel local units; button i of n sits at (sin, cos) of 2πi/n times
    /// this, so index 0 is straight up and the indices run clockwise.
    /// </summary>
    public float                    distanceFromCenter;
    /// <summary>
    /// Unscaled seconds for one button to grow, for the radial fill and for the overlay fade;
    /// buttons also start animationTime/n apart.
    /// </summary>
    public float                    animationTime;
    public Image[]                  radialImage;            // the filling image effects

    /// <summary>
    /// Unscaled seconds since the last BuildRadialButtonsMenu; drives the fill images and the
    /// overlay alpha.
    /// </summary>
    private float                   radialAnimTimeCounter;
    public EaseTransition           animationEase;

    public GameObject               cannotBuildImg;

    [Header("Info menu")]
    public TowerDefInfoPanel        infoPanel;
    public float                    showInfoPanelTime;
    /// <summary>
    /// True while the info panel describes a tower; Update only repositions the panel and rechecks
    /// affordability while this is set.
    /// </summary>
    private bool                    showInfoPanel;

    [Header("Containers")]
    public GameObject               centralObject;
    /// <summary>
    /// Rotated about z to point at the selected button. It is activated on the first stick
    /// selection and hidden by HideOptions and RefreshOptions.
    /// </summary>
    public RectTransform            directionIndicator;
    /// <summary>
    /// Buttons in the current menu; index i here matches radialAnims[i] and trueAngleSections[i].
    /// </summary>
    public List<TowerDefRadialButton> radialList;
    /// <summary>
    /// Filled once with maxNumOptions clones, so a menu can hold at most that many buttons at a
    /// time.
    /// </summary>
    private List<TowerDefRadialButton> availableRadial;     // for recycle purposes
    private List<Vector2>           radialAngles;

    /// <summary>
    /// Animation state per live button, kept in the same order as radialList; ClearOptionsPanel
    /// depends on both lists having equal length.
    /// </summary>
    private List<RadialAnimations>  radialAnims;
    private List<RadialAnimations>  availableRadialAnim;    // for recycle purposes

    [Header("SFX")]
    [FMODUnity.EventRef] public string sfx_turretDestroy;

    /// <summary>
    /// Cell the menu acts on. The panel coroutines set it, and RefreshOptions, construction,
    /// upgrade and demolition read it.
    /// </summary>
    private Vector2                 currentSelectedCoord;
    private TowerDefGridButton      currentSelectedGridButton;
    /// <summary>
    /// Set by BuildRadialButtonsMenu and cleared by Update once every button reports fullUp.
    /// </summary>
    private bool                    animUp;
    private bool                    animDown;

    private bool                    fullUp;
    private bool                    fullDown;

    /// <summary>
    /// 0 at top level and 1 after a category submenu opens; ReturnToPreviousMenu only acts at 1.
    /// </summary>
    private int                     menuDeep;

    /// <summary>
    /// Set by ShowOptions and cleared by HideOptions. stillCheckingMenu only turns true once
    /// ContinueShowOptions finds a free or built cell, and Update needs both.
    /// </summary>
    private bool                    checkingMenu;
    private bool                    stillCheckingMenu;

    // Anim radials
    public class RadialAnimations
    {
        /// <summary>
        /// Resting local position of the matching button; ShowRadialMenu scales it by the eased
        /// progress.
        /// </summary>
        public Vector2              position;
        /// <summary>
        /// Starts at zero or below so the button waits its turn; it counts up in unscaled time and
        /// is clamped to animationTime once finished.
        /// </summary>
        public float                timeCounter;
        public bool                 fullUp;
    };

    /// <summary>
    /// The configured count per category; the Check methods copy it into the true count that sizes
    /// that category's submenu. 3 + 3 + 2 = 8 buttons on the first menu.
    /// </summary>
    private int                     attackOptions = 3;
    private int                     trueAttackOptions = 3;

    private int                     defenseOptions = 3;
    private int                     trueDefenseOptions = 3;

    private int                     utilityOptions = 2;
    private int                     trueUtilityOptions = 2;

    /// <summary>
    /// Degrees per button, for example 360 / 8 = 45; selection itself goes through
    /// trueAngleSections.
    /// </summary>
    private float                   angleSections;
    private int                     totalSections;

    /// <summary>
    /// For each button index, the 11.25° slice numbers (0 to 31, clockwise from up) that select it.
    /// </summary>
    private List<List<int>>         trueAngleSections;
    /// <summary>
    /// Unscaled seconds Cancel has been held on a built cell; demolition fires when it reaches
    /// destructionHoldNecesary, and releasing Cancel resets it.
    /// </summary>
    private float                   destructionHold;
    private float                   destructionHoldNecesary = 1.0f;

    private Transform               objectToFollow;

    private Global.Factions         currentFaction;

    /// <summary>
    /// While the menu is open, every third Update the buttons rerun Checks and the info panel's
    /// affordability is re-evaluated.
    /// </summary>
    private int                     framesUpdate = 3;
    /// <summary>
    /// After ShowOptions, OnGUI keeps the panel on objectToFollow for this many unscaled seconds;
    /// after that the panel stays where it is.
    /// </summary>
    private float                   timeToFollow = 0.2f;

    /// <summary>
    /// Pool size for buttons and animation records.
    /// </summary>
    private int                     maxNumOptions = 8;

    /// <summary>
    /// tower_new and tower_canDestroy are set by ContinueShowOptions from whether the cell already
    /// holds a tower; tower_buildable is the latest scrap-and-energy verdict.
    /// </summary>
    private bool                    tower_new;
    private bool                    tower_upgradable;
    private bool                    tower_buildable;
    private bool                    tower_canDestroy;

    /// <summary>
    /// Button whose tower the info panel currently shows; null when the selection has no tower.
    /// </summary>
    private TowerDefRadialButton currentTowerDefRadialButton;

    private void Awake()
    {
    }

    /// <summary>
    /// The lists are created here, before PreloadButtons fills the pools, so ShowOptions must not
    /// run before Start.
    /// </summary>
    void Start()
    {
        radialList = new List<TowerDefRadialButton>();
        radialAnims = new List<RadialAnimations>();
        availableRadial = new List<TowerDefRadialButton>();
        availableRadialAnim = new List<RadialAnimations>();

        trueAngleSections = new List<List<int>>();

        PreloadButtons();
    }

    /// <summary>
    /// Counts Update frames up to framesUpdate; timeToFollowCounter counts the follow window down.
    /// </summary>
    private int framesCounter;
    private float timeToFollowCounter;

    /// <summary>
    /// The single clone of centralObject. The EventSystem selects it whenever a menu is built,
    /// until the stick picks a button.
    /// </summary>
    private GameObject centerOfRadial;

    /// <summary>
    /// Clones every pooled button and animation record up front. The ring positions and stagger
    /// worked out here are replaced in BuildRadialButtonsMenu, which recomputes them for the real
    /// option count.
    /// </summary>
    private void PreloadButtons()
    {
        centerOfRadial = Instantiate(centralObject);
        centerOfRadial.transform.SetParent(optionsPanel, false);
        centerOfRadial.SetActive(false);

        for (int i = 0; i < maxNumOptions; i++)
        {
            TowerDefRadialButton radial = Instantiate(radialButton);
            radial.transform.SetParent(optionsPanel, false);

            // With 8 options, i = 2 gives π/2, so sin 1 and cos 0 place that button to the right
            // of centre.
            float angle = 2 * Mathf.PI / maxNumOptions * i;
            float sinus = Mathf.Sin(angle);
            float cosine = Mathf.Cos(angle);

            radial.transform.localPosition = new Vector3(sinus, cosine, 0) * distanceFromCenter;

            radial.gameObject.SetActive(false);
            availableRadial.Add(radial);

            RadialAnimations animObj = new RadialAnimations();

            animObj.position = radial.transform.localPosition;
            // Negative start delays each button. With animationTime 0.4 and 8 options, button 3
            // starts at -0.15 s.
            animObj.timeCounter = i * -(animationTime / maxNumOptions);

            availableRadialAnim.Add(animObj);

            // Pooled buttons wait collapsed at the centre until a menu activates them.
            radial.transform.localScale = Vector2.zero;
            radial.transform.localPosition = Vector2.zero;
        }
    }

    void Update()
    {
        // pause control
        if (GeneralGameController.instance.IsPaused())
            return;

        // Counted down even while the menu is closed; OnGUI only acts while the counter is
        // positive.
        timeToFollowCounter -= Time.unscaledDeltaTime;

        // checkingMenu alone means ShowOptions ran on a cell that was neither free nor built, so
        // nothing animates or reacts to input.
        if (checkingMenu && stillCheckingMenu)
        {
            if (animUp)
            {
                bool menuFullyUp = true;

                radialAnimTimeCounter += Time.unscaledDeltaTime;

                float perc = radialAnimTimeCounter / animationTime;

                // The fill images grow linearly, with no easing, over animationTime.
                for (int a = 0; a < radialImage.Length; a++)
                {
                    radialImage[a].fillAmount = perc;
                }

                // With no buttons, such as a tower with no upgrades, the menu counts as up once
                // the fill timer reaches animationTime.
                if (radialAnims.Count > 0)
                {
                    for (int a = 0; a < radialAnims.Count; a++)
                    {
                        radialAnims[a].timeCounter += Time.unscaledDeltaTime;

                        // A negative counter means the button is still waiting for its stagger,
                        // and fullUp skips buttons that have finished.
                        if (radialAnims[a].timeCounter >= 0.0f && radialAnims[a].fullUp == false)
                        {
                            perc = radialAnims[a].timeCounter / animationTime;

                            perc = Easing.Ease(perc, animationEase);

                            // The last frame snaps to exactly 1 so overshoot in time never scales
                            // a button past full size.
                            if (radialAnims[a].timeCounter >= animationTime)
                            {
                                perc = 1.0f;
                                radialAnims[a].fullUp = true;
                                radialAnims[a].timeCounter = animationTime;
                            }

                            // Uses index a on both lists, which relies on radialList and
                            // radialAnims staying aligned.
                            ShowRadialMenu(perc, radialAnims[a].position, radialList[a].gameObject);
                        }

                        if (radialAnims[a].fullUp == false)
                            menuFullyUp = false;
                    }
                } 
                else
                if (radialAnimTimeCounter < animationTime)
                    menuFullyUp = false;

                if (menuFullyUp == true)
                    animUp = false;

                if (darkOverlay != null)
                    darkOverlay.color = Color.Lerp(Color.clear, overlayColor, radialAnimTimeCounter / animationTime);
            }

            // On a built cell the recoverable scrap is refreshed every frame. A rate of -1 instead
            // rebuilds the menu for whatever the cell now holds.
            if (tower_canDestroy)
            {
                infoPanel.SetAsDestroyable();

                if (ConstructionGrid.instance.GetReturnResourcesRate(currentSelectedCoord) != -1)
                    infoPanel.SetRecoverableScrap(ConstructionGrid.instance.GetReturnResourcesRate(currentSelectedCoord));
                else
                    RefreshOptions();
            }

            framesCounter++;

            // The throttled block runs once every framesUpdate frames and resets the counter.
            if (framesCounter >= framesUpdate)
            {
                framesCounter = 0;

                for (int a = 0; a < radialList.Count; a++)
                    radialList[a].Checks();

                if (showInfoPanel && currentTowerDefRadialButton != null)
                {
                    TowerData td = TowerDefTowerDatabase.instance.GetTowerData(currentTowerDefRadialButton.towerId);

                    if (GameController.instance != null)
                    {
                        // Same scrap and energy test as StartSelectedButton. The panel is redrawn
                        // only when the verdict flips, for example when scrap rises from 100 to a
                        // 120 price.
                        if (TowerDefTowerDatabase.instance.GetTowerScrapPrice(currentTowerDefRadialButton.towerId) <= GameController.instance.GetScrap()    // updating info panel (refreshing in case power is taken away or given
                            && (td.towerObject.energyUse <= 0
                                   || (td.towerObject.energyUse > 0 && (ConstructionGrid.instance.CheckEnergyGrid(currentSelectedCoord))))
                                   )
                        {
                            // green
                            if (!tower_buildable)
                            {
                                // StartSelectedButton recomputes tower_buildable itself; the
                                // assignment after it keeps the flag matching the test just made
                                // here.
                                StartSelectedButton(currentTowerDefRadialButton);
                                tower_buildable = true;
                            }
                        }
                        else
                        {
                            // red
                            if (tower_buildable)
                            {
                                StartSelectedButton(currentTowerDefRadialButton);
                                tower_buildable = false;
                            }
                        }
                    } else StartSelectedButton(currentTowerDefRadialButton);
                }
            }

            if (showInfoPanel)
            {
                // Keeps the info panel beside the menu, which moves during the follow window.
                infoPanel.PositionInfoPanel(optionsPanel.position);
            }

            float rH = InputBuffer.instance.rewiredInput.GetAxisRaw("Horizontal");
            float rV = InputBuffer.instance.rewiredInput.GetAxisRaw("Vertical");

            // Atan2(h, v) gives 0° for straight up and rises clockwise (stick right gives 90°),
            // matching the (sin, cos) button layout.
            float angle = Mathf.Atan2(rH, rV) * Mathf.Rad2Deg;

            // Dead zone: below 0.8 deflection the previous selection is kept.
            if (Vector2.Distance(Vector2.zero, new Vector2(rV, rH)) > 0.8f && radialList.Count > 0)
            {
                FindSelectedSection(angle);
            }

            if (InputBuffer.instance.rewiredInput.GetButton("Cancel")
                && tower_canDestroy)
            {
                destructionHold += Time.unscaledDeltaTime;

                infoPanel.SetDestroyPercent(destructionHold / destructionHoldNecesary);

                if (destructionHold >= destructionHoldNecesary)
                {
                    // After removal the cell is empty, so RefreshOptions reopens the menu as the
                    // initial options panel.
                    ConstructionGrid.instance.RemoveFromConstructionGrid(currentSelectedCoord, true);

                    SoundEffectsHandler.instance.PlaySfx(sfx_turretDestroy);

                    destructionHold = 0.0f;

                    RefreshOptions();
                }
            }

            // Releasing Cancel clears progress so separate short holds do not add up.
            if (InputBuffer.instance.rewiredInput.GetButtonUp("Cancel"))
            {
                destructionHold = 0.0f;
                infoPanel.SetDestroyPercent(0.0f);
            }
        }
    }

    private void OnGUI()
    {
        // timeToFollowCounter is set in ShowOptions and counted down in Update; until it runs out
        // the panel follows objectToFollow in screen space every GUI pass.
        if (timeToFollowCounter > 0)
        {
            optionsPanel.position = Camera.main.WorldToScreenPoint(objectToFollow.position);

            if (directionIndicator != null)
                directionIndicator.position = optionsPanel.position;

            // The fill images follow the panel separately.
            for (int a = 0; a < radialImage.Length; a++)
            {
                radialImage[a].transform.position = optionsPanel.position;
            }
        }
    }

    /// <summary>
    /// Folds negative angles into 0..360 and takes slice floor(angle / 11.25). It searches
    /// trueAngleSections for the button owning that slice, selects it in the EventSystem and aims
    /// the indicator. Example: -30° becomes 330°, slice 29, which is button 7 in the 8-button map.
    /// A slice with no owner leaves the selection unchanged.
    /// </summary>
    private void FindSelectedSection(float angle)
    {
        if (angle < 0)
            angle = 360 + angle;

        int selected = (int)Mathf.Floor(angle / 11.25f);

        int selectedMacro = -1;

        for (int i = 0; i < trueAngleSections.Count; i++)
        {
            for (int j = 0; j < trueAngleSections[i].Count; j++)
            {
                if (selected == trueAngleSections[i][j])
                {
                    selectedMacro = i;
                    break;
                }
            }

            if (selectedMacro != -1)
                break;
        }

        // The count check keeps the index inside the live button list.
        if (selectedMacro != -1 && selectedMacro < radialList.Count)
        {
            EventSystem.current.SetSelectedGameObject(radialList[selectedMacro].button.gameObject);

            AimDirectionIndicator(selectedMacro, radialList.Count);
        }
    }

    /// <summary>
    /// Rotates the indicator by -(360 / options) × selected degrees; with 8 options, button 3 gives
    /// -135°. The sign is negative because positive z rotation turns counterclockwise while the
    /// buttons run clockwise.
    /// </summary>
    private void AimDirectionIndicator(int selected, int options)
    {
        directionIndicator.gameObject.SetActive(true);

        float angle = -360 / options * selected;

        directionIndicator.localEulerAngles = new Vector3(0, 0, angle);
    }

    /// <summary>
    /// Moves the button from the centre toward its resting spot and scales it by the same eased
    /// fraction; 0.5 puts it halfway out at half size.
    /// </summary>
    public void ShowRadialMenu(float perc, Vector2 finalPos, GameObject animObj)
    {
        animObj.transform.localPosition = finalPos * perc;
        animObj.transform.localScale = Vector3.one * perc;
    }

    /// <summary>
    /// The reverse of ShowRadialMenu, lerping back to the centre and to zero scale; it also clears
    /// stillCheckingMenu, which stops Update's menu handling.
    /// </summary>
    private void HideRadialMenu(float perc, Vector2 finalPos, GameObject animObj)
    {
        animObj.transform.localPosition = Vector2.Lerp(finalPos, Vector2.zero, perc);
        animObj.transform.localScale = Vector2.Lerp(Vector2.one, Vector2.zero, perc);

        stillCheckingMenu = false;
    }

    /// <summary>
    /// stillCheckingMenu is cleared first so Update stays idle unless ContinueShowOptions accepts
    /// the cell. currentFaction is set after that call, and only construction and upgrade read it,
    /// later.
    /// </summary>
    public void ShowOptions(Vector2 coordsInGrid, Transform follow, Global.Factions faction)
    {
        checkingMenu = true;
        stillCheckingMenu = false;
        objectToFollow = follow;

        ContinueShowOptions(coordsInGrid, Camera.main.WorldToScreenPoint(follow.position));
        currentFaction = faction;

        // Restarts the follow window each time the menu opens, including on every RefreshOptions.
        timeToFollowCounter = timeToFollow;

        if (darkOverlay != null)
        {
            darkOverlay.gameObject.SetActive(true);
        }
    }

    private void ContinueShowOptions(Vector2 coordsInGrid, Vector2 anchor)
    {
        // The cell must be either free to build on or already built; otherwise no menu is built
        // and the tower flags keep their old values.
        if (ConstructionGrid.instance.CheckConstructionGridAvailability(coordsInGrid)
            || ConstructionGrid.instance.CheckConstructionGridConstructed(coordsInGrid)
            )
        {
            TowerDefTowerDatabase.Towers towerInGrid = ConstructionGrid.instance.GetTowerInGrid(coordsInGrid);

            menuDeep = 0;
            tower_upgradable = false;

            if (towerInGrid != TowerDefTowerDatabase.Towers.None)
            {
                // StartCoroutine runs the coroutine up to its first yield right away, so the
                // buttons exist before stillCheckingMenu is set below.
                StartCoroutine(ShowUpgradesPanel(coordsInGrid, anchor, towerInGrid));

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

    /// <summary>
    /// Clamps the anchor on screen and builds totalSections buttons. After one frame it fills them
    /// in, builds the angle map, and shows the cannot-build image when the restrictions report
    /// empty.
    /// </summary>
    private IEnumerator ShowInitialOptionsPanel(Vector2 coordsInGrid, Vector2 anchor)
    {
        currentSelectedCoord = coordsInGrid;

        optionsPanel.position = CorrectAnchor(anchor);

        if (directionIndicator != null)
            directionIndicator.position = optionsPanel.position;

        // including central circle
        if (radialImage.Length > 0)
            radialImage[0].transform.position = optionsPanel.position;

        totalSections = (attackOptions + defenseOptions + utilityOptions);

        BuildRadialButtonsMenu(totalSections);

        // Setup and the angle map are filled in only after this yield, at the end of the current
        // frame.
        yield return new WaitForEndOfFrame();

        SetupAttackOptions(coordsInGrid);
        SetupDefenseOptions(coordsInGrid, attackOptions);
        SetupUtilityOptions(coordsInGrid, (attackOptions + defenseOptions));

        // 3 + 3 + 2 options give 360 / 8 = 45°, which matches case 8 of AngleDistribution.
        angleSections = 360f / totalSections;

        AngleDistribution();

        if (TowerDefRestrictions.instance != null && TowerDefRestrictions.instance.empty)
        {
            ShowCannotBuild();
        }
    }

    /// <summary>
    /// Angle distribution with 360º degrees, divided into 32 sections of 11.25º each
    /// </summary>
    private void AngleDistribution()
    {
        // Rebuilt from scratch on every menu. Only counts 1, 2, 3, 4 and 8 have cases; any other
        // count leaves every list empty.
        trueAngleSections.Clear();

        for (int i = 0; i < totalSections; i++)
            trueAngleSections.Add(new List<int>());

        switch (totalSections)
        {
            // One button owns the whole circle, so any deflection selects it.
            case 1:
                for (int i = 0; i <= 31; i++)
                {
                    trueAngleSections[0].Add(i);

                }
                break;

            case 2:
                // Button 0 owns slices 24 through 31 and 0 through 7, the upper half from 270°
                // through up to 90°.
                for (int i = 24; i <= 31; i++)
                {
                    trueAngleSections[0].Add(i);

                }
                for (int i = 0; i <= 7; i++)
                {
                    trueAngleSections[0].Add(i);

                }

                for (int i = 8+1; i <= 23; i++)
                {
                    trueAngleSections[1].Add(i);

                }
                break;

            case 3:
                // Button 0 owns slices 26 to 6 (292.5° to 78.75°), button 1 owns 7 to 17 (78.75°
                // to 202.5°) and button 2 owns 18 to 25.
                for (int i = 26; i <= 31; i++)
                {
                    trueAngleSections[0].Add(i);
                }

                for (int i = 0; i <= 6; i++)
                {
                    trueAngleSections[0].Add(i);
                }

                for (int i = 7; i <= 17; i++)
                {
                    trueAngleSections[1].Add(i);
                }

                for (int i = 18; i <= 25; i++)
                {
                    trueAngleSections[2].Add(i);
                }
                break;

            case 4:
                // Each of the four buttons owns 8 slices (90°) centred on it; button 0 covers 315°
                // to 45°.
                for (int i = 28; i <= 31; i++)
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
                // Each of the eight buttons owns four slices (45°) centred on it; button 0 takes
                // 30, 31, 0 and 1, that is 337.5° to 22.5°.
                trueAngleSections[0].Add(8 * 4 - 2);
                trueAngleSections[0].Add(8 * 4 - 1);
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

    /// <summary>
    /// Clearing checkingMenu idles Update. The overlay is reset to clear so the next fade starts
    /// transparent.
    /// </summary>
    public void HideOptions()
    {
        checkingMenu = false;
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
        // Moved last among its siblings so it draws over them.
        cannotBuildImg.transform.SetAsLastSibling();
    }

    /// <summary>
    /// Reopens the menu for the same cell, target and faction. It runs after construction, upgrade
    /// and demolition, and when the return rate reads -1.
    /// </summary>
    public void RefreshOptions()
    {
        ClearOptionsPanel();

        directionIndicator.gameObject.SetActive(false);

        ShowOptions(currentSelectedCoord, objectToFollow, currentFaction);
    }

    /// <summary>
    /// Goes back only from depth 1, anchoring on the panel's current position, which CorrectAnchor
    /// clamps again.
    /// </summary>
    public void ReturnToPreviousMenu()
    {
        if (menuDeep == 1)
        {
            menuDeep--;

            ClearOptionsPanel();
            
            StartCoroutine(ShowInitialOptionsPanel(currentSelectedCoord, this.optionsPanel.transform.position));
        }
    }

    /// <summary>
    /// Builds one button per upgrade and marks the info panel destroyable with its recoverable
    /// scrap. After one frame it fills the buttons and the angle map, and a single upgrade is
    /// selected at once.
    /// </summary>
    public IEnumerator ShowUpgradesPanel(Vector2 coordsInGrid, Vector2 anchor, TowerDefTowerDatabase.Towers towerId)
    {
        currentSelectedCoord = coordsInGrid;
        
        List<TowerDefTowerDatabase.Towers> upgrades = TowerDefTowerDatabase.instance.GetTowerUpgrades(towerId);

        int upgradeOptions = upgrades.Count;

        // tower_upgradable decides whether StartSelectedButton marks the panel as an upgrade.
        if (upgradeOptions > 0)
            tower_upgradable = true;
        else
            tower_upgradable = false;

        infoPanel.SetAsDestroyable();
        infoPanel.SetRecoverableScrap(ConstructionGrid.instance.GetReturnResourcesRate(currentSelectedCoord));
        showInfoPanel = true;

        BuildRadialButtonsMenu(upgradeOptions);

        yield return new WaitForEndOfFrame();

        SetupUpgradeOptions(towerId, coordsInGrid, upgrades);

        angleSections = 360f / upgradeOptions;
        // totalSections becomes the upgrade count, so the angle map matches this menu's buttons.
        totalSections = upgradeOptions;
        AngleDistribution();

        if (totalSections == 1)
        {
            // Angle 0 is slice 0, which the one-button map gives to button 0; this selects it and
            // aims the indicator without stick input.
            FindSelectedSection(0);
        }
    }

    /// <summary>
    /// Keeps the menu away from the screen edges. On 1920×1080, y below 270 is raised to 360, y
    /// above 720 is capped at 720, and x is kept between 384 and 1536. The divisions are integer,
    /// so those bounds are whole pixels.
    /// </summary>
    private Vector2 CorrectAnchor(Vector2 anchorCheck)
    {
        float newX = anchorCheck.x;
        float newY = anchorCheck.y;

        if (anchorCheck.y < Screen.height / 4)
            newY = Screen.height / 3;

        else
        if (anchorCheck.y > Screen.height / 3 * 2)
            newY = Screen.height / 3 * 2;

        if (anchorCheck.x < Screen.width / 5)
            newX = Screen.width / 5;
        
        else
        if (anchorCheck.x > Screen.width / 5 * 4)
            newX = Screen.width / 5 * 4;

        return new Vector2(newX, newY);
    }

    private void ClearOptionsPanel()
    {
        // Walks backwards so RemoveAt never shifts an unvisited index; each button and its
        // animation record go back to their pools together.
        for(int i = radialList.Count-1; i >= 0; i--)
        {
            radialList[i].ClearButtonCommands();
            radialList[i].ResetButton();
            radialList[i].gameObject.SetActive(false);
            availableRadial.Add(radialList[i]);
            radialList.RemoveAt(i);

            // The animation record is rewound; BuildRadialButtonsMenu assigns its stagger again on
            // reuse.
            radialAnims[i].fullUp = false;
            radialAnims[i].timeCounter = 0.0f;
            availableRadialAnim.Add(radialAnims[i]);
            radialAnims.RemoveAt(i);
        }

        centerOfRadial.SetActive(false);

        // HideInfoPanel and CancelInfoPanel are called together here.
        infoPanel.HideInfoPanel();
        infoPanel.CancelInfoPanel();

        for(int a = 0; a < radialImage.Length; a++)
        {
            radialImage[a].gameObject.SetActive(false);
        }

        showInfoPanel = false;
    }

    /// <summary>
    /// Takes numOptions buttons from the front of the pool (numOptions must not exceed what is
    /// left). It places them on the ring at zero scale and restarts the grow animation, which
    /// Update then plays.
    /// </summary>
    private void BuildRadialButtonsMenu(int numOptions)
    {
        centerOfRadial.transform.SetParent(optionsPanel, false);
        centerOfRadial.transform.localPosition = Vector3.zero;

        // The central object holds EventSystem focus until the stick picks a button.
        EventSystem.current.SetSelectedGameObject(centerOfRadial);
        centerOfRadial.SetActive(true);
        
        for (int i = 0; i < numOptions; i++)
        {
            TowerDefRadialButton radial = availableRadial[0];

            radialList.Add(radial);
            availableRadial.RemoveAt(0);

            radial.ResetButton();

            radial.gameObject.SetActive(true);
            radial.transform.SetParent(optionsPanel, false);

            radial.transform.localScale = Vector3.zero;

            // Listeners added by code for the previous menu are dropped, so a recycled button does
            // not fire old commands.
            radial.button.onClick.RemoveAllListeners();

            // set position
            float angle = 2 * Mathf.PI / numOptions * i;
            float sinus = Mathf.Sin(angle);
            float cosine = Mathf.Cos(angle);

            radial.transform.localPosition = new Vector3(sinus, cosine, 0) * distanceFromCenter;
            
            RadialAnimations animObj = availableRadialAnim[0];

            animObj.position = radial.transform.localPosition;
            // Stagger: 3 options with animationTime 0.6 start at 0, -0.2 and -0.4 s.
            animObj.timeCounter = i * -(animationTime / numOptions);

            radialAnims.Add(animObj);
            availableRadialAnim.RemoveAt(0);
        }

        animUp = true;
        radialAnimTimeCounter = 0.0f;

        // Fill images restart empty and grow alongside the buttons.
        for (int a = 0; a < radialImage.Length; a++)
        {
            radialImage[a].gameObject.SetActive(true);
            radialImage[a].fillAmount = 0.0f;
        }
    }

    /// <summary>
    /// Assigns the category handlers to the first three buttons by index; buttons past index 2 get
    /// nothing.
    /// </summary>
    private void SetupFirstOptions()
    {
        for (int i = 0; i < radialList.Count; i++)
        {
            switch (i)
            {
                case 0: // attack
                    radialList[i].button.onClick.AddListener(ShowAttackOptions);
                    radialList[i].txt_description.text = "Attack";
                    break;

                case 1: // support
                    radialList[i].button.onClick.AddListener(ShowDefenseOptions);
                    radialList[i].txt_description.text = "Defense";
                    break;

                case 2: // utility
                    radialList[i].button.onClick.AddListener(ShowUtilityOptions);
                    radialList[i].txt_description.text = "Utility";
                    break;
            }
        }
    }

    /// <summary>
    /// After building, RefreshOptions finds the cell built and opens the upgrades panel for the new
    /// tower.
    /// </summary>
    private void SendConstruction(TowerDefTowerDatabase.Towers towerId)
    {
        GameObject tower = ConstructionGrid.instance.ConstructTower(currentSelectedCoord, towerId, currentFaction);

        RefreshOptions();
    }

    private void SendUpgrade(TowerDefTowerDatabase.Towers towerId)
    {
        // Like SendConstruction, this passes currentFaction.
        ConstructionGrid.instance.UpgradeTower(currentSelectedCoord, towerId, currentFaction);
        // Rebuilds the menu so it lists the upgraded tower's own upgrades.
        RefreshOptions();
    }

    #region Second menu listeners
    /// <summary>
    /// Replaces the current buttons with the category's count and raises menuDeep so
    /// ReturnToPreviousMenu can go back.
    /// </summary>
    private void ShowAttackOptions()
    {
        ClearOptionsPanel();

        CheckAttackOptions();

        BuildRadialButtonsMenu(trueAttackOptions);
        menuDeep++;
    }

    /// <summary>
    /// The Check methods copy the configured count into the count the submenu is built with.
    /// </summary>
    private void CheckAttackOptions()
    {
        trueAttackOptions = attackOptions;
    }

    private void SetupAttackOptions(Vector2 coordsInGrid, int offset = 0)
    {

    }

    private void ShowDefenseOptions()
    {
        ClearOptionsPanel();

        CheckDefenseOptions();

        BuildRadialButtonsMenu(trueDefenseOptions);
        menuDeep++;
    }

    private void CheckDefenseOptions()
    {
        trueDefenseOptions = defenseOptions;
    }

    private void SetupDefenseOptions(Vector2 coordsInGrid, int offset = 0)
    {

    }

    private void ShowUtilityOptions()
    {
        ClearOptionsPanel();

        CheckUtilityOptions();

        BuildRadialButtonsMenu(trueUtilityOptions);
        menuDeep++;
    }

    private void CheckUtilityOptions()
    {
        trueUtilityOptions = utilityOptions;
    }

    private void SetupUtilityOptions(Vector2 coordsInGrid, int offset = 0)
    {
        
    }

    /// <summary>
    /// Button i is given upgrade i: its id, an upgrade command, icon, name, and Checks with the
    /// price and the extra energy upkeep. For example, upkeep 5 minus the current tower's 2 gives
    /// 3. An exception on one button is caught so the rest are still set up.
    /// </summary>
    private void SetupUpgradeOptions(TowerDefTowerDatabase.Towers towerId, Vector2 coordsInGrid, List<TowerDefTowerDatabase.Towers> upgrades)
    {
        for (int i = 0; i < upgrades.Count; i++)
        {
            // Copied into a loop-local variable so each delegate captures its own tower and not
            // the shared loop index.
            TowerDefTowerDatabase.Towers tower = upgrades[i];

            try
            {
                radialList[i].SetTowerId(tower);
                radialList[i].AddButtonCommand(delegate { SendUpgrade(tower); });
                radialList[i].image.sprite = TowerDefTowerDatabase.instance.GetTowerIcon(tower);
                radialList[i].txt_description.text = TowerDefTowerDatabase.instance.GetTowerName(tower);

                radialList[i].Checks(TowerDefTowerDatabase.instance.GetTowerScrapPrice(tower), (TowerDefTowerDatabase.instance.GetTowerEnergyMaintenanceCost(tower) - TowerDefTowerDatabase.instance.GetTowerEnergyMaintenanceCost(towerId)), coordsInGrid);
            }
            catch (Exception)
            {
                
            }
        }
    }

    /// <summary>
    /// Fills the info panel for the button's tower, or hides it when the button has no tower. The
    /// tower is buildable when its scrap price is at most the player's scrap and it uses no energy
    /// or the cell has energy. Otherwise the no-scrap and no-energy flags are each set on their
    /// own, so both can show. A restricted tower hides the panel, and the new or upgrade marking
    /// appears only when buildable.
    /// </summary>
    public void StartSelectedButton(TowerDefRadialButton tdrb)
    {
        if (tdrb.towerId != TowerDefTowerDatabase.Towers.None)
        {
            currentTowerDefRadialButton = tdrb;

            // Reset first so a green verdict from the previous button cannot carry over.
            tower_buildable = false;

            infoPanel.HideInfoPanel();

            infoPanel.PositionInfoPanel(optionsPanel.position);

            ActorTowerBehaviour atb = TowerDefTowerDatabase.instance.GetTowerObject(tdrb.towerId);

            TowerData td = TowerDefTowerDatabase.instance.GetTowerData(currentTowerDefRadialButton.towerId);

            // MaxHP is cast to int, so a fractional value such as 99.7 shows as 99.
            infoPanel.SetGeneralInfo(td.type, TextDatabase.GetText(td.displayName), td.towerLvl.ToString(), TowerDefTowerDatabase.instance.GetTowerScrapPrice(currentTowerDefRadialButton.towerId), atb.energyUse, (int)atb.GetComponent<Actor>().MaxHP, td.towerObject.damageType);

            infoPanel.SetDescription(TowerDefTowerDatabase.instance.GetTowerDescription(tdrb.towerId));
            
            if (GameController.instance != null)
            {
                // check for scrap...
                if (TowerDefTowerDatabase.instance.GetTowerScrapPrice(currentTowerDefRadialButton.towerId) <= GameController.instance.GetScrap()
                    && (atb.energyUse <= 0
                           || (atb.energyUse > 0 && (ConstructionGrid.instance.CheckEnergyGrid(currentSelectedCoord))))
                           )
                {
                    // green
                    tower_buildable = true;
                }
                else
                {
                    // red
                    if (TowerDefTowerDatabase.instance.GetTowerScrapPrice(currentTowerDefRadialButton.towerId) > GameController.instance.GetScrap())
                    {
                        infoPanel.SetNoScrap();
                    }

                    if (atb.energyUse > 0 && !(ConstructionGrid.instance.CheckEnergyGrid(currentSelectedCoord)))
                    {
                        infoPanel.SetNoEnergy();
                    }
                }
            }

            showInfoPanel = true;

            // check for building restrictions!!!!!
            if (TowerDefRestrictions.instance != null && TowerDefRestrictions.instance.CheckTowerRestriction(tdrb.towerId))
            {
                infoPanel.HideInfoPanel();
                showInfoPanel = false;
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

            // tower_new and tower_upgradable come from how the menu was opened; with neither set,
            // the panel is shown without a build or upgrade marking.
            if (tower_new && tower_buildable)
            {
                infoPanel.SetAsNewTower();
            }
            else
            if (tower_upgradable && tower_buildable)
            {
                infoPanel.SetAsUpgrade();
            }
        }
    }

    /// <summary>
    /// Fills the type-specific panel section from the tower's stats; a type with no case here
    /// leaves that section untouched.
    /// </summary>
    private void SetAdditionalInfo(ActorTowerBehaviour atb)
    {
        switch (TowerDefTowerDatabase.instance.GetTowerType(atb.id))
        {
            case TowerDefTowerDatabase.TowerType.attack:
                infoPanel.SetAttackTowerInfo(atb.damage, atb.rateOfFire, atb.firingRange);
                break;

            case TowerDefTowerDatabase.TowerType.wall:
                infoPanel.SetDefenseInfo();
                break;

            case TowerDefTowerDatabase.TowerType.trap:
                infoPanel.SetTrapInfo(0);
                break;

            case TowerDefTowerDatabase.TowerType.battery:
                infoPanel.SetBatteryInfo(atb.energyGiven);
                break;

            case TowerDefTowerDatabase.TowerType.support:
                infoPanel.SetUtilityInfo(atb.damageModifier, atb.rateOfFireModifier, atb.rangeModifier);
                break;
        }
    }
    #endregion
}
