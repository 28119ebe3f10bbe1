/*
 * Fills the level preview's info panel for one world and level each time SetLevel runs. It sets
 * the texts, the mission type, the quest badge, the star objectives and the rescue-dog picture
 * from WorldDatabase and the save singletons. The preview image loads asynchronously through
 * Addressables, and a request counter makes sure only the latest SetLevel's image is applied.
 * CagesPerWorld supplies the cage sprites for each world used in the trapped-dog picture.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;

public class UI_OverworldLevelPreview_levelInfo : MonoBehaviour
{
    [Header("Level Info")]
    public Image img_levelPreview;
    public GameObject loading_preview;
    public GameObject loading_fade;

    public Text txt_levelName;
    public Text txt_missionType;
    public Image img_missionType;
    public Text txt_levelDescription;

    public GameObject defenseMissionPreview;
    public GameObject attackMissionPreview;
    public GameObject firewall_vital;

    [Header("Objectives")]
    public GameObject ObjectivesSection;
    public GameObject objectives_container;
    public GameObject stars_container;
    public GameObject levelUp_container;
    public GameObject dogTrapped_container;
    public Image img_trappedDog;
    public Image img_cageBack;
    public Image img_cageFront;

    public GameObject dogRescued_container;
    public Image img_rescuedDog;

    public CagesPerWorld[] cages;
    public GameObject[] stars;
    public GameObject[] objectiveChecks;
    public Text[] txt_objectiveDesciptions;
    public Text txt_extraDescription;

    [Header("Quests")]
    public GameObject questContainer;
    public Image img_questIcon;
    public bool hasQuest;
    public UI_OverworldLevelPreview_QuestPreview questPreview;

    GameWorlds selectedWorld;
    GameLevels selectedLevel;
    /// <summary>
    /// Goes up by one on every LoadInfo, and each load callback keeps its own number. For example,
    /// SetLevel A takes request 1 and SetLevel B takes request 2; if A's sprite arrives afterwards,
    /// 1 differs from 2 and A's sprite is dropped.
    /// </summary>
    int previewRequest;

    public void SetLevel(GameWorlds world, GameLevels level)
    {
        selectedWorld = world;
        selectedLevel = level;
        LoadInfo();
    }
    void LoadInfo()
    {
        LevelRecord record = WorldDatabase.instance.GetLevelRecord(selectedWorld, selectedLevel);

        // The loading indicator stays on, and the fade stays off, until a load succeeds. If no
        // address key is valid, the indicator is never hidden.
        loading_preview.SetActive(true);
        loading_fade.gameObject.SetActive(false);
        int request = ++previewRequest;
        // Levels not yet visited use newEnemiesPreviewAdress first and fall back to
        // enemiesPreviewAdress. Visited levels use only enemiesPreviewAdress.
        if (!record.visited)
        {
            if(record.newEnemiesPreviewAdress.RuntimeKeyIsValid())
            {
                Addressables.LoadAssetAsync<Sprite>(record.newEnemiesPreviewAdress).Completed += h => { if (request == previewRequest) OnSplashImage(h); };
            }
            else if(record.enemiesPreviewAdress.RuntimeKeyIsValid())
            {
                Addressables.LoadAssetAsync<Sprite>(record.enemiesPreviewAdress).Completed += h => { if (request == previewRequest) OnSplashImage(h); };
            }
        }
        else if(record.enemiesPreviewAdress.RuntimeKeyIsValid())
        {
            Addressables.LoadAssetAsync<Sprite>(record.enemiesPreviewAdress).Completed += h => { if (request == previewRequest) OnSplashImage(h); };
        }

        txt_levelName.text = TextDatabase.GetText(record.levelName);
        txt_levelDescription.text = TextDatabase.GetText(record.levelDescription);

        // levelType.attack turns on defenseMissionPreview; every other level type turns on
        // attackMissionPreview.
        if(record.levelType == levelType.attack)
        {
            defenseMissionPreview.gameObject.SetActive(true);
            attackMissionPreview.gameObject.SetActive(false);

        }
        else
        {
            defenseMissionPreview.gameObject.SetActive(false);
            attackMissionPreview.gameObject.SetActive(true);
        }

        if(selectedWorld == GameWorlds.FirstUplink && selectedLevel == GameLevels.level5)
        {
            firewall_vital.SetActive(true);
        }
        else
        {
            firewall_vital.SetActive(false);
        }

        // hasQuest is reset on every load so ShowQuestInfo matches the level on screen. A quest is
        // shown only once its questGiver level in the same world has been visited.
        hasQuest = false;
        QuestRecord quest = WorldDatabase.instance.GetQuestRecord(selectedWorld, selectedLevel);
        if(quest != null)
        {
            if (WorldDatabase.instance.IsLevelVisited(selectedWorld, quest.questGiver))
            {
                ItemRecord itemRecord = ItemDatabase.instance.GetItemRecord(quest.itemType);
                img_questIcon.sprite = itemRecord.itemImage;
                questContainer.SetActive(true);
                hasQuest = true;
                questPreview.SetQuestRecord(quest);
            }
            else
            {
                questContainer.SetActive(false);
            }
        }
        else
        {
            questContainer.SetActive(false);
        }

        // Levels with star descriptions show objectives and stars. Levels without them show the
        // level-up block and the flavor text instead.
        if(record.starsDescription.Length != 0)
        {
            stars_container.SetActive(true);
            objectives_container.SetActive(true);
            txt_extraDescription.gameObject.SetActive(false);
            levelUp_container.SetActive(false);

            dogTrapped_container.SetActive(false);
            dogRescued_container.SetActive(false);

            if (GameSaveDataController.instance != null)
            {
                int starsInLevel = GameSaveDataController.instance.GetStarsInLevel(selectedWorld, selectedLevel);

                // Star i and its check are shown when i is below the earned count; for example, 2
                // stars earned lights the first two. objectiveChecks needs at least as many
                // entries as stars, and the description texts need as many as starsDescription.
                for (int i = 0; i < stars.Length; i++)
                {
                    if (i < starsInLevel)
                    {
                        stars[i].gameObject.SetActive(true);
                        objectiveChecks[i].gameObject.SetActive(true);
                    }
                    else
                    {
                        stars[i].gameObject.SetActive(false);
                        objectiveChecks[i].gameObject.SetActive(false);
                    }
                }

                for (int i = 0; i < record.starsDescription.Length; i++)
                {
                    txt_objectiveDesciptions[i].text = TextDatabase.GetText(record.starsDescription[i]);
                }

            }

            if (DogOrderRescueSpot.instance != null)
            {
                // The rescue dog is looked up in the passive list first and in the super list if
                // it is not found there.
                DogRace dogRescue = DogOrderRescueSpot.instance.GetDogRescue(selectedWorld, selectedLevel);

                if (dogRescue != DogRace.none)
                {
                    DogRecord dogRecord = DogListPassive.instance.GetDog(dogRescue);
                    if(dogRecord == null)
                    {
                        dogRecord = DogListSuper.instance.GetDog(dogRescue);
                    }


                    // An unlocked rescue dog shows the rescued picture; otherwise the trapped
                    // picture is shown with the cage sprites of the selected world. If several
                    // cages match that world, the last one wins. Both branches return at once.
                    if (DogDataSave.instance.IsDogUnlocked(dogRescue))
                    {
                        img_rescuedDog.sprite = dogRecord.img_newDog;
                        dogRescued_container.SetActive(true);
                        return;
                    }
                    else
                    {
                        for (int i = 0; i < cages.Length; i++)
                        {
                            if (cages[i].world == selectedWorld)
                            {
                                img_cageBack.sprite = cages[i].sprite_back;
                                img_cageFront.sprite = cages[i].sprite_front;
                            }
                        }
                        img_trappedDog.sprite = dogRecord.img_trappedDog;
                        dogTrapped_container.SetActive(true);
                        return;
                    }
                }
            }
        }
        else
        {
            stars_container.SetActive(false);
            objectives_container.SetActive(false);
            levelUp_container.SetActive(true);

            dogTrapped_container.SetActive(false);
            dogRescued_container.SetActive(false);

            txt_extraDescription.gameObject.SetActive(true);
            txt_extraDescription.text = TextDatabase.GetText(record.flavorText);


        }
    }

    public void ShowQuestInfo()
    {
        if (hasQuest)
        {
            questPreview.Show();
        }
    }

    /// <summary>
    /// Changes the sprite and hides the loading indicator only when the load succeeded; after a
    /// failed load the indicator stays visible.
    /// </summary>
    void OnSplashImage(AsyncOperationHandle<Sprite> handle)
    {
        try
        {
            if (handle.Status == AsyncOperationStatus.Succeeded)
            {
                Sprite asset = handle.Result;
                img_levelPreview.sprite = asset;
                loading_fade.gameObject.SetActive(true);
                loading_preview.gameObject.SetActive(false);
            }
        }
        catch(System.Exception)
        {
            
        }
    }
}

/// <summary>
/// Serializable so the cages array can be filled in the inspector, one entry per world.
/// </summary>
[System.Serializable]
public class CagesPerWorld
{
    public GameWorlds world;
    public Sprite sprite_back;
    public Sprite sprite_front;
}
