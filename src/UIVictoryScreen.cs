/*
 * Runs the end-of-level results screen. ShowVictory fills the group photo from the equipped dogs,
 * starts loading the level's background sprite and shows the fade; after a real-time wait,
 * ContShowVictory opens the win panel and sets the flags that let Update slide in the alpha pose
 * and then each dog pose, and scale in each star through AnimateResults. SetStars supplies the
 * objective rows and per-star timers that AnimateResults walks; with no timers, the buttons appear
 * at once. When every star timer is done, the quest mark and buttons appear, and Restart or
 * Continue hand off to GeneralGameController.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using System.Collections;
using FMODUnity;

public class UIVictoryScreen : MonoBehaviour
{
    public static UIVictoryScreen instance;
    
    [Header("Assigned from editor")]
    public GameObject completedCanvas;
    public GameObject winPanel;
    public GameObject normalPanel;
    public GameObject levelUpPanel;
    public Image img_bg;
    public GameObject fadeBlack;
    public Text txt_time;
    /// <summary>
    /// Seconds each star's scale-in lasts; together with timePerStarAppear and initialDelay it sets
    /// when each star starts in SetStars.
    /// </summary>
    public float timePerStar = 0.35f;
    public float timePerStarAppear = 0.2f;
    public float initialDelay = 1f;
    public float timeToAppear = 0.3f;
    public float timeBetweenAppears = 0.2f;
    public float timeToFadeBlack = 3.5f;
    public GameObject[] buttons;
    float minButtonTimeCounter = 1f;

    [Header("S.T.A.R.S.")]
    public GameObject starsPanel;
    public Image[] img_stars;
    public Sprite star_empty;
    public Sprite star_filled;
    public ObjectiveUIContainer objectiveInfoContainer;
    /// <summary>
    /// Objective rows made in SetStars, one per GameController star, indexed in step with
    /// timePerStarCounter and img_stars.
    /// </summary>
    List<ObjectiveUIContainer> objectives;
    float timePerStarAppearCounter;
    public EaseTransition completedAnim;
    public EaseTransition failedAnim;
    /// <summary>
    /// Elapsed time per star; entries start negative so each star waits its turn, and a star
    /// animates only once its value is above zero.
    /// </summary>
    List<float> timePerStarCounter;
    public GameObject starsComplete;
    [EventRef] public string sfx_star1;
    [EventRef] public string sfx_star2;
    [EventRef] public string sfx_star3;
    [Space(10)]
    public GameObject objectivesContainer;

    [Header("Items")]
    [Space(10)]
    public GameObject itemsPanel;
    public GameObject itemsInfoContainer;
    public Text txt_treatsAmount;
    public GameObject questPanel;
    public Image questItemImage;
    public GameObject questComplete;
    bool questCompleted;
    public UIInGameItemInfo itemInfoContainer;

    [Header("Photo")]
    [Space(10)]
    public GameObject groupPhotoSection;
    public Image alphaPose;
    public Image[] dogsPose;
    /// <summary>
    /// Number of dog poses filled by SetupDogTeam; Update maps appearance slot i to pose dogAmount
    /// - i, so with 3 dogs slot 1 moves pose 2 and slot 3 moves pose 0.
    /// </summary>
    int dogAmount = 0;
    /// <summary>
    /// Update animates while either flag is set: active until the last photo slot finishes,
    /// resultsActive until every star timer has finished.
    /// </summary>
    bool active;
    bool resultsActive = false;
    int imageIndex = 0;
    public EaseTransition easeTransition;

    /// <summary>
    /// One entry per photo pose, true once that pose has started sliding: index 0 is the alpha pose
    /// added in Awake, and SetupDogTeam adds one per filled dog pose.
    /// </summary>
    List<bool> appearances;
    List<float> appearTimes;

    float floattimeToAppearCounter=0f;
    /// <summary>
    /// Shared gap timer between slot starts, reset whenever a slot begins.
    /// </summary>
    float timeBetweenAppearsCounter = 0f;

    private void Awake()
    {
        instance = this;

        appearances = new List<bool>();
        appearTimes = new List<float>();
        appearances.Add(false);
        appearTimes.Add(0);

        // The alpha pose waits 2400 units left of its anchor and slides to zero when slot 0
        // starts.
        alphaPose.rectTransform.anchoredPosition = new Vector2(-2400, 0);

        timePerStarCounter = new List<float>();
    }

    private void Update()
    {
        if (active || resultsActive)
        {
           AnimateResults();

           // The first slot that has not started accumulates the gap timer and the loop stops
           // there, so one slot starts per timeBetweenAppears; slots before it keep advancing
           // their slide in the same frame.
           for (int i = 0; i < appearances.Count; i++)
            {
                if (!appearances[i])
                {
                    timeBetweenAppearsCounter += Time.deltaTime;
                    if (timeBetweenAppearsCounter >= timeBetweenAppears)
                    {
                        appearances[i] = true;
                        timeBetweenAppearsCounter = 0;
                    }
                    break;
                }
                else
                {
                    if (appearTimes[i] < timeToAppear)
                    {
                        appearTimes[i] += Time.deltaTime;
                        if (i == 0)
                        {
                            // Moves from x -2400 to the anchor over timeToAppear seconds, with the
                            // progress shaped by easeTransition.
                            alphaPose.rectTransform.anchoredPosition = Vector2.Lerp(new Vector2(-2400, 0), Vector2.zero, Easing.Ease(appearTimes[i] / timeToAppear, easeTransition));
                        }
                        else if(dogsPose[dogAmount - i].gameObject.activeInHierarchy)
                        {
                            // Dog poses keep their own y and move only along x.
                            dogsPose[dogAmount - i].rectTransform.anchoredPosition = Vector2.Lerp(new Vector2(-2400, dogsPose[dogAmount - i].rectTransform.anchoredPosition.y), new Vector2(0, dogsPose[dogAmount - i].rectTransform.anchoredPosition.y), Easing.Ease(appearTimes[i] / timeToAppear, easeTransition));
                        }
                    }
                    else
                    {
                        // Only the last slot finishing clears active; resultsActive can keep
                        // Update running after that.
                        if (i == appearances.Count - 1) active = false;
                    }
                }
            }
        }
        minButtonTimeCounter -= Time.deltaTime;
    }

    public void AnimateResults()
    {
        float scale = 0;
        bool aux = false;
        // aux notes whether any star timer is still below timePerStar; every timer advances each
        // frame, but a star acts only once its timer is positive.
        for (int i = 0; i < timePerStarCounter.Count; i++)
        {
            if (timePerStarCounter[i] < timePerStar)
            {
                aux = true;
                timePerStarCounter[i] += Time.deltaTime;
                if (timePerStarCounter[i] > 0)
                {
                    // On its first positive frame, a star whose GameController star is completed
                    // marks its row completed once and plays the sound for index 0, 1 or 2; higher
                    // indices get no sound.
                    if (!objectives[i].completed && GameController.instance.stars[i].completed)
                    {
                        objectives[i].Complete();
                        switch (i)
                        {
                            case 0: SoundEffectsHandler.instance.PlaySfx(sfx_star1);break;
                            case 1: SoundEffectsHandler.instance.PlaySfx(sfx_star2);break;
                            case 2: SoundEffectsHandler.instance.PlaySfx(sfx_star3);break;
                        }
                    }

                    // Progress from 0 to 1 goes through the completed or failed ease; for example,
                    // a timer of 0.175 with timePerStar 0.35 gives 0.5 before easing.
                    scale = timePerStarCounter[i] / timePerStar;
                    if (objectives[i].completed)
                    {
                        scale = Easing.Ease(scale, completedAnim);
                    }
                    else
                    {
                        scale = Easing.Ease(scale, failedAnim);
                    }
                    img_stars[i].transform.localScale = Vector3.one * scale;
                    // The final frame can overshoot timePerStar, so the scale snaps to exactly
                    // one.
                    if (timePerStarCounter[i] >= timePerStar)
                    {
                        img_stars[i].transform.localScale = Vector3.one;
                    }
                }
            }
        }

        // Reached once no timer remains below timePerStar, or when there are none; it runs again
        // on later frames while active keeps Update going.
        if (!aux)
        {
            if (questCompleted)
            {
                questComplete.SetActive(true);
            }
            resultsActive = false;
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i].SetActive(true);
            }
        }
    }

    public void ShowVictory()
    {
        // SetupDogTeam has to add the dog slots to appearances before ContShowVictory sets active.
        SetupDogTeam();
        SetupBgImage();
        completedCanvas.SetActive(true);
        fadeBlack.SetActive(true);
        StartCoroutine(ContShowVictory());
    }

    /// <summary>
    /// Shows the canvas and fade without starting ContShowVictory, so no results animation begins
    /// from this call.
    /// </summary>
    public void ShowVictoryNoScreen()
    {
        completedCanvas.SetActive(true);
        fadeBlack.SetActive(true);
    }

    public void SetupBgImage()
    {
        // The sprite is set later in OnSplashImage, after the Addressables load completes; a
        // failed load leaves img_bg unchanged.
        if ((WorldDatabase.instance != null) && (GeneralGameController.instance != null))
        {
            LevelRecord l = WorldDatabase.instance.GetLevelRecord(GeneralGameController.instance.currentWorld, GeneralGameController.instance.currentLevel);
            if (l.loadingSplashAddress != null)
            {
                Addressables.LoadAssetAsync<Sprite>(l.loadingSplashAddress).Completed += OnSplashImage;
            }
        }
    }

    void OnSplashImage(AsyncOperationHandle<Sprite> handle)
    {
        if (handle.Status == AsyncOperationStatus.Succeeded)
        {
            Sprite s = handle.Result;
            img_bg.sprite = s;
        }
    }

    public IEnumerator ContShowVictory()
    {
        // WaitForSecondsRealtime ignores Time.timeScale, so the wait still runs while the game is
        // paused.
        yield return new WaitForSecondsRealtime(timeToFadeBlack);
        completedCanvas.SetActive(false);
        if (Player.instance != null)
        {
            Player.instance.gameObject.SetActive(false);
        }
        winPanel.SetActive(true);
        // A positive AlphaLevelIncrease swaps the normal panel for the level-up panel.
        if (GameController.instance.AlphaLevelIncrease > 0)
        {
            normalPanel.SetActive(false);
            levelUpPanel.SetActive(true);
        }
        active = true;
        resultsActive = true;
        txt_time.text = Util.secondsToTime(GameController.instance.gameTimer);
    }

    /// <summary>
    /// amount is the number of filled star sprites, and -1 hides the star row. Example: amount 2
    /// with three images fills images 0 and 1 and leaves 2 empty. amount must not exceed
    /// img_stars.Length, and img_stars needs at least one image per GameController star for
    /// AnimateResults.
    /// </summary>
    public void SetStars(int amount)
    {
        if (amount != -1)
        {
            for (int i = 0; i < img_stars.Length; i++)
            {
                img_stars[i].sprite = star_empty;
            }
            for (int i = 0; i < amount; i++)
            {
                img_stars[i].sprite = star_filled;
            }
            objectives = new List<ObjectiveUIContainer>();
            if (GameController.instance != null)
            {
                LevelRecord r = WorldDatabase.instance.GetLevelRecord(GeneralGameController.instance.currentWorld, GeneralGameController.instance.currentLevel);
                for (int i = 0; i < GameController.instance.stars.Length; i++)
                {
                    ObjectiveUIContainer ouic = Instantiate(objectiveInfoContainer, objectivesContainer.transform);
                    ouic.SetDescription(TextDatabase.GetText(r.starsDescription[i]));
                    objectives.Add(ouic);
                    // The start offsets stagger the stars. With the defaults, stars 0, 1 and 2 get
                    // -1.0, -1.55 and -2.1, so they begin 1, 1.55 and 2.1 seconds after the
                    // results start.
                    timePerStarCounter.Add(-(timePerStar + timePerStarAppear) * i - initialDelay);
                }
            }
            for (int i = 0; i < img_stars.Length; i++)
            {
                // Stars start at zero scale, so they stay invisible until AnimateResults reaches
                // them.
                img_stars[i].transform.localScale = Vector3.zero;
            }
        }
        else
        {
            for (int i = 0; i < img_stars.Length; i++)
            {
                img_stars[i].gameObject.SetActive(false);
            }
            starsPanel.SetActive(false);
        }
    }

    public void SetItemsObtainedInfo()
    {
        if (GameController.instance != null)
        {
            txt_treatsAmount.text = GameController.instance.dogTreatsCollected.ToString();
        }
        // questCompleted is read by AnimateResults to show the quest mark after the stars. It is
        // set when the quest is already completed, or when its conditions are fulfilled and
        // GetQuestItem returns 1.
        if ((QuestController.instance != null)  && (WorldDatabase.instance != null) && (QuestController.instance.questRecord != null))
        {
            ItemRecord ir = ItemDatabase.instance.GetItemRecord(QuestController.instance.questRecord.itemType);
            questItemImage.sprite = ir.itemImage;
            if (QuestController.instance.completed)
            {
                questPanel.SetActive(true);
                questCompleted = true;
            }
            else if (QuestController.instance.conditionsFulfilled)
            {
                questPanel.SetActive(true);
                if (GameController.instance.GetQuestItem() == 1)
                {
                    questCompleted = true;
                }
            }
        }
    }

    public void SetupDogTeam()
    {
        // Fills the super dog into slot 0, then non-None passives, until the pose slots run out.
        // Each filled pose adds an appearance slot and waits at x -2400. With a super dog, two
        // passives and four poses, poses 0 to 2 are filled, pose 3's parent is hidden, and
        // appearances holds four entries including the alpha.
        if (DogEquipHandler.instance != null)
        {
            if (DogEquipHandler.instance.super != DogRace.None)
            {
                DogRecord r = DogListSuper.instance.GetDog(DogEquipHandler.instance.super);
                dogsPose[imageIndex].sprite = r.img_winDog;
                dogsPose[imageIndex].rectTransform.anchoredPosition = new Vector2(-2400, dogsPose[imageIndex].rectTransform.anchoredPosition.y);
                appearances.Add(false);
                appearTimes.Add(0);
                imageIndex++;
                dogAmount++;
            }

            for (int i = 0; i < DogEquipHandler.instance.passives.Count; i++)
            {
                // Compares imageIndex with dogsPose.Length, so filling stops once every pose slot
                // is used, whether or not a super dog took slot 0.
                if (dogsPose.Length <= imageIndex)
                {
                    break;
                }
                if (DogEquipHandler.instance.passives[i] != DogRace.None)
                {
                    DogRecord r = DogListPassive.instance.GetDog(DogEquipHandler.instance.passives[i]);
                    dogsPose[imageIndex].sprite = r.img_winDog;
                    dogsPose[imageIndex].rectTransform.anchoredPosition = new Vector2(-2400, dogsPose[imageIndex].rectTransform.anchoredPosition.y);
                    appearances.Add(false);
                    appearTimes.Add(0);
                    imageIndex++;
                    dogAmount++;
                }
            }

            for (int i = imageIndex; i < dogsPose.Length; i++)
            {
                dogsPose[i].transform.parent.gameObject.SetActive(false);
            }
        }
    }

    public void Restart()
    {
        GeneralGameController.instance.RestartLevel();
    }

    /// <summary>
    /// Lets Continue call NextLevel at most once for this screen.
    /// </summary>
    bool nextLevel = false;
    public void Continue()
    {
        if (nextLevel == false)
        {
            GeneralGameController.instance.NextLevel();
            nextLevel = true;
        }
    }
}
