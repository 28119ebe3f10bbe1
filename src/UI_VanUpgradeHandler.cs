/*
 * Drives the van upgrade screen. It shows the selected category's level, prices and paws, and
 * turns a confirmed level-up or reset into spent stars or treats plus saved upgrade state.
 * Category buttons call SetCategory, which repaints the panel through SetCategoryInfo.
 * LevelUpCheck and ResetCheck open a yes/no modal whose Yes runs LevelUpConfirm or ResetConfirm.
 * blockInteractionCounter is the shared input gate: while it is positive the entry points return
 * early, and when Update counts it down to zero the panel is repainted and navigation is turned
 * back on. Exit only raises a flag, and Update then animates the screen out over
 * screenExitDuration.
 */
using UnityEngine;
using UnityEngine.UI;
using Rewired;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;

public class UI_VanUpgradeHandler : MonoBehaviour
{
    /// <summary>
    /// Set in Awake. UI_vanUpgradeCategory reaches the handler only through this field, so the last
    /// handler to run Awake is the one every category button talks to.
    /// </summary>
    public static UI_VanUpgradeHandler instance;

    [Header("Editor")]
    public Image img_bg;
    public Image img_character;
    public GameObject container_stuff;
    public Color color_bg;

    public VanUpgradeCategories currentSelectedCategory { get; set; }

    [Space(10)]
    public Text txt_availableStars;
    public Text txt_availableTreats;
    public Text txt_level;
    public Text txt_upgradeName;
    public Text txt_upgradeDesc;
    public GameObject resetContainer;
    public Text txt_resetCost;

    
    public Image img_vanPreview;
    public Color color_notEnoughStars = Color.red;

    public RectTransform cursorFill;

    public Image[] lvlPaws;
    public Image[] lvlPawsConnections;
    public Text[] levelDescriptions;
    public Text[] prices;
    public GameObject[] upgrade_stars;

    public TimedScale[] scalingIntro;
    public ContinuousScaleBeat[] scalingPrice;

    public GameObject LvlUpFanfare;

    [Space(10)]
    public Sprite paw_none;
    public Sprite paw_lvl;

    public UIIngameButtons btn_lvlUp;
    public UIIngameButtons btn_reset;
    public UI_vanUpgradeCategory[] upgrades;

    public GameObject CantLevelChat;


    //ANIMATION

    [Header("Animation")]
    public float screenExitDuration = 0.3f;
    EaseTransition ease = EaseTransition.SineEaseIn;

    /// <summary>
    /// Multiplied by VanUpgradeController.GetVanUpgradeCount in SetCategoryInfo to price a reset;
    /// for example, a count of 3 gives a cost of 12 treats.
    /// </summary>
    int treatPerUpgrade = 4;

    public bool tier2Unlocked = false;
    public bool tier3Unlocked = false;

    /// <summary>
    /// Also added to blockInteractionCounter, and used as the real-time wait before the
    /// new-upgrades screen appears.
    /// </summary>
    float levelUpDelay = 1.5f; //Delay between pressing and pulling the knob and the effect being added

    [Header("Level up texts")]
    public string[] texts; 

    //PRIVATE
    float screenDurationCounter;
    float screenExitCounter;

    public UI_vanLevelUp vanLevelUpScreen;
    public UI_vanLevelUp vanResetScreen;
    public UI_vanLevelUp vanUpgradesAvailableScreen;

    int currentCost; //The upgrade cost of the selection
    int currentResetCost; //The reset cost of all upgrades
    float blockInteractionCounter; //Blocks interaction for a number of seconds after the delay
    bool upgradeAvailable;
    bool resetAvailable;
    /// <summary>
    /// Holds the current level, which as a zero-based index is the paw of the level about to be
    /// bought: at level 1, LevelUpConfirm animates lvlPaws[1].
    /// </summary>
    int targetLevelUp; //used to tag the upgrade actioned
    /// <summary>
    /// Chosen in SetCategoryInfo as the first connection still at fill 0. Update copies btn_lvlUp's
    /// hold fill into it; it stays null at level 0.
    /// </summary>
    Image fillBar; //tag the fill bar that is currently being filled

