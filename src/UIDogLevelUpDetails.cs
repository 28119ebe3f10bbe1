/*
 * Drives the dog level-up details panel. It shows a dog's race, name and skill, the per-level
 * descriptions and prices, and paws for the levels reached, and it decides whether the player's
 * treats cover the next level. Confirming through a Yes/No modal plays the animations, waits
 * levelUpDelay seconds, then calls LevelUp, which raises the saved level, removes the treats and
 * shows the level-up screen. blockInteractionCounter counts down in Update to keep buttons and
 * navigation disabled, and when it reaches zero the panel reloads through SetDogInfo. The dog's
 * animation prefab is loaded through Addressables and placed under imageGoesHere.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;

public class UIDogLevelUpDetails : MonoBehaviour
{
    public static UIDogLevelUpDetails instance;

    [Header("Editor variables")]
    public GameObject DetailsContainer;
    public GameObject imageGoesHere;

    public Text txt_type;
    public Text txt_name;
    public Text txt_skillName;
    public Text txt_skillDesc;
    public ParticleSystem particles_lvlUp;
    public RectTransform cursorFill;
    public Color color_notEnoughTreats = Color.red;

    [Space(10)]
    public Image[] lvlPaws;
    public Image[] lvlPawsConnections;
    public Text[] levelDescriptions;
    public Text[] prices;
    public Image[] treatImgs;
    public TimedScale[] scalingIntro; 
    public ContinuousScaleBeat[] scalingPrice;
    public GameObject LvlUpFanfare;

    [Space(10)]
    public Sprite paw_none;
    public Sprite paw_lvl;

    public UIIngameButtons btn_lvlUp;
    public UIIngameButtons btn_back;
    public UIDogLevelUp dogLevelUpScreen;

    public Text txt_treats;
    public GameObject CantLevelChat;

    public string[] texts;

    UIDogAnimation animation;
    /// <summary>
    /// Seconds from confirming to LevelUp; also part of the total block time set in LevelUpConfirm.
    /// </summary>
    float levelUpDelay = 1.5f;
    float blockInteractionCounter;
    /// <summary>
    /// Used as the paw index to light for dogs that are always unlocked.
    /// </summary>
    int maxLevels = 3;
    int currentUpgradeCost;
    int targetLevelUp;
    Image fillBar;

    public DogRace selectedDogRace;
    bool inModal;

    bool levelUpAvailable = false;

    void Awake()
    {
        instance = this;
    }


    private void OnEnable()
    {
        StartCoroutine(WaitOneFrame());
    }

    IEnumerator WaitOneFrame()
    {
        yield return new WaitForEndOfFrame();
        // Reselects the dog shown last, or the first entry of dogOrder when none has been shown
        // yet.
        if (selectedDogRace != DogRace.none)
        {
            
            UIDogListHandler.instance.SetSelectedRecord(selectedDogRace);

            

        }
        else
        {
            UIDogListHandler.instance.SetSelectedRecord(UIDogListHandler.instance.dogOrder[0]);
            
        }
    }

    

    // Update is called once per frame
    void Update()
    {

        // While the counter runs, the buttons are disabled again every frame. On the frame it
        // crosses zero they are re-enabled and the panel reloads with the dog's new level.
        if(blockInteractionCounter > 0)
        {
            blockInteractionCounter -= Time.deltaTime;

            btn_lvlUp.SetEnabled(false);
            btn_back.SetEnabled(false);

            if (blockInteractionCounter <= 0)
            {
                btn_lvlUp.SetEnabled();
                btn_back.SetEnabled();
                UIDogListHandler.instance.SetSelectedRecord(selectedDogRace);
                SetDogInfo(selectedDogRace);
                EventSystem.current.sendNavigationEvents = true;
                UIDogListHandler.instance.blockMatrixChange = false;
            }
        }

        if (cursorFill != null)
        if (cursorFill.gameObject.activeInHierarchy)
        {
            // The cursor fill follows the mouse pointer only while it is active in the hierarchy.
            cursorFill.position = Input.mousePosition;
        }
    }

    public void LevelUpCheck()
    {
        if(inModal || blockInteractionCounter > 0)
            return;

        // levelUpAvailable is computed at the end of SetDogInfoCont from the treats and the next
        // cost.
        if (levelUpAvailable)
        {
            LevelUpModal();
        } else
        {
            CantLevelChat.SetActive(true);
        }
    }
    public void LevelUpModal()
    {
        if(inModal || blockInteractionCounter > 0)
            return;

        // The Yes/No modal carries a randomly picked entry of texts as its message.
        ModalHandler.instance.CreateModal();
        ModalHandler.instance.SetMessage(texts[Random.Range(0, texts.Length)]);
        ModalHandler.instance.SetOption1Text("Yes");
        ModalHandler.instance.SetOption2Text("No");
        ModalHandler.instance.SetButton1Action(() => LevelUpConfirm());
        ModalHandler.instance.SetButton2Action(() => CancelModal());
        inModal = true;

        btn_lvlUp.SetEnabled(false);
        btn_back.SetEnabled(false);
    }

    void CancelModal()
    {
        // The 0.2 s block makes LevelUpCheck, LevelUpModal and LevelUpConfirm return early
        // briefly; inModal clears three frame ends later in WaitAFew.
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

        btn_lvlUp.SetEnabled();
        btn_back.SetEnabled();
    }

    public void LevelUpConfirm()
    {
        if(blockInteractionCounter > 0)
            return;
        // Runs first; its coroutine sets a 0.2 s block before its first yield, and the assignment
        // below then replaces it with the longer block.
        CancelModal();

        StartCoroutine(DelayLevelUp());
        
        if (animation != null)
            animation.PlaySelectedAnimation();
        btn_lvlUp.ResetFill();
        btn_lvlUp.SetEnabled(false);
        btn_back.SetEnabled(false);
        EventSystem.current.sendNavigationEvents = false;

        // For example, screenDuration 2, screenExitDuration 0.5 and levelUpDelay 1.5 give 4
        // seconds of blocked input. Update re-disables the buttons that WaitAFew re-enables.
        blockInteractionCounter = dogLevelUpScreen.screenDuration + dogLevelUpScreen.screenExitDuration + levelUpDelay;
        // targetLevelUp holds the current level, which is the index of the paw being gained; at
        // level 1 the paw at index 1 lights.
        if (scalingIntro.Length > targetLevelUp)
        {
            lvlPaws[targetLevelUp].sprite = paw_lvl;
            scalingIntro[targetLevelUp].enabled = true;
        }
        if(LvlUpFanfare != null)
        {
            LvlUpFanfare.transform.position = lvlPaws[targetLevelUp].transform.position;
            LvlUpFanfare.SetActive(true);
        }
    }

    IEnumerator DelayLevelUp()
    {
        yield return new WaitForSeconds(levelUpDelay);

        btn_lvlUp.ResetFill();
        LevelUp();
    }

    public void SetDogInfo(DogRace race)
    {
        DetailsContainer.SetActive(false);
        if(race == DogRace.none)
        {
            btn_lvlUp.gameObject.SetActive(false);
            return;
        }

        StartCoroutine(SetDogInfoCont(race));
    }

    IEnumerator SetDogInfoCont(DogRace race)
    {
        yield return new WaitForEndOfFrame();
        DetailsContainer.SetActive(true);
        selectedDogRace = race;

        DogRecord dogRecord = DogListPassive.instance.GetDog(selectedDogRace);

        // Dogs missing from the passive list are looked up in the super list.
        if(dogRecord == null)
            dogRecord= DogListSuper.instance.GetDog(selectedDogRace);

        SkillRecord skillRecord = SkillDatabase.instance.getSkillRecord(dogRecord.perk);

        DogData dogData = null;

        // Always-unlocked dogs read no save data, so dogData stays null for them.
        if (dogRecord.alwaysUnlock)
        {
            targetLevelUp = maxLevels;
        }
        else
        {
            dogData = DogDataSave.instance.GetDogData(selectedDogRace);
            targetLevelUp = dogData.dogLevel;
            btn_lvlUp.gameObject.SetActive(true);
        }

        // 1000 is used when no save controller exists.
        int treats = 1000;
        
        if (GameSaveDataController.instance != null)
        {
            treats = GameSaveDataController.instance.gameSaveData.playerCharacterData.currentTreats;
        }

        txt_treats.text = treats.ToString();
        if(animation != null)
            Destroy(animation.gameObject);
        animation = null;
        
        // A dog with no animation address shows no animation, but its texts and prices are still updated.
        if (dogRecord.UIAnimationsAddress == null)
        {
            Debug.Log(dogRecord.dogId + " has no animation");
        } 
        
        // Destroys earlier animation clones in reverse order before a new one is requested.
        for (int i = imageGoesHere.transform.childCount - 1; i >= 0; i--)//cleanup possible clones.
        {
            Destroy(imageGoesHere.transform.GetChild(i).gameObject);
        }

        if (dogRecord.UIAnimationsAddress != null)
        {
            // The load completes asynchronously; OnLoadUIAnim instantiates the prefab when it
            // finishes.
            Addressables.LoadAssetAsync<GameObject>(dogRecord.UIAnimationsAddress).Completed += OnLoadUIAnim;
        }

        txt_type.text = TextDatabase.GetText(dogRecord.dogRaceName);
        if (dogRecord.alwaysUnlock)
        {
            txt_name.text = TextDatabase.GetText(dogRecord.dogName);
        } else
        {
            txt_name.text = dogData.dogName;
        }
        
        
        txt_skillName.text = TextDatabase.GetText(skillRecord.skillName);
        txt_skillDesc.text = TextDatabase.GetText(skillRecord.skillGeneralDescription);

        // Prices are compared by running total. For example, costs 100, 200 and 300 with 250
        // treats give totals 100, 300 and 600, so only the first price is white.
        int priceAccum = 0;
        for (int i = 0; i < skillRecord.skillLevelDetailDescription.Length; i++)
        {
            levelDescriptions[i].text = TextDatabase.GetText(skillRecord.skillLevelDetailDescription[i]);
            prices[i].text = skillRecord.skillUpgradeCost[i].ToString();
            priceAccum += skillRecord.skillUpgradeCost[i];

            // Reached levels, or every level when dogData is null, use color_notEnoughTreats for
            // their description.
            if (dogData == null || dogData.dogLevel > i)
            {
                levelDescriptions[i].color = color_notEnoughTreats;
            }
            else
            {
                levelDescriptions[i].color = Color.white;
            }

            if (priceAccum > treats)
            {
                prices[i].color = color_notEnoughTreats;
            }
            else
            {
                prices[i].color = Color.white;
            }
        }

        if (dogRecord.alwaysUnlock)
        {
            for (int i = 0; i < lvlPaws.Length; i++)
            {
                lvlPaws[i].sprite = paw_lvl;
                treatImgs[i].gameObject.SetActive(false);
                prices[i].gameObject.SetActive(false);
                
            }

            for (int i = 0; i < lvlPawsConnections.Length; i++)
            {
                lvlPawsConnections[i].gameObject.SetActive(true);
                lvlPawsConnections[i].fillAmount = 1;
            }
            fillBar = null;
            btn_lvlUp.gameObject.SetActive(false);
            yield break;
        }
        
        for (int i = 0; i < lvlPaws.Length; i++)
        {
            lvlPaws[i].transform.localScale = Vector3.one;
            if(dogData.dogLevel > i)
            {
                lvlPaws[i].sprite = paw_lvl;
                treatImgs[i].gameObject.SetActive(false);
                prices[i].gameObject.SetActive(false);
            } else
            {
                lvlPaws[i].sprite = paw_none;
                treatImgs[i].gameObject.SetActive(true);
                prices[i].gameObject.SetActive(true);
            }
        }

        fillBar = null;

        for (int i = 0; i < lvlPawsConnections.Length; i++)
        {
            // Connection i is full when level - 1 > i. At level 2 with two connections, connection
            // 0 is full and connection 1 is empty, and the first empty connection becomes fillBar.
            if (dogData.dogLevel - 1 > i)
            {
                lvlPawsConnections[i].gameObject.SetActive(true);
                lvlPawsConnections[i].fillAmount = 1;
            }
            else
            {
                lvlPawsConnections[i].gameObject.SetActive(true);
                lvlPawsConnections[i].fillAmount = 0;
                if (fillBar == null)
                    fillBar = lvlPawsConnections[i];
            }
        }

        // -1 means the dog is at the top level, which hides the level-up button below.
        currentUpgradeCost = -1;
        if (dogData.dogLevel < skillRecord.skillUpgradeCost.Length)
        {
            currentUpgradeCost = skillRecord.skillUpgradeCost[dogData.dogLevel]; 
        }

        for (int i = 0; i < scalingPrice.Length; i++)
        {
            // Matches by cost value, so every level whose cost equals the next cost pulses.
            if (currentUpgradeCost == skillRecord.skillUpgradeCost[i])
            {
                scalingPrice[i].enabled = true;
            }
            else
            {
                scalingPrice[i].enabled = false;
            }
        }

        if (currentUpgradeCost == -1)
        {
            btn_lvlUp.gameObject.SetActive(false);
        }
        else
        {
            btn_lvlUp.gameObject.SetActive(true);
        }


        // While the block runs, levelUpAvailable keeps its previous value.
        if (blockInteractionCounter <= 0) {
            if (treats < currentUpgradeCost)
            {
                levelUpAvailable = false;
            }
            else
            {
                levelUpAvailable = true;
            }
        }
    }

    void OnLoadUIAnim(AsyncOperationHandle<GameObject> obj)
    {
     

        UIDogAnimation prefabAnim = obj.Result.GetComponent<UIDogAnimation>();
        animation = Instantiate(prefabAnim, imageGoesHere.transform);
        animation.transform.localScale = Vector3.one;
        animation.PlayIdleAnimation();
    }

    /// <summary>
    /// Does not itself compare treats against currentUpgradeCost; that check is made in
    /// LevelUpCheck.
    /// </summary>
    public void LevelUp()
    {
        DogDataSave.instance.LevelUpDog(selectedDogRace);

        if (GameSaveDataController.instance != null)
        {
            GameSaveDataController.instance.RemoveTreats(currentUpgradeCost);
        }

        dogLevelUpScreen.SetDog(selectedDogRace);
        dogLevelUpScreen.gameObject.SetActive(true);
    }
}
