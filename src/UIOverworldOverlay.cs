/*
 * Shows the level-info overlay on the overworld for one chosen world and level. SetLevel stores
 * the choice, and enabling the object runs OnEnable, which resets the exit animation, fills the
 * panel through LoadInfo and marks the overworld as interacting. LoadInfo fills the text, quest
 * and star widgets right away from the world, item and save databases, while the splash and
 * enemy-preview sprites arrive later through an Addressables callback and a coroutine.
 * ConfirmEntry, SetUpQuestTeam and Cancel each set the shared exit flag once, and Update then
 * plays ExitEffect every frame until screenExitDuration has passed and deactivates the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;


public class UIOverworldOverlay : MonoBehaviour
{
    /// <summary>
    /// Written only by SetLevel and read by LoadInfo during OnEnable, so SetLevel has to run before
    /// the object is enabled or the panel shows the previous selection.
    /// </summary>
    private GameWorlds selectedWorld;
    private GameLevels selectedLevel;
    public MultiplayerJoin multiplayerJoinHandler;

    [Space(10)]
    public GameObject overlayContainer;
    public Image img_levelSplash;
    public Image img_levelEnemies;
    public Image img_blackLoading;
    public Image img_fade;
    public Text txt_levelName;
    public Text txt_levelDetails;
    public Transform enemyPreviewContainer;

    [Space(10), Header("Quests")]
    public GameObject questArea;
    public Text txt_questGiver;
    public Image img_npc;
    public Image[] img_dogs;
    public Image completedQuest;
    public Image imt_questItem;

    [Space(10)]
    public Sprite emptyStar, filledStar, checkCompleted;
    public Image[] stars;
    public Text[] starRequirements;
    public Image[] starCheckboxes;


    [Space(10)]
    public Image img_bg;
    public Color bgColor;

    [Space(10)]
    public GameObject button_legend;
    public GameObject btn_back;
    public GameObject btn_quest;
    public GameObject btn_confirm;

    public GameObject[] otherObjectsToHide;

    private List<GameObject> previewList = new List<GameObject>();
    public float screenExitDuration = .2f;
    EaseTransition ease = EaseTransition.SineEaseIn;
    /// <summary>
    /// Seconds of exit animation played so far; OnEnable zeroes it and ExitEffect advances it.
    /// </summary>
    private float screenExitCounter;

    /// <summary>
    /// Set once by ConfirmEntry, SetUpQuestTeam or Cancel; while true, Update animates the exit and
    /// those three methods do nothing.
    /// </summary>
    private bool exit;
    /// <summary>
    /// Marks the exit as coming from Cancel, so the overworld legend is shown again when the
    /// animation ends.
    /// </summary>
    private bool canceled;

    /// <summary>
    /// Undoes any collapse left by an earlier exit by restoring the full background color and unit
    /// scale before the panel is filled again.
    /// </summary>
    private void OnEnable()
    {
        screenExitCounter = 0;
        img_bg.color = bgColor;
        overlayContainer.transform.localScale = Vector3.one;
        for (int i = 0; i < otherObjectsToHide.Length; i++)
        {
            otherObjectsToHide[i].transform.localScale = Vector3.one;
        }
        // Reads selectedWorld and selectedLevel, which SetLevel must already have set.
        LoadInfo();
        OverworldInteraction.instance.interacting = true;
        multiplayerJoinHandler.Setup();
        UIOverworld.instance.ShowDogsEquip(true);
        HideLegend();
    }

    public void SetLevel(GameWorlds world, GameLevels level)
    {
        this.selectedWorld = world;
        this.selectedLevel = level;
    }


    void LoadInfo()
    {
        // The record supplies the splash address, the texts, the enemy preview and the star
        // descriptions used below.
        LevelRecord lr = WorldDatabase.instance.GetLevelRecord(selectedWorld, selectedLevel);
        // The black loading image covers the splash until OnSplashImage swaps it for the fade
        // image; when the splash key is invalid or the load fails, the black image stays.
        img_blackLoading.gameObject.SetActive(true);
        img_fade.gameObject.SetActive(false);

        if (lr.loadingSplashAddress.RuntimeKeyIsValid())
        {
            // The load finishes asynchronously, so the rest of LoadInfo runs before the sprite
            // arrives.
            Addressables.LoadAssetAsync<Sprite>(lr.loadingSplashAddress).Completed += OnSplashImage;
        }

        txt_levelName.text = TextDatabase.GetText(lr.levelName);
        txt_levelDetails.text = TextDatabase.GetText(lr.levelDescription);


        FillEnemyPreview(lr);


        QuestRecord qr = WorldDatabase.instance.GetQuestRecord(selectedWorld, selectedLevel);

        // The quest area and quest button are shown only when the level has a quest and its quest
        // giver's level is already visited; every other case hides both.
        if(qr != null)
        {
            if(WorldDatabase.instance.IsLevelVisited(selectedWorld, qr.questGiver))
            {
                questArea.SetActive(true);
                btn_quest.SetActive(true);
                // Slots whose condition is DogRace.none are hidden. The img_dogs array must be at
                // least as long as qr.conditions.
                for(int i = 0; i < qr.conditions.Length; i++)
                {
                    img_dogs[i].gameObject.SetActive(qr.conditions[i] != DogRace.none);
                    if(qr.conditions[i] != DogRace.none)
                    {
                        img_dogs[i].sprite = DogListPassive.instance.GetDog(qr.conditions[i]).img_dogIcon;
                    }
                }

                txt_questGiver.text = TextDatabase.GetText(qr.questName);
                img_npc.sprite = qr.questImage;


                ItemRecord ir = ItemDatabase.instance.GetItemRecord(qr.itemType);
                imt_questItem.sprite = ir.itemImage;

                // The completed marker shows only once the save data records this level's quest as
                // complete.
                if(GameSaveDataController.instance.IsQuestComplete(selectedWorld, selectedLevel))
                {
                    completedQuest.gameObject.SetActive(true);
                }
                else
                {
                    completedQuest.gameObject.SetActive(false);
                }
            }
            else
            {
                questArea.SetActive(false);
                btn_quest.SetActive(false);
            }
        }
        else
        {
            questArea.SetActive(false);
            btn_quest.SetActive(false);
        }


        // The star section is skipped when there is no save controller instance.
        if(GameSaveDataController.instance != null)
        {
            int stars = GameSaveDataController.instance.GetStarsInLevel(selectedWorld, selectedLevel);
            // Stars are filled in order: with 2 earned stars and 3 slots, slots 0 and 1 get
            // filledStar with their checkbox shown, and slot 2 gets emptyStar with its checkbox
            // hidden.
            for(int i = 0; i < this.stars.Length; i++)
            {
                if(i < stars)
                {
                    this.stars[i].sprite = filledStar;
                    starCheckboxes[i].gameObject.SetActive(true);
                }
                else
                {
                    this.stars[i].sprite = emptyStar;
                    starCheckboxes[i].gameObject.SetActive(false);
                }
            }

            // starRequirements must be at least as long as lr.starsDescription, since it is
            // indexed by that array's length.
            for(int i = 0; i < lr.starsDescription.Length; i++)
            {
                starRequirements[i].text = TextDatabase.GetText(lr.starsDescription[i]);
            }
        }
    }

    /// <summary>
    /// Addressables callback for the splash load; on failure nothing changes, so the black loading
    /// image remains.
    /// </summary>
    void OnSplashImage(AsyncOperationHandle<Sprite> handle)
    {
        if (handle.Status == AsyncOperationStatus.Succeeded)
        {
            Sprite spr = handle.Result;
            img_levelSplash.sprite = spr;
            img_fade.gameObject.SetActive(true);
            img_blackLoading.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Clears and hides the enemy preview first, so a preview from a previously shown level never
    /// stays while the new sprite loads or when none loads.
    /// </summary>
    void FillEnemyPreview(LevelRecord lr)
    {
        img_levelEnemies.sprite = null;
        img_levelEnemies.gameObject.SetActive(false);
        StartCoroutine(FillPreview(lr));
        
    }

    /// <summary>
    /// A level not yet visited shows the new-enemies preview, falling back to the regular preview
    /// when that key is invalid; a visited level shows only the regular preview. Each load is
    /// awaited, and the image is shown only when the load succeeds.
    /// </summary>
    IEnumerator FillPreview(LevelRecord lr)
    {
        if(lr.visited == false)
        {
            if(lr.newEnemiesPreviewAdress.RuntimeKeyIsValid())
            {
                var handle = Addressables.LoadAssetAsync<Sprite>(lr.newEnemiesPreviewAdress);
                yield return handle;

                if(handle.Status == AsyncOperationStatus.Succeeded)
                {
                    img_levelEnemies.sprite = handle.Result;
                    img_levelEnemies.gameObject.SetActive(true);
                }
            }
            else
            {
                if (lr.enemiesPreviewAdress.RuntimeKeyIsValid())
                {
                    var handle = Addressables.LoadAssetAsync<Sprite>(lr.enemiesPreviewAdress);
                    yield return handle;

                    if (handle.Status == AsyncOperationStatus.Succeeded)
                    {
                        img_levelEnemies.sprite = handle.Result;
                        img_levelEnemies.gameObject.SetActive(true);
                    }
                }
            }
        }
        else
        {
            if (lr.enemiesPreviewAdress.RuntimeKeyIsValid())
            {
                var handle = Addressables.LoadAssetAsync<Sprite>(lr.enemiesPreviewAdress);
                yield return handle;

                if (handle.Status == AsyncOperationStatus.Succeeded)
                {
                    img_levelEnemies.sprite = handle.Result;
                    img_levelEnemies.gameObject.SetActive(true);
                }
            }
        }

        yield return new WaitForEndOfFrame();
    }

    public void ShowLegend()
    {
        button_legend.SetActive(true);
    }

    public void HideLegend()
    {
        button_legend.SetActive(false);
    }

    /// <summary>
    /// Runs the exit animation while exit is set; once screenExitCounter reaches screenExitDuration
    /// it clears both flags, tells UIOverworld the level info is closed and deactivates this
    /// object.
    /// </summary>
    private void Update()
    {
        if(exit)
        {
            ExitEffect();
            if (screenExitCounter >= screenExitDuration)
            {
                if (canceled)
                {
                    UIOverworld.instance.ShowLegend();
                }

                canceled = false;
                exit = false;
                UIOverworld.instance.showingLevelInfo = false;
                gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Calls EnterLevel at once, while the exit animation plays; the guard makes repeated presses
    /// do nothing.
    /// </summary>
    public void ConfirmEntry()
    {
        if (exit == false)
        {
            exit = true;
            OverworldInteraction.instance.interacting = false;
            OverworldHandler.instance.EnterLevel();
        }
    }

    /// <summary>
    /// Same as ConfirmEntry, but applies the quest passives for the selected world and level before
    /// entering.
    /// </summary>
    public void SetUpQuestTeam()
    {
        if (exit == false)
        {
            exit = true;
            DogEquipHandler.instance.SetQuestPassives(selectedWorld, selectedLevel);
            OverworldInteraction.instance.interacting = false;
            OverworldHandler.instance.EnterLevel();
        }
    }

    /// <summary>
    /// Only releases interaction and starts the exit, without entering a level; canceled makes
    /// Update show the overworld legend when the animation ends.
    /// </summary>
    public void Cancel()
    {
        if(exit == false)
        {
            OverworldInteraction.instance.interacting = false;
            canceled = true;
            exit = true;

        }
    }

    /// <summary>
    /// Advances the counter by one frame and eases the 0-to-1 progress; with screenExitDuration
    /// 0.2, after 0.1 s the raw progress is 0.5. The background fades to clear and the Y scale of
    /// the container and every extra object falls to 0, with Lerp clamping any progress past 1.
    /// </summary>
    public void ExitEffect()
    {
        screenExitCounter += Time.deltaTime;
        float perc = screenExitCounter / screenExitDuration;
        perc = Easing.Ease(perc, ease);

        img_bg.color = Color.Lerp(bgColor, Color.clear, perc);
        overlayContainer.transform.localScale = Vector3.Lerp(Vector3.one, new Vector3(1, 0, 1), perc);
        for (int i = 0; i < otherObjectsToHide.Length; i++)
        {
            otherObjectsToHide[i].transform.localScale = Vector3.Lerp(Vector3.one, new Vector3(1, 0, 1), perc);

        }
    }

    
}