    /// <summary>
    /// While true, UI_vanUpgradeCategory.Select and Deselect return early, so the selection cannot
    /// change during a held level-up or a blocked period.
    /// </summary>
    public bool lockSelectedUpgrade;
    bool inModal; //In a level up query window

    public UI_vanUpgradeLock[] unlock1; //unlock buttons
    public UI_vanUpgradeLock[] unlock2;

    [HideInInspector]
    public GameObject selectedCategory; //The current selected upgrade canvas for wen modal is dismissed. Used to deselect all selected when opening new modal and to reselect after dismissal

    /// <summary>
    /// Index 0 of both lock arrays gets the level-2 requirement and index 1 gets the level-3 one,
    /// so each array needs at least two entries. VanUpgradeController.instance must already exist
    /// when this runs.
    /// </summary>
    void Awake()
    {
        instance = this;
        unlock1[0].txt_starRequired.text = VanUpgradeController.instance.level2UnlockRequirement.ToString();
        unlock2[0].txt_starRequired.text = VanUpgradeController.instance.level2UnlockRequirement.ToString();

        unlock1[1].txt_starRequired.text = VanUpgradeController.instance.level3UnlockRequirement.ToString();
        unlock2[1].txt_starRequired.text = VanUpgradeController.instance.level3UnlockRequirement.ToString();
    }



    void OnEnable()
    {
        // Restores the fully visible state that ExitScreen faded and squashed, so reopening after
        // an exit starts clean.
        exit = false;

        //Reset canvas state
        img_bg.color = color_bg;
        img_character.color = Color.white;
        container_stuff.transform.localScale = Vector3.one;
        screenExitCounter = 0;

        // Without a save controller, the else branch plays every unlock animation and the tier
        // flags keep their serialized values.
        if(GameSaveDataController.instance!=null)
        { 
            tier2Unlocked = GameSaveDataController.instance.gameSaveData.vanData.unlock1;
            tier3Unlocked = GameSaveDataController.instance.gameSaveData.vanData.unlock2;

            // Tier unlocks are judged against GetTotalStars, while prices are judged against
            // GetAvailableStars in SetCategoryInfo.
            int maxStars = GameSaveDataController.instance.GetTotalStars();

            // Example: a requirement of 20 with 15 total stars keeps tier 2 locked, shows 20 on
            // the soft locks, hides the second paw and its price, and blocks input for
            // levelUpDelay plus the new-upgrades screen's duration.
            if (VanUpgradeController.instance.level2UnlockRequirement>maxStars)
            {
                tier2Unlocked = false;

                for (int i = 0; i< unlock1.Length; i++)
                {
                    unlock1[i].SetLockState(true);
                    unlock1[i].setStarRequirement(VanUpgradeController.instance.level2UnlockRequirement);
                }

                lvlPaws[1].gameObject.SetActive(false);
                scalingPrice[1].gameObject.SetActive(false);
                // When this expires, Update calls SetCategoryInfo and re-enables navigation.
                blockInteractionCounter = levelUpDelay + vanUpgradesAvailableScreen.screenDuration;
            }
            else
            {
                tier2Unlocked = true;

                // Flipping the saved flag here means the unlock animation and the new-upgrades
                // screen play only on the first opening that meets the requirement.
                if (GameSaveDataController.instance.gameSaveData.vanData.unlock1==false)
                {
                    GameSaveDataController.instance.gameSaveData.vanData.unlock1 = true;

                    for (int i = 0; i < unlock1.Length; i++)
                    {
                        unlock1[i].Unlock();
                    }

                    StartCoroutine(NewUpgradesAvailableScreen(levelUpDelay));

                }
                else
                {
                    // The tier was unlocked on an earlier opening, so its lock overlays are simply
                    // hidden.
                    for (int i = 0; i < unlock1.Length; i++)
                    {
                        unlock1[i].gameObject.SetActive(false);
                    }
                }
            }

            if (VanUpgradeController.instance.level3UnlockRequirement > maxStars)
            {
                tier3Unlocked = false;

                // With tier 2 open, tier 3 gets a soft lock showing its requirement; otherwise
                // SetLockState(false) shows the hard lock and hides the requirement.
                if (tier2Unlocked)
                {
                    for (int i = 0; i < unlock2.Length; i++)
                    {
                        unlock2[i].SetLockState(true);
                        unlock2[i].setStarRequirement(VanUpgradeController.instance.level3UnlockRequirement);
                    }
                }
                else
                {
                    for (int i = 0; i < unlock2.Length; i++)
                    {
                        unlock2[i].SetLockState(false);
                    }
                }

                lvlPaws[2].gameObject.SetActive(false);
                scalingPrice[2].gameObject.SetActive(false);
                blockInteractionCounter = levelUpDelay + vanUpgradesAvailableScreen.screenDuration;
            }
            else
            {
                tier3Unlocked = true;

                if (GameSaveDataController.instance.gameSaveData.vanData.unlock2 == false)
                {
                    GameSaveDataController.instance.gameSaveData.vanData.unlock2 = true;

                    for (int i = 0; i < unlock2.Length; i++)
                    {
                        unlock2[i].Unlock();
                    }

                    StartCoroutine(NewUpgradesAvailableScreen(levelUpDelay));
                }
                else
                {
                    for (int i = 0; i < unlock2.Length; i++)
                    {
                        unlock2[i].gameObject.SetActive(false);
                    }
                }
            }
        }
        else
        {
            for (int i = 0; i < unlock1.Length; i++)
            {
                unlock1[i].Unlock();
            }
            for (int i = 0; i < unlock2.Length; i++)
            {
                unlock2[i].Unlock();
            }
        }



        // Cleared again in Update when the exit animation ends and no OverworldInteraction exists.
        GeneralGameController.instance.inMenu = true;
    }

