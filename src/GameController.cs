/*
 * Holds one level's run state as a scene singleton: scrap and energy budgets, treats, items and
 * quest items, star and quest scoring, and a level timer. Awake registers the instance and queues
 * a multiplayer check. Start seeds scrap, refreshes the HUD and launches StartGame, which after a
 * one-second delay marks the game started and arms the timer. Gameplay code spends and earns
 * resources through the Check/Use/Add methods. GeneralGameController reads stars, quest items,
 * rescued dogs and treat counts from here when the level ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameController : MonoBehaviour
{
    public static GameController instance;

    public int initialEnergy { get; set; }
    public bool denyMultiplayer;

    public int initialScrap;

    public bool noCombatZone;

    public bool dontShowVictoryScreen;

    public StarController[] stars;
    public QuestController quest;

    public DogData[] rescuedDogsInLevel;

    public int AlphaLevelIncrease;
    public int dogSlotIncrease;

    public int dogTreatsCollected = 0;
    public int questItemsCollected = 0;

    private int scrapAvailable;

    private int currentEnergyUse = 0;
    private int maxEvergyAvailable = 0;

    private int totalEnemiesKilled = 0;
    private int totalCollectedScrap = 0;

    public int itemsCollected = -1;

    public bool gameStarted = false;

    public float gameTimer = 0f;
    bool runTime;

    public bool timerCountUp;
    public bool timerCountDown;
    public float timerCountDownAmount;
    float timerCounter;
    bool gameOverAtCountdown;

    public int attacksSuccessful;

    private void Awake()
    {
        instance = this;

        if (SceneProgress.instance != null)
        {
            SceneProgress.instance.SetCurrentScene();
        }

        // Set in Awake so Start copies it into maxEvergyAvailable, replacing whatever value was
        // assigned before Awake.
        initialEnergy = 999999;

        if (!denyMultiplayer)
        {
            StartCoroutine(WaitOneFrameMulti());
        }

        GeneralGameController.instance.inMenu = false;
    }

    // Use this for initialization
    void Start()
    {
        scrapAvailable = initialScrap;

        maxEvergyAvailable = initialEnergy;

        // The upgrade adds a share of initialScrap on top, and the cast truncates: initialScrap
        // 100 with efficiency 0.25 gives 125, and with 0.333 gives 133.
        if(VanUpgradeController.instance != null)
        {
            scrapAvailable += (int)(initialScrap * VanUpgradeController.instance.GetUpgrade_buildEfficiency());
        }

        SetInfoScrap();

        GeneralGameController.instance.GameEntered();

        StartCoroutine(StartGame());

        // Swaps each rescued dog's race in place when DogOrder is randomized, so GetRescuedDogs
        // later hands the swapped races to the victory code.
        if(rescuedDogsInLevel.Length > 0 && DogOrder.instance != null)
        {
            if (DogOrder.instance.randomized)
            {
                for (int i = 0; i < rescuedDogsInLevel.Length; i++)
                {
                    rescuedDogsInLevel[i].race = DogOrder.instance.GetRamdomizedRace(rescuedDogsInLevel[i].race);
                }
            }
        }
    }

    /// <summary>
    /// Lets four frame ends pass, so the multiplayer check runs after the scene's first frames
    /// rather than during Awake.
    /// </summary>
    IEnumerator WaitOneFrameMulti()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        

        if (MultiplayerHandler.instance != null)
        {
            MultiplayerHandler.instance.CheckMultplayerState();
        }
    }

    IEnumerator StartGame()
    {
        // WaitForSeconds follows scaled time, so a pause during this delay holds back the start.
        yield return new WaitForSeconds(1f / 1f);

        gameStarted = true;
        runTime = true;

        // Count-up starts from zero and replaces the wave info with the timer. If both flags are
        // set, the count-down value wins because it is assigned last.
        if (timerCountUp)
        {
            timerCounter = 0f;

            if (GeneralUI.instance != null)
            {
                GeneralUI.instance.HideWaveInfo();
                GeneralUI.instance.ShowTimer();
            }
        }

        if (timerCountDown)
        {
            timerCounter = timerCountDownAmount;
        }
    }

    private void Update()
    {
        // Any pause kind, or an active in-game cutscene, freezes both gameTimer and the visible
        // timer.
        if(GeneralGameController.instance.IsPaused() || GeneralGameController.instance.IsPseudoPaused() || GeneralGameController.instance.IsRealTimePause() || (UIInGameCutscene.instance != null && UIInGameCutscene.instance.active))
        {
            return;
        }

        if (gameStarted && runTime)
        {
            gameTimer += Time.deltaTime;

            if (timerCountUp)
            {
                timerCounter += Time.deltaTime;

                GeneralUI.instance.SetTimer(timerCounter);
                GeneralUI.instance.ShowTimer();
            }

            if (timerCountDown)
            {
                timerCounter -= Time.deltaTime;

                GeneralUI.instance.SetTimer(timerCounter);
                GeneralUI.instance.ShowTimer();

                if(gameOverAtCountdown && timerCounter <= 0f)
                {
                    GeneralGameController.instance.GameOver(false, true);
                }
            }
        }
    }

    /// <summary>
    /// StopTimer and StartTimer only toggle runTime and leave gameStarted set, so the timers resume
    /// where they stopped.
    /// </summary>
    public void StopTimer()
    {
        runTime = false;
    }

    public void StartTimer()
    {
        runTime = true;
    }

    public bool CheckAvailableScrap(int amount)
    {
        if(amount <= scrapAvailable)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Energy works as a capacity check: with 3 in use and a maximum of 5, a request of 2 passes
    /// and a request of 3 fails.
    /// </summary>
    public bool CheckAvailableEnergy(int amount)
    {
        if (amount + currentEnergyUse <= maxEvergyAvailable)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public int GetScrap()
    {
        return scrapAvailable;
    }

    public int GetEnergy()
    {
        return currentEnergyUse;
    }

    public void AddTreat()
    {
        dogTreatsCollected++;
    }

    public void AddTreat(int amount)
    {
        dogTreatsCollected += amount;
    }

    /// <summary>
    /// totalCollectedScrap only grows here; spending through UseScrap does not lower it.
    /// </summary>
    public void AddScrap(int amount)
    {
        scrapAvailable += amount;
        totalCollectedScrap += amount;

        SetInfoScrap();
    }

    public void UseScrap(int amount)
    {
        scrapAvailable -= amount;

        // Spending more than is available leaves zero rather than a negative balance: 30 available
        // minus 50 gives 0.
        scrapAvailable = scrapAvailable < 0 ? 0 : scrapAvailable;

        SetInfoScrap();
    }

    public void UseEnergy(int amount)
    {
        currentEnergyUse += amount;

        SetInfoEnergy();
    }

    public void ReduceEnergy(int amount)
    {
        currentEnergyUse -= amount;

        SetInfoEnergy();
    }

    public void IncreaseMaxEnergy(int amount)
    {
        maxEvergyAvailable += amount;

        SetInfoEnergy();
    }

    public void ReduceMaxEnergy(int amount)
    {
        maxEvergyAvailable -= amount;

        SetInfoEnergy();
    }

    /// <summary>
    /// Scrap text is pushed only while itemsCollected is still at its starting -1, so after the
    /// first AddItem it is no longer updated. Dog-skill prices are re-checked against the balance
    /// either way.
    /// </summary>
    void SetInfoScrap()
    {
        var posString = scrapAvailable.ToString();

        if(GeneralUI.instance != null && itemsCollected == -1)
        {
            GeneralUI.instance.SetScrapText(posString);
        }

        if (UIHUDDogSkills.instance != null)
        {
            UIHUDDogSkills.instance.CheckTurredDogPrices(scrapAvailable);
        }
    }

    void SetInfoEnergy()
    {
        var text = currentEnergyUse.ToString() + " / " + maxEvergyAvailable.ToString();
    }

    public void AddItem()
    {
        // itemsCollected starts at -1, so the first call brings it to 0.
        itemsCollected++;

        if(GeneralUI.instance != null)
        {
            GeneralUI.instance.SetItemText(itemsCollected.ToString());
        }
    }

    public int GetItem()
    {
        return itemsCollected;
    }

    public void AddQuestItem()
    {
        questItemsCollected++;
    }

    public int GetQuestItem()
    {
        return questItemsCollected;
    }

    /// <summary>
    /// Returns -1 when the level has no star conditions; otherwise it counts the conditions that
    /// evaluate true, so three conditions with two met give 2.
    /// </summary>
    public int GetStars()
    {
        int score = 0;
        if(stars.Length == 0)
        {
            score = -1;
            return score;
        }

        for (int i = 0; i < stars.Length; i++)
        {
            if (stars[i].Evaluate())
            {
                score ++;
            }
        }

        return score;
    }

    /// <summary>
    /// Returns -1 when there is no quest, 1 when the quest evaluates true, and 0 otherwise.
    /// </summary>
    public int GetQuest()
    {
        int score = 0;

        if(quest == null)
        {
            score = -1;
        }
        else if (quest.Evaluate())
        {
            score = 1;
        }

        return score;
    }

    public DogData[] GetRescuedDogs()
    {
        return rescuedDogsInLevel;
    }

    public void AddAttacksHitSuccessful()
    {
        attacksSuccessful++;
    }

}
