/*
 * Drives a radial build menu for a tower-defence grid cell. ShowOptions opens it for a grid
 * coordinate: an empty cell gets the initial tower list and a built cell gets its upgrades. The
 * menu's buttons come from a preloaded pool and grow out from the centre with staggered, eased
 * timing. Each frame, Update reads the left stick to pick a slice of the circle and keeps the info
 * panel's buildable state current. Holding Cancel destroys the built tower. Building, upgrading or
 * destroying calls RefreshOptions, which returns every button to the pool and rebuilds the menu
 * from the cell's new state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public class TowerDefUI : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so the last instance to wake is the one other code reaches.
    /// </summary>
    public static TowerDefUI instance;
    /// <summary>
    /// Angle ranges in degrees, with x as the inclusive start and y as the exclusive end, measured
    /// clockwise from stick-up. They are filled by AngleDistribution and read by
    /// FindSelectedSection.
    /// </summary>
    private List<Vector2> realAngleSections = new List<Vector2>();

    [Header("Radial menu")]
    public RectTransform optionsPanel;
    public TowerDefRadialButton radialButton;
    /// <summary>
    /// Radius in panel-local units at which each button comes to rest.
    /// </summary>
    public float distanceFromCenter;
    /// <summary>
    /// Seconds that one button, and the fill circles, take to grow to full size.
    /// </summary>
    public float animationTime;
    public Image[] radialImage;
    /// <summary>
    /// Seconds since the current menu was built; it drives the fill amount of radialImage.
    /// </summary>
    private float radialAnimTimeCounter;
    public EaseTransition animationEase;

    public GameObject cannotBuildImg;

    [Header("Info menu")]
    public TowerDefInfoPanel infoPanel;
    private bool showInfoPanel;

    [Header("Containers")]
    public GameObject centralObject;
    public RectTransform directionIndicator;
    /// <summary>
    /// Buttons shown in the open menu. Index i matches radialAnims[i] and angle slice i.
    /// </summary>
    public List<TowerDefRadialButton> radialList;
    /// <summary>
    /// Pool of hidden buttons. Buttons are taken from the front when a menu is built and added back
    /// when it is cleared.
    /// </summary>
    private List<TowerDefRadialButton> availableRadial;
    private List<Vector2> radialAngles;

    /// <summary>
    /// Animation state for each shown button, kept in step with radialList by index.
    /// </summary>
    private List<RadialAnimations> radialAnims;
    private List<RadialAnimations> availableRadialAnim;

    private Vector2 currentSelectedCoord;
    private TowerDefGridButton currentSelectedGridButton;
    private bool animUp;
    /// <summary>
    /// Set by ShowOptions and cleared by HideOptions. Update handles the menu only while this and
    /// stillCheckingMenu are both true.
    /// </summary>
    private bool checkingMenu;
    /// <summary>
    /// Becomes true only when ContinueShowOptions finds the cell buildable or already built. Other
    /// cells leave Update idle.
    /// </summary>
    private bool stillCheckingMenu;
    /// <summary>
    /// Number of buttons, and so of angle slices, in the current menu.
    /// </summary>
    private int totalSections;

    [Header("SFX")]
    [FMODUnity.EventRef]
    public string sfx_turretDestroy;
    [SerializeField]
    private float destructionHoldNecesary = 1f;
    /// <summary>
    /// Seconds Cancel has been held. At destructionHoldNecesary the tower is removed.
    /// </summary>
    private float destructionHold;

    private Transform objectToFollow;
    private Global.Factions currentFaction;

    private bool tower_new;
    private bool tower_upgradable;
    private bool tower_buildable;
    private bool tower_canDestroy;
    private TowerDefRadialButton currentTowerDefRadialButton;

    //Performance
    [SerializeField] private int framesUpdate = 3;
    private int framesCounter;
    /// <summary>
    /// Seconds after ShowOptions during which OnGUI keeps moving the panel to the target's screen
    /// position.
    /// </summary>
    [SerializeField] private float timeToFollow = 0.2f;
    private float timeToFollowCounter;

    [SerializeField]
    private int maxNumOptions = 8;

    private void Awake()
    {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        radialList = new List<TowerDefRadialButton>();
        radialAnims =  new List<RadialAnimations>();

        availableRadial = new List<TowerDefRadialButton>();
        availableRadialAnim = new List<RadialAnimations>();

        //Precharging structure of buttons
        PreloadButtons();
        
    }

    //Precharging structure of buttons
    private void PreloadButtons()
    {
        // One central object is made and reused. BuildRadialButtonsMenu selects it in the
        // EventSystem so that no option starts selected.
        centerOfRadial = Instantiate(centralObject);
        centerOfRadial.transform.SetParent(optionsPanel, false);
        centerOfRadial.SetActive(false); 

        for (int i = 0; i < maxNumOptions; i++)
        {
            //Default position
            TowerDefRadialButton buttonInstance = Instantiate(radialButton);
            buttonInstance.transform.SetParent(optionsPanel, false);
            // Spaces buttons evenly clockwise from the top, since sin gives x and cos gives y.
            // With 8 options, i = 2 gives angle π/2, which is (1, 0): straight right.
            float angle = Mathf.PI * 2f / maxNumOptions * i;
            float x = Mathf.Sin(angle);
            float y = Mathf.Cos(angle);
            buttonInstance.transform.localPosition = new Vector3(x, y, 0) * distanceFromCenter;
            buttonInstance.gameObject.SetActive(false);
            availableRadial.Add(buttonInstance);

            RadialAnimations newInstance = new RadialAnimations();
            newInstance.position = buttonInstance.transform.localPosition;
            // A negative counter is a start delay. Update only animates a button once its counter
            // reaches 0.
            newInstance.timeCounter = i * (-(animationTime / maxNumOptions));
            availableRadialAnim.Add(newInstance);

            // Buttons rest collapsed at the centre until BuildRadialButtonsMenu places them again
            // for the actual option count.
            buttonInstance.transform.localScale = Vector2.zero;
            buttonInstance.transform.localPosition = Vector2.zero;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Returning early freezes every counter while paused, including timeToFollowCounter.
        // Elsewhere unscaled time is used, so the menu ignores the time scale.
        if (GeneralGameController.instance.IsPaused())
        {
            return;
        }

        timeToFollowCounter -= Time.unscaledDeltaTime;

        if (checkingMenu && stillCheckingMenu)
        {
            #region animation
            //radial animation
            if (animUp)
            {
                bool allFull = true;
                // Image.fillAmount is clamped to 0–1, so the ratio can pass 1 while buttons are
                // still growing.
                radialAnimTimeCounter += Time.unscaledDeltaTime;
                float showTime = radialAnimTimeCounter / animationTime;

                for (int i = 0; i < radialImage.Length; i++)
                {
                    radialImage[i].fillAmount = showTime; 
                }

                if (radialAnims.Count > 0)
                {
                    for (int i = 0; i < radialAnims.Count; i++)
                    {
                        radialAnims[i].timeCounter += Time.unscaledDeltaTime;

                        // A button animates only after its delay has run out, and stops once it is
                        // marked fullUp. Example: animationTime 0.4 with 4 buttons gives start
                        // counters 0, -0.1, -0.2, -0.3, so the last button starts after 0.3 s and
                        // finishes at 0.7 s.
                        if (radialAnims[i].timeCounter >= 0 && !radialAnims[i].fullUp)
                        {
                            showTime = radialAnims[i].timeCounter / animationTime;
                            showTime = Easing.Ease(showTime, animationEase);

                            // Pins the final frame at exactly full size and position, because the
                            // counter can overshoot animationTime between frames.
                            if (radialAnims[i].timeCounter >= animationTime)
                            {
                                //Stops animation
                                showTime = 1; 
                                radialAnims[i].fullUp = true;
                                radialAnims[i].timeCounter = animationTime;                                
                            }                       

                            ShowRadialMenu(showTime, radialAnims[i].position, radialList[i].gameObject);
                        }

                        if (!radialAnims[i].fullUp)
                        {
                            allFull = false;
                        }
                    }
                }
                else 
                {
                    //waits for radial buttons to apear
                    if (radialAnimTimeCounter < animationTime)
                    {
                        allFull = false;
                    }
                }

                if (allFull)
                {
                    animUp = false;
                }
            }

            //Visual feedback for already built tower
            if (tower_canDestroy)
            {
                infoPanel.SetAsDestroyable();
                // The rate is queried every frame. A result of -1 rebuilds the menu from the
                // cell's current contents instead of showing a scrap value.
                if (ConstructionGrid.instance.GetReturnResourcesRate(currentSelectedCoord) != -1)
                {
                    infoPanel.SetRecoverableScrap(ConstructionGrid.instance.GetReturnResourcesRate(currentSelectedCoord));
                }
                else 
                {
                    RefreshOptions();
                }
            }
            #endregion

            #region performance intensive checks - non continuous
            //Performance intensive checks - non continuous
            framesCounter++;
            if (framesCounter >= framesUpdate)
            {
                framesCounter = 0;
                for (int i = 0; i < radialList.Count; i++)
                {
                    radialList[i].Checks();
                }

                if (showInfoPanel && currentTowerDefRadialButton != null)
                {
                    TowerData currentTowerData = TowerDefTowerDatabase.instance.GetTowerData(currentTowerDefRadialButton.towerId);
                    if (GameController.instance != null)
                    {
                        if (currentTowerDefRadialButton.towerId != TowerDefTowerDatabase.Towers.None)
                        {
                            // Same buildable rule as StartSelectedButton: the scrap price is
                            // within the player's scrap, and the tower either uses no energy or
                            // the energy grid check at this coordinate passes.
                            if (TowerDefTowerDatabase.instance.GetTowerScrapPrice(currentTowerDefRadialButton.towerId) <= GameController.instance.GetScrap() &&
                              (currentTowerData.towerObject.energyUse <= 0 || (currentTowerData.towerObject.energyUse > 0 && ConstructionGrid.instance.CheckEnergyGrid(currentSelectedCoord))))
                            {
                                // StartSelectedButton is called only when the buildable state
                                // flips, so the panel is not redrawn on every check cycle.
                                if (!tower_buildable)
                                {
                                    //Refresh display
                                    StartSelectedButton(currentTowerDefRadialButton);
                                    tower_buildable = true;
                                }
                            }
                            else 
                            {
                                if (tower_buildable)
                                {
                                    //Refresh Display
                                    StartSelectedButton(currentTowerDefRadialButton);
                                    tower_buildable = false;
                                }
                            }
                        }
                    }
                    else 
                    {
                        // Without a GameController no affordability can be computed, so the panel
                        // is refreshed on every check cycle instead.
                        StartSelectedButton(currentTowerDefRadialButton);
                    }
                }
            }
            #endregion
            
            //Visual feedback for new tower
            if (showInfoPanel)
            {
                infoPanel.ShowInfoPanel();
                infoPanel.PositionInfoPanel(optionsPanel.position);
            }

            #region stick checks
            //Stick controll
            float horizontal = InputBuffer.instance.playerInput[0].GetAxisRaw("Horizontal");
            float vertical = InputBuffer.instance.playerInput[0].GetAxisRaw("Vertical");
            // Atan2(x, y) gives 0 for stick-up and 90 for stick-right. That matches the
            // clockwise-from-top layout of the buttons. Negative results are shifted into 0–360.
            float angle = Mathf.Atan2(horizontal, vertical) * Mathf.Rad2Deg;
            angle = angle < 0 ? 360 + angle : angle;

            // Deadzone: only a stick pushed past 0.8 of full tilt changes the selection. Swapping
            // the components does not change the length.
            if (Vector2.Distance(Vector2.zero, new Vector2(vertical, horizontal)) > 0.8f)
            {
                if (radialList.Count > 0)
                {
                    FindSelectedSection(angle);
                }
            }

            #endregion     
            
            #region destroy
            //Destroy turret
            if (InputBuffer.instance.playerInput[0].GetButton("Cancel") && tower_canDestroy)
            {
                // Accumulates only while Cancel is held on a built tower. Example: with
                // destructionHoldNecesary 1, the panel shows 0.5 after half a second.
                destructionHold += Time.unscaledDeltaTime;
                infoPanel.SetDestroyPercent(destructionHold / destructionHoldNecesary);

                if (destructionHold >= destructionHoldNecesary)
                {
                    ConstructionGrid.instance.RemoveFromConstructionGrid(currentSelectedCoord, true);
                    SoundEffectsHandler.instance.PlaySfx(sfx_turretDestroy);
                    destructionHold = 0;

                    //Reset menu for in case gridspace is new road                  
                    RefreshOptions();
                }
            }

            // Releasing Cancel early discards the progress, so a destroy needs one continuous
            // hold.
            if (InputBuffer.instance.playerInput[0].GetButtonUp("Cancel"))
            {
                destructionHold = 0;
                infoPanel.SetDestroyPercent(0);
            }
            #endregion

            // A Confirm tap activates the current button even when the EventSystem selection is on
            // another object.
            if (currentTowerDefRadialButton != null && EventSystem.current.currentSelectedGameObject != currentTowerDefRadialButton.button.gameObject)
            {
                if (InputBuffer.instance.currentInputs[0].tapButtons.Contains(CommandButtons.Confirm))
                {
                    currentTowerDefRadialButton.button.onClick.Invoke();
                }
            }
        }
    }

    /// <summary>
    /// Unity can call OnGUI several times per frame. The countdown that bounds this runs in Update.
    /// </summary>
    private void OnGUI()
    {
        //Position radial menu with object
        if (timeToFollowCounter > 0)
        {
            // For timeToFollow seconds after opening, the menu and its fill circles track the
            // target's screen position.
            optionsPanel.position = Camera.main.WorldToScreenPoint(objectToFollow.position);

            if (directionIndicator != null)
            {
                directionIndicator.position = optionsPanel.position;
            }

            //Animation
            for (int i = 0; i < radialImage.Length; i++)
            {
                radialImage[i].transform.position = optionsPanel.position;
            }             
        }
    }

    /// <summary>
    /// Scales the resting offset and the size by the same factor. perc 0.5 puts the button halfway
    /// out at half size.
    /// </summary>
    public void ShowRadialMenu(float perc, Vector2 finalPos, GameObject animObj)
    {
        animObj.transform.localPosition = finalPos * perc;
        animObj.transform.localScale = Vector3.one * perc;
    }

    public void RefreshOptions() 
    {
        // The order matters: the pools are refilled before ShowOptions takes buttons from them
        // again.
        ClearOptionsPanel();
        directionIndicator.gameObject.SetActive(false);
        ShowOptions(currentSelectedCoord, objectToFollow, currentFaction);
    }

    private void ClearOptionsPanel()
    {        
        //Prepare buttons for next use
        for (int i = radialList.Count - 1; i >=0; i--)
        {
            radialList[i].ClearButtonCommands();
            radialList[i].ResetButton();
            radialList[i].gameObject.SetActive(false);
            availableRadial.Add(radialList[i]);
            radialList.RemoveAt(i);

            radialAnims[i].fullUp = false;
            // The counter is zeroed here, but BuildRadialButtonsMenu sets its stagger delay again
            // on reuse.
            radialAnims[i].timeCounter = 0;
            availableRadialAnim.Add(radialAnims[i]);
            radialAnims.RemoveAt(i);
        }

        centerOfRadial.SetActive(false); 

        infoPanel.HideInfoPanel();
        infoPanel.CancelInfoPanel();

        //Turn off anim circles
        for (int i = 0; i < radialImage.Length; i++)
        {
            radialImage[i].gameObject.SetActive(false);           
        } 

        showInfoPanel = false;
    }

    /// <summary>
    /// -1 means the initial tower list has not been computed yet.
    /// </summary>
    private int initialOptions = -1;

    /// <summary>
    /// The faction is stored after the menu starts building. It is read only when a build or
    /// upgrade is sent.
    /// </summary>
    public void ShowOptions(Vector2 coordsInGrid, Transform follow, Global.Factions faction)
    {        
        checkingMenu = true;
        stillCheckingMenu = false;

        objectToFollow = follow;

        // The anchor is the target's current screen position, which the initial menu clamps with
        // CorrectAnchor.
        ContinueShowOptions(coordsInGrid, Camera.main.WorldToScreenPoint(follow.position));
        currentFaction = faction;

        timeToFollowCounter = timeToFollow;
    }

    /// <param name="coordsInGrid">The Grid Coordinates!!</param>
    /// <param name="anchor">The UI reference point</param>
    private void ContinueShowOptions(Vector2 coordsInGrid, Vector2 anchor)
    {
        if (ConstructionGrid.instance.CheckConstructionGridAvailability(coordsInGrid) || ConstructionGrid.instance.CheckConstructionGridConstructed(coordsInGrid))
        {
            TowerDefTowerDatabase.Towers currentTower = ConstructionGrid.instance.GetTowerInGrid(coordsInGrid);
            tower_upgradable = false;

            //Default for null
            infoPanel.HideInfoPanel();

            // An empty cell offers new towers. A built cell offers its upgrades and can be
            // destroyed.
            if (currentTower == TowerDefTowerDatabase.Towers.None)
            {
                //Initial options
                StartCoroutine(ShowInitialOptionsPanel(coordsInGrid, anchor));
                tower_new = true;
                tower_canDestroy = false;
            }
            else 
            {
                //Upgrade options
                StartCoroutine(ShowUpgradesPanel(coordsInGrid, anchor, currentTower));
                tower_new = false;
                tower_canDestroy = true;
            }
            // Set only for cells that passed the check above, which lets Update start processing
            // the menu.
            stillCheckingMenu = true;
        }
    }

    private void SetupButton(TowerDefRadialButton button, TowerDefTowerDatabase.Towers tower, Vector2 coordsInGrid)
    {
        button.SetTowerId(tower);

        // A None entry becomes a disabled, restricted slot with no click command.
        if (tower == TowerDefTowerDatabase.Towers.None)
        {
            button.ResetButton();
            button.DisableButton();
            button.SetRestricted();
            button.dogSlot.SetUnlocked();

            return;
        }

        TowerData currentTower = TowerDefTowerDatabase.instance.GetTowerData(tower);
        if (currentTower != null)
        {
            button.SetDogRace(currentTower.assignedDog, 0);
        }

        // The lambda captures this tower id. The coordinate and faction are read from fields when
        // the button is clicked.
        button.AddButtonCommand(() => SendConstruction(tower));
        button.Checks(TowerDefTowerDatabase.instance.GetTowerScrapPrice(tower), TowerDefTowerDatabase.instance.GetTowerEnergyMaintenanceCost(tower), coordsInGrid);
    }

    private void SendConstruction(TowerDefTowerDatabase.Towers towerId)
    {
        // Building first and refreshing after means the rebuilt menu sees the new tower and shows
        // its upgrades.
        ConstructionGrid.instance.ConstructTower(currentSelectedCoord, towerId, currentFaction);
        RefreshOptions();
        TowerBuilt(towerId);
    }

    private GameObject centerOfRadial;

    /// <summary>
    /// Precondition: numOptions must not exceed the buttons left in availableRadial, or indexing
    /// the pool fails. Unlike PreloadButtons, the angles here use the real option count. With 4
    /// options at radius 100, button 1 rests at (100, 0) and button 2 at (0, -100).
    /// </summary>
    private void BuildRadialButtonsMenu(int numOptions)
    {     
        centerOfRadial.transform.SetParent(optionsPanel, false);
        centerOfRadial.transform.localPosition = Vector2.zero;
        EventSystem.current.SetSelectedGameObject(centerOfRadial); 
        centerOfRadial.SetActive(true);   

        for (int i = 0; i < numOptions; i++)
        {
            TowerDefRadialButton button = availableRadial[0];
            radialList.Add(button);
            availableRadial.RemoveAt(0);

            button.ResetButton();
            button.gameObject.SetActive(true);
            button.transform.SetParent(optionsPanel, false);
            button.transform.localScale = Vector2.zero;
            // Clears listeners left on the pooled button, so earlier click handlers do not fire
            // for the new option.
            button.button.onClick.RemoveAllListeners();

            float angle = Mathf.PI * 2f / numOptions * i;
            float x = Mathf.Sin(angle);
            float y = Mathf.Cos(angle);
            button.transform.localPosition = new Vector3(x, y, 0) * distanceFromCenter;

            RadialAnimations newInstance = availableRadialAnim[0];
            newInstance.position = button.transform.localPosition;
            // Staggers the buttons so that all of them begin growing within one animationTime, in
            // clockwise order.
            newInstance.timeCounter = i * (-(animationTime / numOptions));
            radialAnims.Add(newInstance);
            availableRadialAnim.RemoveAt(0);
        }

        animUp = true;
        radialAnimTimeCounter = 0;

        //Turn on anim circles
        for (int i = 0; i < radialImage.Length; i++)
        {
            radialImage[i].gameObject.SetActive(true);
            radialImage[i].fillAmount = 0;
        }
    }

    private List<TowerDefTowerDatabase.Towers> availableInitialTowers = new List<TowerDefTowerDatabase.Towers>();

    /// <summary>
    /// The list is filled only when a restrictions instance exists and it is not restrictedToNone.
    /// Otherwise the count becomes 0.
    /// </summary>
    private void DetermineInitialOptions()
    {
        int options = 0;
        availableInitialTowers.Clear();
        if (TowerDefRestrictions.instance != null)
        {
            if (!TowerDefRestrictions.instance.restrictedToNone)
            {
                for (int i = 0; i < TowerDefRadialOrder.instance.towerOrder.Length; i++)
                {
                    availableInitialTowers.Add(TowerDefRadialOrder.instance.towerOrder[i]);
                    options ++;
                }
            }
        }   

        //Default values
        initialOptions = options;     
    }

    /// <summary>
    /// Coordinates are stored before any early exit, because SendConstruction and the destroy path
    /// read currentSelectedCoord.
    /// </summary>
    private IEnumerator ShowInitialOptionsPanel(Vector2 coordsInGrid, Vector2 anchor)
    {
        currentSelectedCoord = coordsInGrid;
        if (TowerDefRestrictions.instance != null)
        {
            if (TowerDefRestrictions.instance.empty || TowerDefRestrictions.instance.restrictedToNone)
            {
                ShowCannotBuild();
                yield break;
            }
        }

        // The list is recomputed on first use, and again whenever the restrictions report that
        // turrets changed.
        if (initialOptions == -1 || (TowerDefRestrictions.instance != null && TowerDefRestrictions.instance.turretsChanged))
        {
            DetermineInitialOptions();
        }

        if (initialOptions == -1)
        {
            yield break;
        }

        // The initial menu is pulled inside the screen margins so that its buttons stay visible.
        optionsPanel.position = CorrectAnchor(anchor);

        if (directionIndicator != null)
        {
            directionIndicator.position = optionsPanel.position;
        }

        if (radialImage.Length > 0)
        {
            radialImage[0].transform.position = optionsPanel.position;
        }        

        totalSections = initialOptions;

        BuildRadialButtonsMenu(totalSections);
        // Buttons are activated and placed here. Their tower data is set only after the end of
        // this frame.
        yield return new WaitForEndOfFrame();

        for (int i = 0; i < initialOptions; i++)
        {
            SetupButton(radialList[i], availableInitialTowers[i], coordsInGrid);
        }

        // Must run after totalSections is set, because the angle slices depend on it.
        AngleDistribution();
    }

    /// <summary>
    /// Unlike the initial menu, this path does not clamp the anchor, and it always shows the
    /// destroy info.
    /// </summary>
    public IEnumerator ShowUpgradesPanel(Vector2 coordsInGrid, Vector2 anchor, TowerDefTowerDatabase.Towers towerId)
    {
        currentSelectedCoord = coordsInGrid;

        List<TowerDefTowerDatabase.Towers> upgrades = TowerDefTowerDatabase.instance.GetTowerUpgrades(towerId);
        int totalUpgrades = upgrades.Count;

        if (totalUpgrades > 0)
        {
            tower_upgradable = true;
        }
        else
        {
            tower_upgradable = false;
        }

        infoPanel.SetAsDestroyable();
        infoPanel.SetRecoverableScrap(ConstructionGrid.instance.GetReturnResourcesRate(currentSelectedCoord));
        showInfoPanel = true;

        BuildRadialButtonsMenu(totalUpgrades);
        yield return new WaitForEndOfFrame();         

        // Uses the upgrade ids, which are applied in order to the buttons built in the line above.
        SetupUpgradeOptions(towerId, coordsInGrid, upgrades);          

        totalSections = totalUpgrades;
        AngleDistribution();

        // A single upgrade is selected right away, without any stick input.
        if (totalSections == 1)
        {
            FindSelectedSection(0);
        }

        //If max level
        if (totalSections == 0)
        {
            TowerData towerData = TowerDefTowerDatabase.instance.GetTowerData(towerId);
            infoPanel.SetGeneralInfo(towerData.type, TextDatabase.GetText(towerData.displayName), towerData.towerLvl.ToString(), 0, 0, 0, towerData.towerObject.damageType);
            infoPanel.SetMaxedout();
        }
    }

    private void SetupUpgradeOptions(TowerDefTowerDatabase.Towers towerId, Vector2 coordsInGrid, List<TowerDefTowerDatabase.Towers> upgrades)
    {
        for (int i = 0; i < upgrades.Count; i++)
        {
            TowerDefTowerDatabase.Towers upgrade = upgrades[ i ];
            try
            {
                TowerData currentTower = TowerDefTowerDatabase.instance.GetTowerData(upgrade);
                // Upgrades show the dog at level towerLvl - 1, while new towers in SetupButton use
                // level 0.
                radialList[i].SetDogRace(currentTower.assignedDog, currentTower.towerLvl - 1);
                radialList[i].SetTowerId(upgrade);
                radialList[i].AddButtonCommand(() => SendUpgrade(upgrade));

                // The energy passed is the increase over the current tower. Example: current cost
                // 2 and upgrade cost 5 give 3.
                if (radialList[i].Checks(TowerDefTowerDatabase.instance.GetTowerScrapPrice(upgrade), TowerDefTowerDatabase.instance.GetTowerEnergyMaintenanceCost(upgrade) - TowerDefTowerDatabase.instance.GetTowerEnergyMaintenanceCost(towerId), coordsInGrid))
                {
                    radialList[i].SetAsUpgrade();
                }
            }
            catch (System.Exception)
            {
            }
        }        
    }

    private void SendUpgrade(TowerDefTowerDatabase.Towers towerId)
    {
        ConstructionGrid.instance.UpgradeTower(currentSelectedCoord, towerId, currentFaction);
        RefreshOptions();     
        TowerBuilt(towerId);   
    }

    /// <summary>
    /// Notifies the player's DogPassiveHandler of the tower id, when both the player and the
    /// handler exist.
    /// </summary>
    private void TowerBuilt(TowerDefTowerDatabase.Towers towerId)
    {
        if (Player.instance != null)
        {
            DogPassiveHandler playerPasiveHandler = Player.instance.GetComponent<DogPassiveHandler>();
            if (playerPasiveHandler != null)
            {
                playerPasiveHandler.AtBuild(towerId);
            }
        }
    }

    /// <summary>
    /// Fills the info panel for the chosen option. When the button's id is None, the panel is
    /// hidden and currentTowerDefRadialButton is cleared.
    /// </summary>
    public void StartSelectedButton(TowerDefRadialButton tdrb)
    {
        if (tdrb.towerId != TowerDefTowerDatabase.Towers.None)
        {
            currentTowerDefRadialButton = tdrb;
            tower_buildable = false;
            infoPanel.HideInfoPanel();
            infoPanel.PositionInfoPanel(optionsPanel.position);
            ActorTowerBehaviour towerBehaviour = TowerDefTowerDatabase.instance.GetTowerObject(tdrb.towerId);

            TowerData currentTowerData = TowerDefTowerDatabase.instance.GetTowerData(currentTowerDefRadialButton.towerId);
            infoPanel.SetGeneralInfo(currentTowerData.type, TextDatabase.GetText(currentTowerData.displayName), currentTowerData.towerLvl.ToString(), TowerDefTowerDatabase.instance.GetTowerScrapPrice(currentTowerDefRadialButton.towerId), towerBehaviour.energyUse, (int) towerBehaviour.GetComponent<Actor>().MaxHP, currentTowerData.towerObject.damageType);
            infoPanel.SetDescription(TowerDefTowerDatabase.instance.GetTowerDescription(tdrb.towerId));

            if (GameController.instance != null)
            {
                // Buildable needs the scrap to be affordable and either no energy use or a passing
                // energy grid check. If the scrap is affordable but the energy check fails,
                // neither branch runs and no shortage is shown.
                if (TowerDefTowerDatabase.instance.GetTowerScrapPrice(currentTowerDefRadialButton.towerId) <= GameController.instance.GetScrap() &&
                   (towerBehaviour.energyUse <= 0 || (towerBehaviour.energyUse > 0 && ConstructionGrid.instance.CheckEnergyGrid(currentSelectedCoord))))
                {
                    tower_buildable = true;
                }
                else if (TowerDefTowerDatabase.instance.GetTowerScrapPrice(currentTowerDefRadialButton.towerId) > GameController.instance.GetScrap()) 
                {
                    infoPanel.SetNoScrap();
                    if (tdrb.upgradable)
                    {
                        infoPanel.SetAsUpgrade();
                    }
                }
            }

            showInfoPanel = true;
            
            if (TowerDefRestrictions.instance != null)
            {
                //Restrictions
                if (TowerDefRestrictions.instance.CheckTowerRestriction(tdrb.towerId))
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
            // The new-tower or upgrade label appears only when the option is buildable.
            if (tower_new && tower_buildable)
            {
                infoPanel.SetAsNewTower();
            }
            else if (tower_upgradable && tower_buildable)
            {
                infoPanel.SetAsUpgrade();
            }
        }  
    }

    /// <summary>
    /// Keeps y between a third and two thirds of the screen height, and x between a fifth and four
    /// fifths of the width. Integer division is used. At 1920×1080, y 200 becomes 360 (it is below
    /// the 270 threshold), y 900 becomes 720, and x 100 becomes 384.
    /// </summary>
    private Vector2 CorrectAnchor(Vector2 anchorCheck)
    {
        float x = anchorCheck.x;
        float y = anchorCheck.y;

        if (anchorCheck.y < Screen.height / 4)
        {
            y = Screen.height / 3;
        }
        else if (anchorCheck.y > Screen.height / 3 * 2)
        {
            y = Screen.height / 3 * 2;
        }

        if (anchorCheck.x < Screen.width / 5)
        {
            x = Screen.width / 5;
        }
        else if (anchorCheck.x > Screen.width / 5 * 4)
        {
            x = Screen.width / 5 * 4;
        }

        return new Vector2(x, y);
    }

    /// <summary>
    /// With 4 sections the slices are [0,45), [45,135), [135,225), [225,315) and [315,360). Slice
    /// index i is button i. The last slice, just left of up, wraps to button 0. An angle of 100
    /// selects button 1, on the right.
    /// </summary>
    private void FindSelectedSection(float angle)
    {        
        int finalSection = -1;
        for (int i = 0; i < realAngleSections.Count ; i++)
        {
            if (angle >= realAngleSections[i].x && angle < realAngleSections[i].y)
            {
                finalSection = i;
                break;
            }
        }

        finalSection = finalSection == realAngleSections.Count - 1 ? 0 : finalSection;

        if (finalSection != -1)
        {
            if (finalSection < radialList.Count)
            {
                EventSystem.current.SetSelectedGameObject(radialList[finalSection].button.gameObject);

                // Every dog slot is deselected first, so that exactly one slot shows as selected.
                for (int i = 0; i < radialList.Count; i++)
                {
                    radialList[i].dogSlot.SetDeselected();
                }

                radialList[finalSection].dogSlot.SetSelected();

                AimDirectionIndicator(finalSection, radialList.Count);
            }
        }
    }

    private void AimDirectionIndicator(int selected, int options)
    {        
        directionIndicator.gameObject.SetActive(true);

        // Turns one slice per index, negative for clockwise. With 4 options, index 1 gives -90
        // degrees, the right-hand button.
        float direc = -360 / options * selected; 

        directionIndicator.localEulerAngles = new Vector3(0, 0, direc);
    }

    /// <summary>
    /// Each button sits at the middle of its slice, so the top slice straddles 0 and is split into
    /// [0, half) and [360 - half, 360). That gives totalSections + 1 ranges. A single section
    /// covers the whole circle.
    /// </summary>
    private void AngleDistribution()
    {
        realAngleSections.Clear();
        if (totalSections == 1)
        {
            realAngleSections.Add(new Vector2(0, 360));
            return;
        }

        float halfSection = 360f / totalSections / 2f;
        float rest = 360f / totalSections;    
        realAngleSections.Add(new Vector2(0, halfSection));

        for (int i = 0; i < totalSections - 1; i++)
        {
            realAngleSections.Add(new Vector2(halfSection + rest * i, halfSection + rest * (i+1)));
        }

        realAngleSections.Add(new Vector2(360 - halfSection, 360));
    }

    public void ShowCannotBuild()
    {
        cannotBuildImg.SetActive(true);
        // Moving it to the last sibling draws it above the other UI under the same parent.
        cannotBuildImg.transform.SetAsLastSibling();
    }

    public void HideOptions()
    {
        // Turning off checkingMenu stops Update from handling input or animation before the panel
        // is cleared.
        checkingMenu = false;
        ClearOptionsPanel();
        directionIndicator.gameObject.SetActive(false);
        cannotBuildImg.SetActive(false);
    }

    /// <summary>
    /// A reference type, so the entries moved between radialAnims and availableRadialAnim are the
    /// same objects and are changed in place.
    /// </summary>
    public class RadialAnimations
    {
        public Vector2 position;
        /// <summary>
        /// A negative value is the start delay. From 0 to animationTime it drives the eased growth.
        /// </summary>
        public float timeCounter;
        public bool fullUp;
    }
}   