    /// <summary>
    /// Uses real time, so the wait still runs when Time.timeScale is zero.
    /// </summary>
    public IEnumerator NewUpgradesAvailableScreen(float time)
    {
        yield return new WaitForSecondsRealtime(time);
        vanUpgradesAvailableScreen.gameObject.SetActive(true);
    }

    public void SetCategory(VanUpgradeCategories category)
    {
        currentSelectedCategory = category;
        SetCategoryInfo();
    }

    /// <summary>
    /// Rebuilds the whole panel for currentSelectedCategory from the controller's level and cost
    /// and the player's wallet. Texts are hidden first and shown again at the end of the frame by
    /// ShowNextFrame.
    /// </summary>
    void SetCategoryInfo()
    {
        HideAll();

        VanUpgradeRecord record = VanUpgradeController.instance.GetVanUpgradeRecord(currentSelectedCategory);
        int level = VanUpgradeController.instance.GetUpgradeLevel(currentSelectedCategory);
        // This is the price of the next level; -1 is treated below as no further level.
        currentCost = VanUpgradeController.instance.GetVanUpgradeCost(level);

        int numStars = 0;
        int numTreats = 0;
        int resetCost = 0;

        if (GameSaveDataController.instance != null)
        {
            numStars = GameSaveDataController.instance.GetAvailableStars();
            numTreats = GameSaveDataController.instance.GetTreats();
            resetCost = VanUpgradeController.instance.GetVanUpgradeCount() * treatPerUpgrade;

        }
        else
        {
            // Without a save controller, the wallet shows 999 of each and the reset costs 0, which
            // hides reset entirely further down.
            numStars = 999;
            numTreats = 999;
            resetCost = 0;
        }

        targetLevelUp = level;
        currentResetCost = resetCost;

        txt_availableStars.text = numStars.ToString();
        txt_availableTreats.text = numTreats.ToString();

        if(numTreats < resetCost)
        {
            btn_reset.SetEnabled(false);
            resetAvailable = false;
        }
        else
        {
            btn_reset.SetEnabled(true);
            resetAvailable = true;
        }

        // A cost of 0 means nothing has been bought. This overrides the affordability check above
        // and hides the reset button and its cost.
        if (resetCost == 0 )
        {
            resetContainer.SetActive(false);
            resetAvailable = false;
            btn_reset.gameObject.SetActive(false);
        }
        else
        {
            resetContainer.SetActive(true);
            btn_reset.gameObject.SetActive(true);
            txt_resetCost.text = resetCost.ToString();
        }

        if (level>0)
        {
            txt_level.gameObject.SetActive(true);
            // ShowAll never touches txt_level, so its visibility is decided only here.
            txt_level.text = "Level " + level; 
        }
        else
        {
            txt_level.gameObject.SetActive(false);
        }

        // An upgrade is available only if a next level exists, the spendable stars cover its cost,
        // and the tier checks below pass.
        if (currentCost == -1)
        {
            upgradeAvailable = false;
        }
        else
        {
            btn_lvlUp.SetEnabled(true);
            upgradeAvailable = true;
            
            if(numStars<currentCost)
            {
                upgradeAvailable = false;
            }
        }

        // At level 1 the next purchase is the second level, gated by tier 2; at level 2 the next
        // is the third, gated by tier 3.
        if (level == 1 && !tier2Unlocked)
        {
            upgradeAvailable = false;
        }
        if (level == 2 && !tier3Unlocked)
        {
            upgradeAvailable = false;
        }

        img_vanPreview.sprite = record.prevImage;
        txt_upgradeName.text = TextDatabase.GetText(record.name);
        txt_upgradeDesc.text = TextDatabase.GetText(record.description);

        //IN GAME BUTTONS - Level Up

        for (int i=0; i< record.levelsDescription.Length;i++)
        {
            // lvlPaws, levelDescriptions, prices, upgrade_stars and scalingPrice are all indexed
            // by level here, so each needs at least record.levelsDescription.Length entries.
            lvlPaws[i].transform.localScale = Vector3.one;

            levelDescriptions[i].text = TextDatabase.GetText(record.levelsDescription[i]);
            prices[i].text = VanUpgradeController.instance.GetVanUpgradeCost(i).ToString();

            // The price pulses on whichever level costs the same as the next purchase, so levels
            // that share a price pulse together.
            if (currentCost == VanUpgradeController.instance.GetVanUpgradeCost(i))
            {
                scalingPrice[i].enabled = true;
            }
            else
            {
                scalingPrice[i].enabled = false;
            }

            // Levels below the current one are owned. At level 2, indices 0 and 1 show the filled
            // paw with the price hidden, and index 2 shows its price.
            if (level > i)
            {
                lvlPaws[i].sprite = paw_lvl;
                upgrade_stars[i].SetActive(false);
                prices[i].gameObject.SetActive(false);
            }
            else
            {
                lvlPaws[i].sprite = paw_none;
                upgrade_stars[i].SetActive(true);
                prices[i].gameObject.SetActive(true);
            }

            if(VanUpgradeController.instance.GetVanComulativeUpgradeCost(level,i) > numStars)
            {
                prices[i].color = color_notEnoughStars;
            }
            else
            {
                prices[i].color = Color.white;
            }
        }

        fillBar = null;
        
        if(level>0)
        {
            for(int i=0; i<lvlPawsConnections.Length; i++)
            {
                // At level L, connections below L-1 are full and the rest are empty. At level 2,
                // connection 0 is full and connection 1 becomes fillBar.
                if (level - 1 > i)
                {
                    lvlPawsConnections[i].gameObject.SetActive(true);
                    lvlPawsConnections[i].fillAmount = 1;
                }
                else
                {
                    lvlPawsConnections[i].gameObject.SetActive(true);
                    lvlPawsConnections[i].fillAmount = 0;
                    if (fillBar == null)
                    {
                        fillBar = lvlPawsConnections[i];
                    }
                }
            }
        }
        else
        {
            for (int i = 0; i < lvlPawsConnections.Length; i++)
            {
                lvlPawsConnections[i].gameObject.SetActive(false);
            }
        }

        btn_lvlUp.ResetFill();
        btn_reset.ResetFill();
        // ShowAll runs after this frame ends, so the repainted texts reappear together.
        StartCoroutine(ShowNextFrame());
    }

