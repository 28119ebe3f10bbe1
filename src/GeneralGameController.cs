/*
 * Persistent singleton that runs game-wide flow: pause states, victory and defeat handling, saving
 * at level end, and scene changes. GameController calls GameEntered when a level starts. Pause,
 * TryPause and ForcePause toggle Time.timeScale and the pause menu, while Victory and GameOver
 * write results to the save controllers before showing the end screen. Every scene change goes
 * through LoadScene and is followed by ResetGameState, which clears the flags and restores time
 * scale. pause, pseudoPause and realTimePause are separate flags, and GameController treats any of
 * them as frozen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GeneralGameController : MonoBehaviour
{
    /// <summary>
    /// Gates Pause only; GameEntered turns it back on for each level.
    /// </summary>
    bool pauseEnabled = true;

    public static GeneralGameController instance;

    public bool pause;

    public bool pseudoPause;

    public bool realTimePause;

    public bool victory;

    public bool gameOver;

    public bool restarting;

    public bool exiting;

    public bool levelCompleted;

    int targetFramerate = 60;

    public bool firstRunDebug;

    public bool completedDebug;

    public bool questAvailableDebug;

    public string prevScene;

    public string currentScene;

    public string nextScene;

    public GameWorlds currentWorld;

    public GameLevels currentLevel;

    public bool gameCompleted;

    public bool inMenu { get; set; }

    private void Awake()
    {
        // The first instance survives scene loads and sets the frame-rate target. Any later copy
        // created by a loaded scene is destroyed, so flags and scene names carry across levels.
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);

            Application.targetFrameRate = targetFramerate;
        }
        else
        {
            instance.ResetGameState(true);

            Destroy(gameObject);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        PhysicsCollisionMatrixLayerMasks.Init();
    }

    /// <summary>
    /// Clears every end-of-level and pause flag so a newly entered level starts unpaused and
    /// pausable; it runs from GameController.Start and at the end of each reset.
    /// </summary>
    public void GameEntered()
    {
        pause = false;
        pseudoPause = false;

        realTimePause = false;

        victory = false;

        gameOver = false;

        restarting = false;

        exiting = false;

        levelCompleted = false;

        EnablePause(true);
    }

    public void ResetController()
    {
        StartCoroutine(ResetGameState(true));
    }

    /// <summary>
    /// With waitReset, the flags clear only after the fade-out time, or after one frame when there
    /// is no fader. The outgoing scene therefore keeps its victory, exit or restart state while it
    /// fades. Both paths then wait for one more frame end.
    /// </summary>
    IEnumerator ResetGameState(bool waitReset = true)
    {
        if (waitReset)
        {
            if (SceneFadeInOut.instance != null)
            {
                yield return new WaitForSeconds(SceneFadeInOut.instance.fadeOutTime);
            }
            else
            {
                yield return new WaitForEndOfFrame();
            }
        }
        
        yield return new WaitForEndOfFrame();

        GameEntered();

        // Restored here because a level can be left while paused with timeScale at 0.
        Time.timeScale = 1f;
    }

    /// <summary>
    /// Pause request from input. It is ignored in menus, after the level has ended, during a
    /// restart or exit, before GameController has started, during any scene fade, or while the
    /// pause menu is closing. It does nothing when no pause menu exists.
    /// </summary>
    public void TryPause()
    {
        if (inMenu)
        {
            return;
        }


        if (victory || gameOver || restarting || exiting)
        {
            return;
        }

        if(GameController.instance != null && !GameController.instance.gameStarted)
        {
            return;
        }

        if(SceneFadeInOut.instance != null)
        {
            if(SceneFadeInOut.instance.sceneStarting || SceneFadeInOut.instance.fading || SceneFadeInOut.instance.endingScene)
            {
                return;
            }
        }

        if (UIPauseMenu.instance != null)
        {
            if (UIPauseMenu.instance.exitPause)
            {
                return;
            }

            Pause();
        }
    }

    public void EnablePause(bool enable)
    {
        pauseEnabled = enable;
    }

    public void Pause()
    {
        // Both checks apply in either direction, so a disabled pause or an open modal blocks
        // unpausing here as well.
        if(!pauseEnabled)
        {
            return;
        }

        if(UIPauseMenu.instance != null && UIPauseMenu.instance.inModal)
        {
            return;
        }

        // Pauses when not paused, unless a restart, exit, defeat or overworld interaction is in
        // progress; otherwise it unpauses.
        if (!pause)
        {
            if(restarting || exiting || gameOver)
            {
                return;
            }

            if(OverworldInteraction.instance != null && OverworldInteraction.instance.interacting)
            {
                return;
            }
            
            pause = true;
            Time.timeScale = 0f;
        }
        else
        {
            pause = false;
            Time.timeScale = 1f;
        }

        // The menu appears only for a plain pause. An unpause, or a pause during pseudo-pause,
        // victory or defeat, closes the menu through ExitPause.
        if (IsPaused() && !IsPseudoPaused() && !IsVictory() && !IsGameOver())
        {
            if(UIPauseMenu.instance != null)
            {
                UIPauseMenu.instance.Show();
            }
        }
        else
        {
            if (UIPauseMenu.instance != null)
            {
                UIPauseMenu.instance.ExitPause();
            }
        }
    }

    public void ForcePause()
    {
        if (victory || gameOver || restarting || exiting)
        {
            return;
        }

        if (inMenu)
        {
            return;
        }

        // Clearing pause first makes Pause always take its pausing branch, so this pauses instead
        // of flipping; the guards inside Pause still apply.
        pause = false;
        Pause();
    }

    IEnumerator ActuallyPause()
    {
        yield return new WaitForEndOfFrame();
        if (!pause)
        {
            pause = true;
            Time.timeScale = 0f;
        }
        else
        {
            pause = false;
            Time.timeScale = 1f;
        }
    }

    /// <summary>
    /// Entering pseudo-pause is deferred to the frame's end by a coroutine, while leaving it is
    /// immediate. It also sets pause, so IsPaused is true, but Pause does not show the menu while
    /// it lasts.
    /// </summary>
    public void PseudoPause()
    {
        if (!pseudoPause)
        {
            StartCoroutine(PseudoPauseThis());
        }
        else
        {
            pause = false;
            pseudoPause = false;
            Time.timeScale = 1f;
        }
    }

    IEnumerator PseudoPauseThis()
    {
        yield return new WaitForEndOfFrame();
        pause = true;
        Time.timeScale = 0f;

        pseudoPause = true;
    }

    public void Unpause()
    {
        pause = false;
        Time.timeScale = 1f;
    }

    public bool IsPaused()
    {
        return pause;
    }

    public bool IsPseudoPaused()
    {
        return pseudoPause;
    }

    /// <summary>
    /// realTimePause leaves Time.timeScale alone; it is only a flag. Victory and GameOver set it,
    /// which stops GameController's timers.
    /// </summary>
    public void RealTimePause()
    {
        realTimePause = !realTimePause;
    }

    public void RealTimePause(bool mode)
    {
        realTimePause = mode;
    }

    public bool IsRealTimePause()
    {
        return realTimePause;
    }

    public void Victory(string nextScene = "")
    {
        // The victory flag makes this run once per level. It scores stars, unlocks rescued dogs,
        // applies rewards, advances world progress, adds treats and the quest item, checks
        // achievements, saves, and then shows the result.
        if (!victory)
        {
            victory = true;
            levelCompleted = true;

            int starCount = GameController.instance.GetStars();

            //save progress
            int savedStars = 0;
            bool levelWasCompleted = true;
            if (GameSaveDataController.instance != null)
            {
                savedStars = GameSaveDataController.instance.GetStarsInLevel(currentWorld, currentLevel);

                // Only an improvement is stored, and only the difference is added to the total.
                // With 1 star saved and 3 earned, 3 is stored and 2 are added; earning fewer than
                // saved changes nothing.
                if(starCount > savedStars)
                {
                    GameSaveDataController.instance.ObtainLevelStars(currentWorld, currentLevel, starCount);
                    GameSaveDataController.instance.AddStars(starCount - savedStars);
                }

                // levelWasCompleted stays true only when IsLevelCompleted reports false here. That
                // gates the character level-up and dog-slot rewards below.
                if (GameSaveDataController.instance.IsLevelCompleted(currentWorld, currentLevel))
                {
                    levelWasCompleted = false;
                }
            }

            //these all dogs will be saved in the next save
            DogData[] rescuedDogs = GameController.instance.GetRescuedDogs();

            if(rescuedDogs != null)
            {
                for (int i = 0; i < rescuedDogs.Length; i++)
                {
                    // Dogs already unlocked are skipped. A dog with a name is unlocked with that
                    // name and an extra argument of 1; any other dog is unlocked by race alone.
                    if(!DogDataSave.instance.IsDogUnlocked(rescuedDogs[i].race))
                    {
                        if(rescuedDogs[i].dogName == "")
                        {
                            DogDataSave.instance.UnlockDog(rescuedDogs[i].race);
                        }
                        else
                        {
                            DogDataSave.instance.UnlockDog(rescuedDogs[i].race, rescuedDogs[i].dogName, 1);
                        }
                    }
                }
            }
            DogEquipHandler.instance.RegisterUsedDogs();
            DogDataSave.instance.SaveData();

            if (levelWasCompleted)
            {
                if (GameController.instance.AlphaLevelIncrease > 0 && GameSaveDataController.instance != null)
                {
                    GameSaveDataController.instance.LevelUpPlayerCharacterLevel();
                }

                if (GameController.instance.dogSlotIncrease > 0 && DogEquipHandler.instance != null)
                {
                    DogEquipHandler.instance.IncresePassiveSlots(GameController.instance.dogSlotIncrease);
                }
            }

            if (WorldDatabase.instance != null)
            {
                WorldDatabase.instance.CompleteLevel();
                WorldDatabase.instance.UnlockLevels();

                if (WorldDatabase.instance.IsFinalLevel(currentWorld, currentLevel))
                {
                    GameSaveDataController.instance.CompleteGame();
                }
            }

            if (GameSaveDataController.instance != null)
            {
                GameSaveDataController.instance.AddTreats(GameController.instance.dogTreatsCollected);
            }

            //Quest Item
            if (GameController.instance.GetQuestItem() == 1)
            {
                if (GameController.instance.quest != null && GameSaveDataController.instance != null)
                {
                    if (GameSaveDataController.instance.CompleteLevelQuest(currentWorld, currentLevel))
                    {
                        GameSaveDataController.instance.AddQuestItem(GameController.instance.quest.itemObtained, 1);
                    }
                }

                WorldDatabase.instance.CompleteQuest(currentWorld, currentLevel);
            }

            //Achievements
            if(AchievementsDatabase.instance != null)
            {
                if(ConstructionGrid.instance != null)
                {
                    ConstructionGrid.instance.CheckTurretsAchievements();

                    if(GameController.instance.attacksSuccessful == 0)
                    {
                        AchievementsDatabase.instance.UnlockAchievement("achieve_turrets_dontAttack");
                    }
                }

                AchievementsDatabase.instance.CheckAllClear();
            }

            if (currentWorld == GameWorlds.world1 && currentLevel == GameLevels.extra1)
            {
                GameSaveDataController.instance.SetOverworldPosition(GameWorlds.world1, GameLevels.exit1);
            }

            if (GameSaveDataController.instance != null)
            {
                DogEquipHandler.instance.SaveDogData();
                GameSaveDataController.instance.AddLevelUpItems(GameController.instance.dogTreatsCollected);
                GameSaveDataController.instance.SaveData();
            }

            // A non-blank argument overrides nextScene for NextLevel; a blank one keeps the value
            // set earlier.
            if(!string.IsNullOrWhiteSpace(nextScene))
            {
                this.nextScene = nextScene;
            }

            if (TipsDatabase.instance != null)
            {
                TipsDatabase.instance.AddTipsToPool(currentWorld, currentLevel);
            }

            if (GameOverTipsDatabase.instance != null)
            {
                GameOverTipsDatabase.instance.UnlockTips();
            }

            InputBuffer.instance.Vibrate(0f, 0f);
            GeneralUI.instance.HideUI();
            Player.instance.Win();
            realTimePause = true;

            // With no victory screen, the game moves on by itself after 4.5 s of real time, which
            // keeps counting even when time scale is 0.
            if (GameController.instance.dontShowVictoryScreen)
            {
                StartCoroutine(WaitDontShowVictoryScreen());

                UIVictoryScreen.instance.ShowVictoryNoScreen();
            }
            else
            {
                UIVictoryScreen.instance.SetStars(starCount);
                UIVictoryScreen.instance.SetItemsObtainedInfo();
                UIVictoryScreen.instance.ShowVictory();
            }
        }
    }

    IEnumerator WaitDontShowVictoryScreen()
    {
        yield return new WaitForSecondsRealtime(4.5f);

        NextLevel();
    }

    public bool IsVictory()
    {
        return victory;
    }

    public void SetScenes(string sceneName)
    {
        prevScene = SceneManager.GetActiveScene().name;
        currentScene = sceneName;
    }

    public void NextLevel()
    {
        // A stored nextScene is used once and then cleared. Otherwise the world scene from
        // WorldDatabase is loaded, falling back to the scene for the current level when that name
        // comes back empty. With no WorldDatabase, the Start scene is loaded.
        if (string.IsNullOrWhiteSpace(nextScene))
        {
            if (WorldDatabase.instance != null)
            {
                prevScene = SceneManager.GetActiveScene().name;
                currentScene = WorldDatabase.instance.GetCurrentWorldScene();

                if(currentScene == "")
                {
                    currentScene = WorldDatabase.instance.GetCurrentWorldScene(WorldDatabase.instance.GetCurrentLevel());
                }

                LoadScene(currentScene);
            }
            else
            {
                LoadScene("Start");
            }
        }
        else
        {
            prevScene = SceneManager.GetActiveScene().name;
            currentScene = nextScene;
            LoadScene(currentScene);
            nextScene = "";
        }

        StartCoroutine(ResetGameState(true));
    }

    public void GoToMyOverworld()
    {
        if (WorldDatabase.instance != null)
        {
            currentScene = WorldDatabase.instance.GetWorldScene();
            LoadScene(currentScene);
        }
    }

    public void GameOver(bool byDeath, bool byVan)
    {
        // Runs once until a reset clears gameOver. It records the defeat with its two cause flags
        // and saves, adds the level's treats, freezes the timers through realTimePause, and shows
        // the defeat screen.
        if (!gameOver)
        {
            if (GameSaveDataController.instance != null)
            {
                GameSaveDataController.instance.DefeatOnLevel(currentWorld, currentLevel, byDeath, byVan);
                GameSaveDataController.instance.SaveData();
            }

            if (GameSaveDataController.instance != null)
            {
                GameSaveDataController.instance.AddTreats(GameController.instance.dogTreatsCollected);
            }

            GeneralUI.instance.HideUI();
            gameOver = true;
            realTimePause = true;

            UIDefeatedScreen.instance.ShowDefeat();

            InputBuffer.instance.Vibrate(0f, 0f);
        }
    }

    public bool IsGameOver()
    {
        return gameOver;
    }

    public void RestartLevel()
    {
        // The restarting and exiting flags turn away repeated requests until ResetGameState clears
        // them.
        if(exiting || restarting)
        {
            return;
        }

        restarting = true;
        if (WorldDatabase.instance != null)
        {
            LoadScene(WorldDatabase.instance.GetCurrentLevelScene());
        }
        else
        {
            var sceneName = SceneManager.GetActiveScene().name;
            LoadScene(sceneName);
        }

        StartCoroutine(ResetGameState(true));
    }

    /// <summary>
    /// Same as RestartLevel, except that the flags reset one frame later instead of after the
    /// fade-out time.
    /// </summary>
    public void RestartLevelManual()
    {
        if (exiting || restarting)
        {
            return;
        }

        restarting = true;
        if (WorldDatabase.instance != null)
        {
            LoadScene(WorldDatabase.instance.GetCurrentLevelScene());
        }
        else
        {
            var sceneName = SceneManager.GetActiveScene().name;
            LoadScene(sceneName);
        }

        StartCoroutine(ResetGameState(false));
    }

    public void ExitToMap()
    {
        if (restarting || exiting)
        {
            return;
        }

        exiting = true;

        if (WorldDatabase.instance != null)
        {
            GoToMyOverworld();
        }
        else
        {
            LoadScene("Start");
        }

        StartCoroutine(ResetGameState(true));
    }

    /// <summary>
    /// Unlike ExitToMap, this and ExitGame skip the restarting/exiting guard and reset without
    /// waiting for the fade.
    /// </summary>
    public void ExitToMenu()
    {
        LoadScene("Start");

        StartCoroutine(ResetGameState(false));
    }

    public void ExitGame()
    {
        if (WorldDatabase.instance != null)
        {
            GoToMyOverworld();
        }
        else
        {
            LoadScene("Start");
        }

        StartCoroutine(ResetGameState(false));
    }

    /// <summary>
    /// Hands the load to SceneFadeInOut.EndScene when a fader exists; otherwise the scene loads at
    /// once.
    /// </summary>
    private void LoadScene(string sceneName)
    {
        if (SceneFadeInOut.instance != null)
        {
            SceneFadeInOut.instance.EndScene(sceneName);
        }
        else
        {
            SceneManager.LoadScene(sceneName);
        }
    }

    //Pause when app minimizes
    private void OnApplicationPause(bool pause)
    {
        // Only a suspend during a started level forces a pause. Resuming does nothing here, so the
        // game stays paused until the player unpauses.
        if (pause)
        {
            if (GameController.instance != null && GameController.instance.gameStarted)
            {
                ForcePause();
            }
        }
    }
}
