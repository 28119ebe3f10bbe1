/*
 * Runs the overworld level preview panel. SetLevel passes the chosen world and level to the info
 * and equip sub-panels and plays a sound. ShowInfo opens the panel. ConfirmEntry saves the dog
 * loadout, then enters the level, or restarts the current level when no OverworldInteraction
 * exists. Cancel starts a timed collapse that Update drives each frame through ExitEffect; once
 * the counter reaches screenExitDuration, the panel hides and the overworld interaction lock is
 * released. While inScreen is set, Cancel, ConfirmEntry and ShowSidequestScreen do nothing, and
 * the exit flag likewise blocks opening and confirming during the collapse.
 */
using UnityEngine;
using UnityEngine.UI;
using FMODUnity;

public class UI_OverworldLevelPreview : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake; the quest preview and the dog info preview reach this panel through it.
    /// </summary>
    public static UI_OverworldLevelPreview instance;
    public Transform infoPanel;
    public UI_OverworldLevelPreview_equipHandler equipHandler;
    public UI_OverworldLevelPreview_levelInfo levelInfo;
    public GameObject turretOrderScreen;
    public GameObject SidequestScreen;
    /// <summary>
    /// Set when the turret order or sidequest screen opens; the quest preview's Cancel clears it
    /// again.
    /// </summary>
    public bool inScreen {get;set;}
    public float screenExitDuration = 0.2f;
    EaseTransition ease = EaseTransition.SineEaseIn;
    GameWorlds selectedWorld;
    GameLevels selectedLevel;
    Vector2 startingScale = new Vector2(1,0);

    public Material mat_ui_silhouette;

    [Header("SFX")]
    [EventRef]
    public string sfx_startLevel;

    float screenExitCounter;
    bool exit;
    bool canceled;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if(exit)
        {
            ExitEffect();
            if(screenExitCounter >= screenExitDuration)
            {
                // Only a user cancel brings the legend back; canceled and exit are then reset so
                // the next exit starts clean.
                if(canceled)
                {
                    UIOverworld.instance.ShowLegend();
                }
                canceled = false;
                exit = false;
                
                if(OverworldInteraction.instance != null)
                {
                    UIOverworld.instance.showingLevelInfo = false;
                    OverworldInteraction.instance.interacting = false;
                }

                // Hidden only after the collapse has run, so the shrink is visible first.
                infoPanel.gameObject.SetActive(false);
            }
        }
    }

    public void SetLevel(GameWorlds world, GameLevels level)
    {
        selectedWorld = world;
        selectedLevel = level;
        levelInfo.SetLevel(world, level);
        equipHandler.SetLevel(world, level);
        SoundEffectsHandler.instance.Play2DSfx(sfx_startLevel);
    }

    /// <summary>
    /// Expands the window
    /// </summary>
    public void ShowInfo()
    {
        if(!exit)
        {
            infoPanel.gameObject.SetActive(true);
            // ExitEffect leaves the panel squashed to zero height, so the scale must be reset here
            // or a reopened panel would stay invisible.
            infoPanel.localScale = Vector3.one;
            if(OverworldInteraction.instance != null)
            {
                OverworldInteraction.instance.interacting = true;
            }
        }
    }

    public void ShowTurretOrderScreen()
    {
        if(exit)
        return;
        // Unlike ShowSidequestScreen, this does not check inScreen, so it opens even while another
        // sub-screen is showing.
        turretOrderScreen.SetActive(true);
        inScreen = true;
    }

    public void ShowSidequestScreen()
    {
        if(inScreen)
        return;
        if(exit)
        return;
        if(!levelInfo.hasQuest)
        return;
        SidequestScreen.SetActive(true);
        inScreen = true;
    }

    /// <summary>
    /// Starts the game/level
    /// </summary>
    public void ConfirmEntry()
    {
        if(inScreen)
        return;
        
        if(!exit)
        {
            // The loadout is saved before either path leaves the panel.
            DogEquipHandler.instance.SaveDogData();

            if(OverworldInteraction.instance != null)
            {
                OverworldInteraction.instance.interacting = false;
                OverworldHandler.instance.EnterLevel();
            }
            else
            {
                GeneralGameController.instance.RestartLevel();
            }
            
        }      
    }

    // Restores the previus dog selected dog values
    public void BackToReality()
    {
        // Reselects equipHandler.currentSelectedDog, so the equip panel shows that dog's values
        // again.
        equipHandler.SelectDogSlot(equipHandler.currentSelectedDog);
    }
    
    public void Cancel()
    {
        if(inScreen)
        return;

        // Ignored while the dog picker is choosing, so the back input stays with the picker.
        if(equipHandler.choosing)
        {
            return;
        }

        if(!exit)
        {
            if(OverworldInteraction.instance != null)
            {
                OverworldInteraction.instance.interacting = false;

                // The counter restarts from zero so that Update plays the collapse from full size.
                screenExitCounter = 0;
                canceled = true;
                exit = true;
            }
            else
            {
                // Without an overworld there is no collapse: the panel hides at once and control
                // goes to UIDefeatedScreen, if one exists.
                if(UIDefeatedScreen.instance != null)
                {
                    UIDefeatedScreen.instance.BackToReality();
                    infoPanel.gameObject.SetActive(false);
                }
            }
        }
    }

    public void ExitEffect()
    {
        screenExitCounter += Time.unscaledDeltaTime;

        // Example: with screenExitDuration 0.2 and a counter of 0.1, progress is 0.5 before
        // easing. On the last frame progress can pass 1, and Vector3.Lerp clamps it, so the Y
        // scale ends at 0.
        float progress = screenExitCounter / screenExitDuration;
        progress = Easing.Ease(progress, ease);

        infoPanel.localScale = Vector3.Lerp(Vector3.one, new Vector3(1,0,1), progress);
    }
}