    IEnumerator ShowNextFrame()
    {
        yield return new WaitForEndOfFrame();
        ShowAll();
    }

    public void DeselectAll()
    {
        for (int i = 0; i < upgrades.Length; i++)
        {
            upgrades[i].Deselect();
        }
    }

    /// <summary>
    /// Also hides txt_level, which SetCategoryInfo re-shows only when the level is above 0.
    /// </summary>
    public void HideAll()
    {
        //Hide all texts to avoid artfacts when updating
        img_vanPreview.gameObject.SetActive(false);
        txt_level.gameObject.SetActive(false);
        txt_upgradeName.gameObject.SetActive(false);
        txt_upgradeDesc.gameObject.SetActive(false);
    }

    public void ShowAll()
    {
        //Show the texts again after updating
        img_vanPreview.gameObject.SetActive(true);
        txt_upgradeName.gameObject.SetActive(true);
        txt_upgradeDesc.gameObject.SetActive(true);
    }

    /// <summary>
    /// Raised by Exit, and lowered by OnEnable and by Update once the exit animation finishes.
    /// </summary>
    public bool exit { get; set; }

    /// <summary>
    /// Three exclusive modes, in priority order: play the exit animation, count down an input
    /// block, or mirror the level-up hold into fillBar.
    /// </summary>
    void Update()
    {
        if(exit)
        {
            ExitScreen();

            //END LOGIC
            if (screenExitCounter >= screenExitDuration)
            {
                // With an OverworldInteraction present, closing the canvas is left to it;
                // otherwise the handler clears inMenu and deactivates itself.
                Player.instance.gameObject.SetActive(true);
                exit = false;
                if (OverworldInteraction.instance != null)
                {
                    OverworldInteraction.instance.ShowUpgradeCanvas(false);
                }
                else
                {
                    GeneralGameController.instance.inMenu = false;
                    gameObject.SetActive(false);
                }
            }
        }
        else
        if(blockInteractionCounter>0)
        {
            blockInteractionCounter -= Time.deltaTime;

            // The block has ended, so the panel is repainted with the new level and costs, and the
            // navigation that LevelUpConfirm or ResetConfirm turned off is restored.
            if(blockInteractionCounter <= 0)
            {
                SetCategoryInfo();
                EventSystem.current.sendNavigationEvents = true;

                lockSelectedUpgrade = false;
            }
        }
        else
        {
            // A positive fill means the level-up button is being held. The connection bar follows
            // it, and the category selection is locked meanwhile.
            if(btn_lvlUp.fillAmount>0)
            {
                if(fillBar!=null)
                { 
                    fillBar.fillAmount = btn_lvlUp.fillAmount;
                }

                lockSelectedUpgrade = true;
            }
            else
            {
                if (fillBar != null)
                {
                    fillBar.fillAmount = 0;
                }

                if (blockInteractionCounter<=0)
                {
                    lockSelectedUpgrade = false;
                }
            }
        }
    }

    /// <summary>
    /// Called from UI_vanUpgradeCategory.OnPointerDown. When no upgrade is available it shows
    /// CantLevelChat instead of a modal.
    /// </summary>
    public void LevelUpCheck()
    {
        if (inModal || blockInteractionCounter > 0)
            return;

        if (upgradeAvailable)
        {
            LevelUpModal();
            return;
        }
        else
        {
            CantLevelChat.SetActive(true);
        }
    }

    public void LevelUpModal()
    {
        if (inModal || blockInteractionCounter > 0)
            return;

        ModalHandler.instance.CreateModal();
        // The message is a random entry of texts resolved through TextDatabase; Yes runs
        // LevelUpConfirm and No runs CancelModal.
        ModalHandler.instance.SetMessage(TextDatabase.GetText(texts[Random.Range(0, texts.Length)]));
        ModalHandler.instance.SetOption1Text("Yes");
        ModalHandler.instance.SetOption2Text("No");

        ModalHandler.instance.SetButton1Action(() =>
        {
            LevelUpConfirm();
        });

        ModalHandler.instance.SetButton2Action(() =>
        {
            CancelModal();
        });

        inModal = true;
    }

    /// <summary>
    /// Used by both the Yes and No paths. It blocks input for 0.2 s, and WaitAFew keeps inModal set
    /// for three more frames before returning focus to selectedCategory for controller navigation.
    /// </summary>
    void CancelModal()
    {
        blockInteractionCounter = 0.2f;
        ModalHandler.instance.RemoveModalWindow();
        StartCoroutine(WaitAFew());
    }

    IEnumerator WaitAFew()
    {
        blockInteractionCounter = 0.2f;
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        inModal = false;

        EventSystem.current.SetSelectedGameObject(selectedCategory);
    }

    /// <summary>
    /// Order matters here. CancelModal, together with WaitAFew's synchronous start, sets a 0.2 s
    /// block, and the assignment below then replaces it with the full duration.
    /// </summary>
    public void LevelUpConfirm()
    {
        if (blockInteractionCounter > 0)
            return;

        CancelModal();

        // The level itself is applied only after DelayLevelUp's wait, while the paw and fanfare
        // play at once.
        StartCoroutine(DelayLevelUp());

        btn_lvlUp.ResetFill();
        btn_lvlUp.SetEnabled(false);
        btn_reset.SetEnabled(false);
        EventSystem.current.sendNavigationEvents = false;
        // With the UI_vanLevelUp defaults, this is 4 + 0.3 + 1.5 = 5.8 s, after which Update
        // repaints the panel.
        blockInteractionCounter = vanLevelUpScreen.screenDuration + vanResetScreen.screenExitDuration + levelUpDelay;

        // targetLevelUp is the zero-based index of the level being bought. The check skips the paw
        // animation when that index is past the end of scalingIntro.
        if (scalingIntro.Length > targetLevelUp)
        {
            lvlPaws[targetLevelUp].sprite = paw_lvl;
            scalingIntro[targetLevelUp].enabled = true;
        }

        if(LvlUpFanfare!=null)
        {
            LvlUpFanfare.transform.position = lvlPaws[targetLevelUp].transform.position;
            LvlUpFanfare.SetActive(true);
        }
    }

    /// <summary>
    /// Unlike LevelUpCheck, an unavailable reset gives no feedback.
    /// </summary>
    public void ResetCheck()
    {
        if (inModal || blockInteractionCounter > 0)
            return;

        if (resetAvailable)
        {
            ResetModal();
            return;
        }
    }

    void ResetModal()
    {
        if (inModal || blockInteractionCounter > 0)
            return;

        ModalHandler.instance.CreateModal();
        ModalHandler.instance.SetMessage(texts[Random.Range(0, texts.Length)]);
        ModalHandler.instance.SetOption1Text("Yes");
        ModalHandler.instance.SetOption2Text("No");

        ModalHandler.instance.SetButton1Action(() =>
        {
            ResetConfirm();
        });

        ModalHandler.instance.SetButton2Action(() =>
        {
            CancelModal();
            
        });

        inModal = true;
    }

    /// <summary>
    /// The reset is applied immediately, with no delay like the level-up has. Update repaints the
    /// panel once more when the block set below runs out.
    /// </summary>
    public void ResetConfirm()
    {
        if (blockInteractionCounter > 0)
            return;

        CancelModal();

        ResetUpgrades();

        btn_reset.ResetFill();
        btn_lvlUp.SetEnabled(false);
        btn_reset.SetEnabled(false);
        EventSystem.current.sendNavigationEvents = false;
        blockInteractionCounter = vanResetScreen.screenDuration + vanResetScreen.screenExitDuration + levelUpDelay;
    }

    /// <summary>
    /// Waits 1.5 scaled seconds, the same figure as levelUpDelay's default, which is part of the
    /// block set in LevelUpConfirm.
    /// </summary>
    IEnumerator DelayLevelUp()
    {
        yield return new WaitForSeconds(1.5f);
        btn_lvlUp.ResetFill();
        LevelUp();
    }

    //SCREEN ANIMATION

    public void Exit()
    {
        // Exit is ignored while a modal is open or input is blocked, so an upgrade animation
        // cannot be cut short.
        if (inModal)
            return;

        if (blockInteractionCounter > 0)
            return;

        if (!exit)
        {
            exit = true;
            Player.instance.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Called once per frame while exit is set. The linear time reaches 1 at screenExitDuration
    /// (0.15 s of 0.3 gives 0.5 before easing), and Lerp clamps anything beyond 1.
    /// </summary>
    public void ExitScreen()
    {
        screenExitCounter += Time.deltaTime;

        float normalizedTime = (screenExitCounter) / screenExitDuration;
        normalizedTime = Easing.Ease(normalizedTime, ease);
        img_character.color = Color.Lerp(Color.white, Color.clear, normalizedTime);
        img_bg.color = Color.Lerp(color_bg, Color.clear, normalizedTime);
            
        container_stuff.transform.localScale = Vector3.Lerp(Vector3.one, new Vector3(1,0,1), normalizedTime);
    }



    /// <summary>
    /// currentCost still holds the price computed by SetCategoryInfo before the upgrade, so the
    /// stars removed are the price of the level just bought.
    /// </summary>
    void LevelUp()
    {
        vanLevelUpScreen.SetUpgrade(currentSelectedCategory);
        vanLevelUpScreen.gameObject.SetActive(true);

        VanUpgradeController.instance.Upgrade(currentSelectedCategory);

        RefreshUpgrades();

        if (GameSaveDataController.instance != null)
        {
            GameSaveDataController.instance.RemoveStars(currentCost);
        }

        if(VanUpgradeController.instance!=null)
        {
            VanUpgradeController.instance.SaveVanUpgrades();
        }

        if (UIOverworld.instance != null)
        {
            UIOverworld.instance.UpdateCurrency();
        }
    }

    /// <summary>
    /// Charges currentResetCost as captured by the last SetCategoryInfo, then calls SetCategoryInfo
    /// again so the panel shows level 0 right away.
    /// </summary>
    void ResetUpgrades()
    {
        if (GameSaveDataController.instance != null)
        {
            GameSaveDataController.instance.RemoveTreats(currentResetCost);
        }

        vanResetScreen.gameObject.SetActive(true);

        VanUpgradeController.instance.ResetVanUpgrades();

        RefreshUpgrades();

        SetCategoryInfo();

        if (VanUpgradeController.instance != null)
        {
            VanUpgradeController.instance.SaveVanUpgrades();
        }

        if (UIOverworld.instance != null)
        {
            UIOverworld.instance.UpdateCurrency();
        }

        Debug.Log("Reset");
    }

    /// <summary>
    /// Each category button re-reads its level and repaints its icons, so bought or reset levels
    /// show outside the detail panel too.
    /// </summary>
    void RefreshUpgrades()
    {
        
        for (int i = 0; i < upgrades.Length; i++)
        {
            upgrades[i].GetUpgrade();
        }
    }

}
