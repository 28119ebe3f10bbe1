/*
 * Drives a fixed-order sequence of enemy waves and keeps the wave and enemy counters in the UI
 * current. A wave can start when the true global clock reaches its waveInitialTime, when its
 * pre-wait countdown runs out after the last enemy has died, or when the player uses the next-wave
 * button. Using the button also grants scrap scaled by the pre-wait time left. Enemies are tracked
 * in a list that is purged of destroyed objects every few frames to lower the remaining count.
 * After the final wave is cleared, the game declares victory or activates a list of objects. Other
 * code can lock or unlock the button through EnableNextWave and DisableNextWave, and can add
 * enemies through AddToEnemyList.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class HordeSpawner : MonoBehaviour {

	public static HordeSpawner instance;

	[Header("Horde controls")]
	public bool hordeStart = false;
	public bool nextWaveAvailable = false;
	public int currentWave = -1;
	public bool victoryOnLastWave = false;
	/// <summary>
	/// Hides the wave info and the button, but the waves still count and run.
	/// </summary>
	public bool dontShowWaves = false;
	/// <summary>
	/// Gates both CheckNextWave and NextWaveGo. Only DisableNextWave clears it, and EnableNextWave
	/// sets it again.
	/// </summary>
	bool waveEnabled = true;
	bool firstTimeNextWaveAvailable = false;

	public float hordeGlobalTimeCounter = 0f;
	public float trueGlobalTimeCounter = 0f;

	List<GameObject> enemiesList;
	int frameChecksTotal = 5;
	int frameChecks;

	[Header("Sound Effects")]
	public AudioClip sfx_nextWaveReady;
	bool soundNextWaveReady;
	public AudioClip sfx_nextWaveStart;


	[Header("Enemy waves")]
	public EnemyWave[] waves;
	public List<GameObject> activateOnAllEnemiesKilled;

	bool waveOver = false;
	int totalEnemies;
	int remainingEnemies;
	float remainingTime;
	float firstHintTime = 10f;
	/// <summary>
	/// Scrap that pressing the button would grant. It is recomputed each frame while the button is
	/// available, and it is always a multiple of 5.
	/// </summary>
	int scrapForNextWave;

	void Start () {
		instance = this;
		for (int i = 0; i < waves.Length; i++) {
			waves[i].nextWavePreTimeCounter = waves[i].nextWavePreTime;
			for (int j = 0; j < waves[i].enemiesSpawns.Length; j++) {
				waves[i].enemiesSpawns[j].spawned = new List<bool>();
				for (int k = 0; k < waves[i].enemiesSpawns[j].spawnTime.Length; k++) {
					waves[i].enemiesSpawns[j].spawned.Add(false);
				}
			}
		}
		// SetWaveText receives currentWave + 1, which is 0 before the first wave starts.
		if (!dontShowWaves) {
			if (GeneralUI.instance != null) {
				GeneralUI.instance.SetWaveText(currentWave + 1, waves.Length);
				if (!nextWaveAvailable) {
					GeneralUI.instance.HideNextWaveButton();
				}
			}
		} else {
			GeneralUI.instance.HideWaveInfo();
			GeneralUI.instance.HideNextWaveButton();
		}
		enemiesList = new List<GameObject>();
		frameChecks = frameChecksTotal;
	}

	/// <summary>
	/// Rewinds done flags, clocks and spawned flags and sets pre-wait counters to 0. currentWave
	/// and the started flags are left as they are, so StartHorde then advances currentWave by one
	/// from its present value.
	/// </summary>
	public void Reset() {
		for (int i = 0; i < waves.Length; i++) {
			waves[i].done = false;
			waves[i].nextWavePreTimeCounter = 0f;
			waves[i].waveTimeCounter = 0f;
			for (int j = 0; j < waves[i].enemiesSpawns.Length; j++) {
				for (int k = 0; k < waves[i].enemiesSpawns[j].spawned.Count; k++) {
					waves[i].enemiesSpawns[j].spawned[k] = false;
				}
			}
		}
		nextWaveAvailable = true;
		StartHorde();
	}
	
	void Update () {
		// Any of the three pause kinds freezes the clocks, spawning, the enemy purge and the
		// end-of-horde checks.
		if (GeneralGameController.instance.IsPaused() || GeneralGameController.instance.IsPseudoPaused() || GeneralGameController.instance.IsRealTimePause()) {
			return;
		}


		if (hordeStart) {
			hordeGlobalTimeCounter += Time.deltaTime;
			trueGlobalTimeCounter += Time.deltaTime;
			// Here CheckWaves runs every frame with plain frame time.
			CheckWaves();
			if (waveEnabled) {
				CheckNextWave();
			}
		}

		if (!dontShowWaves && nextWaveAvailable) {
			// Scales the next wave's scrap by the fraction of pre-wait left. For example, 50 scrap
			// with a 20 s pre-wait and 7 s left gives 50 × 0.35 = 17.5, which CeilToInt rounds up
			// to 18.
			scrapForNextWave = Mathf.CeilToInt((float)waves[currentWave + 1].scrapAtNextWavePreTime * (remainingTime / waves[currentWave + 1].nextWavePreTime));
			// Integer division rounds down to a multiple of 5, so 18 becomes 15.
			scrapForNextWave = (scrapForNextWave / 5) * 5;
			GeneralUI.instance.SetNextWaveTimer(remainingTime);
			GeneralUI.instance.SetNextWaveScrap(scrapForNextWave);
		}

		frameChecks--;
		if (frameChecks <= 0) {
			CleanEnemiesList();
			frameChecks = frameChecksTotal;
		}

		// Once the final wave is over and no tracked enemy is left, victory is declared if
		// victoryOnLastWave is set; otherwise the activation list is emptied as it is applied, so
		// it fires only once. Between waves with no enemies left, the next wave is offered early
		// unless it can't be called manually.
		if (currentWave + 1 >= waves.Length && waveOver && enemiesList.Count <= 0 && victoryOnLastWave) {
			GeneralGameController.instance.Victory("");


		}
		else if (currentWave + 1 >= waves.Length && waveOver && enemiesList.Count <= 0) {
			for (int i = activateOnAllEnemiesKilled.Count-1; i >= 0; i--) {
				activateOnAllEnemiesKilled[i].SetActive(true);
				activateOnAllEnemiesKilled.RemoveAt(i);
			}
		}
        else if (waveOver && enemiesList.Count <= 0 && currentWave + 1 < waves.Length-1 && !waves[currentWave +1].cannotBeCalledManually) {
            nextWaveAvailable = true; //if the last wave is not cannotBeCalledManually, there's a small one frame window where the next wave still is able to start. So (currentWave +1 < waves.Length-1) here.
						if (!dontShowWaves) {
							scrapForNextWave = Mathf.CeilToInt((float)waves[currentWave + 1].scrapAtNextWavePreTime * (remainingTime / waves[currentWave + 1].nextWavePreTime));
							scrapForNextWave = (scrapForNextWave / 5) * 5;
							GeneralUI.instance.SetNextWaveTimer(remainingTime);
							GeneralUI.instance.SetNextWaveScrap(scrapForNextWave);
						}
						if (sfx_nextWaveReady != null && !soundNextWaveReady) {
							if (SoundEffectsHandler.instance != null) {
								SoundEffectsHandler.instance.PlaySfx(sfx_nextWaveReady, true);
							}
							soundNextWaveReady = true;
						}
		}
	}

	/// <summary>
	/// Walks backward so that RemoveAt is safe. Each destroyed entry (Unity's == null) lowers the
	/// count and refreshes the enemy text.
	/// </summary>
	void CleanEnemiesList() {
		for (int i = enemiesList.Count - 1; i >= 0; i--) {
			if (enemiesList[i] == null) {
				remainingEnemies--;
				GeneralUI.instance.SetEnemyText(remainingEnemies, totalEnemies);
				enemiesList.RemoveAt(i);

			}
			// Runs on every pass of the loop while the count is at or below zero, reactivating the
			// current wave's on-killed objects each time.
			if (remainingEnemies <= 0) {
				ActivateList(waves[currentWave].objectsToActivateOnWaveKilled);
			}
		}
	}

	public void StartHorde() {
		hordeStart = true;
		DisableArrows();
		NextWave();
	}

	/// <summary>
	/// Every started wave that is not done is advanced, so an earlier wave can still be spawning
	/// while a later one runs.
	/// </summary>
	public void CheckWaves() {
		for (int i = 0; i < waves.Length; i++) {
			if (!waves[i].done && waves[i].started) {
				waves[i].waveTimeCounter += Time.deltaTime;
				bool waveOver = true;
				for (int j = 0; j < waves[i].enemiesSpawns.Length; j++) {
					for (int k = 0; k < waves[i].enemiesSpawns[j].spawnTime.Length; k++) {
						if (!waves[i].enemiesSpawns[j].spawned[k]) {
							waveOver = false;
						}
						if (!waves[i].enemiesSpawns[j].spawned[k] && waves[i].waveTimeCounter >= waves[i].enemiesSpawns[j].spawnTime[k]) {
							waves[i].enemiesSpawns[j].spawned[k] = true;
							SpawnEnemy(waves[i].enemiesSpawns[j].character, waves[i].enemiesSpawns[j].spawnPoint);
						}
					}
				}

				// Only the wave at currentWave sets the shared flag, so an earlier wave that
				// finishes late does not mark the current wave as over.
				if (waveOver) {
					//Activate OnWaveEnd
					if (i == currentWave) {
						this.waveOver = true;
					}
					waves[i].done = true;
					ActivateList(waves[i].objectsToActivateAtWaveEnd);
				}
			}
		}

	}

	/// <summary>
	/// Unlocks the button and resets the offered scrap to the full scrapAtNextWavePreTime, without
	/// waiting for any countdown.
	/// </summary>
	public void EnableNextWave()
	{
		hordeStart = true;
        nextWaveAvailable = true;
        waveEnabled = true;
        if (dontShowWaves)
        {
            GeneralUI.instance.ShowNextWaveButton(false);
            GeneralUI.instance.HideNextWaveButton();
        }
        else
        {
			// Waves with a zero pre-time never show the button.
			if (waves[currentWave + 1].nextWavePreTime != 0)
			{
				GeneralUI.instance.ShowNextWaveButton(true);
			}
        }

        scrapForNextWave = waves[currentWave + 1].scrapAtNextWavePreTime;
        GeneralUI.instance.SetNextWaveScrap(scrapForNextWave);
        if (sfx_nextWaveReady != null && !soundNextWaveReady) {
            if (SoundEffectsHandler.instance != null) {
                SoundEffectsHandler.instance.PlaySfx(sfx_nextWaveReady, true);
            }
            soundNextWaveReady = true;
        }
    }

    /// <summary>
    /// Keeps the button closed and stops CheckNextWave until EnableNextWave is called.
    /// </summary>
    public void DisableNextWave()
    {
        nextWaveAvailable = false;
        waveEnabled = false;
        GeneralUI.instance.HideNextWaveButton();
    }

    /// <summary>
    /// Has two independent tests: the first runs the pre-wait countdown and offers the button, and
    /// the second starts the wave.
    /// </summary>
    public void CheckNextWave() {
		if (currentWave + 1 < waves.Length) {
			// For a timed wave, the countdown window opens nextWavePreTime seconds before
			// waveInitialTime. For example, with waveInitialTime 60 and nextWavePreTime 15, it
			// opens when the true clock reaches 45. A last-enemy wave opens once remainingEnemies
			// is at or below 0.
			if ((trueGlobalTimeCounter >= waves[currentWave + 1].waveInitialTime - waves[currentWave + 1].nextWavePreTime && !waves[currentWave + 1].startTimerAtLastEnemy && !waves[currentWave + 1].startUntilPressStart) || (waves[currentWave + 1].startTimerAtLastEnemy && remainingEnemies <= 0 && !waves[currentWave + 1].startUntilPressStart)) {
				waves[currentWave + 1].nextWavePreTimeCounter -= Time.deltaTime;
				remainingTime = waves[currentWave + 1].nextWavePreTimeCounter;
				if (waves[currentWave + 1].nextWavePreTimeCounter <= 0f) {
					waves[currentWave + 1].nextWavePreTimeCounter = 0f;
				}
				if (!waves[currentWave + 1].cannotBeCalledManually) {
					nextWaveAvailable = true;
                    if (dontShowWaves)
                    {
                        GeneralUI.instance.ShowNextWaveButton(false);
                        GeneralUI.instance.HideNextWaveButton();
                    }
                    else
                    {
						if (waves[currentWave + 1].nextWavePreTime != 0)
						{
							GeneralUI.instance.ShowNextWaveButton(true);
						}
                    }
                    
					if (sfx_nextWaveReady != null && !soundNextWaveReady) {
						if (SoundEffectsHandler.instance != null) {
							SoundEffectsHandler.instance.PlaySfx(sfx_nextWaveReady, true);
						}
						soundNextWaveReady = true;
					}
				}
				if (!firstTimeNextWaveAvailable) {
					firstTimeNextWaveAvailable = true;
					ActivateList(waves[currentWave + 1].objectsToActivateAtPreWait);
				}
			}
			
			// A timed wave starts when the true clock reaches waveInitialTime (60 in the example
			// above), and a last-enemy wave starts when its countdown reaches 0. Waves marked
			// startUntilPressStart start only through NextWaveGo.
			if ((trueGlobalTimeCounter >= waves[currentWave + 1].waveInitialTime && !waves[currentWave + 1].startTimerAtLastEnemy && !waves[currentWave + 1].startUntilPressStart) || (waves[currentWave + 1].startTimerAtLastEnemy && waves[currentWave + 1].nextWavePreTimeCounter <= 0f && !waves[currentWave + 1].startUntilPressStart)) {
				NextWave();
				GeneralUI.instance.HideNextWaveButton();
			}
		}
	}

	/// <summary>
	/// Ignores presses unless the button is both offered and enabled. Scrap is granted only when a
	/// GameController exists, using the value last computed in Update or EnableNextWave.
	/// </summary>
	public void NextWaveGo() {
		if (!nextWaveAvailable || !waveEnabled) { return; }

		GeneralUI.instance.HideNextWaveButton();
		// The scrap is granted before NextWave runs, and NextWave then moves currentWave on.
		if (GameController.instance != null) {
			GeneralUI.instance.ShowNextWaveScrap();
			GameController.instance.AddScrap(scrapForNextWave);
		}
		if (!hordeStart) {
			StartHorde();
		}
		else {
			NextWave();
		}
	}

	/// <summary>
	/// Advances currentWave, marks the wave started, rebuilds the enemy counts and refreshes the
	/// UI. The final wave gets its own start feedback.
	/// </summary>
	public void NextWave() {
		if (!hordeStart) {
			hordeStart = true;
		}
		currentWave++;
		waves[currentWave].started = true;
		// Adds the unspent pre-wait to the true clock. Starting with 8 s left moves it forward 8
		// s, so the waveInitialTime of each later wave arrives 8 s sooner.
		if (currentWave != 0) {
			trueGlobalTimeCounter += waves[currentWave].nextWavePreTimeCounter;
		}
		nextWaveAvailable = false;
		firstTimeNextWaveAvailable = false;
		totalEnemies = 0;
		for (int i = 0; i < waves[currentWave].enemiesSpawns.Length; i++) {
			for (int j = 0; j < waves[currentWave].enemiesSpawns[i].spawnTime.Length; j++) {
				totalEnemies++;
			}
		}
		// Enemies still alive carry over: with 6 scheduled and 2 alive, the counts become 8 of 8.
		totalEnemies += remainingEnemies;
		remainingEnemies = totalEnemies;
		if (GeneralUI.instance != null) {
			GeneralUI.instance.SetWaveText(currentWave+1, waves.Length);
			GeneralUI.instance.SetEnemyText(remainingEnemies, totalEnemies);
			if (!dontShowWaves) {
				// currentWave == waves.Length - 1 identifies the final wave.
				if (currentWave == waves.Length - 1) {
					GeneralUI.instance.ShowFeedbackFinalWaveStart();
				}
				else {
					GeneralUI.instance.ShowFeedbackWaveStart();
				}
			}
		}
		waveOver = false;
		ActivateList(waves[currentWave].objectsToActivateAtWaveStart);

		if (sfx_nextWaveStart != null) {
			if (SoundEffectsHandler.instance != null) {
				SoundEffectsHandler.instance.PlaySfx(sfx_nextWaveStart, true);
			}
		}
		soundNextWaveReady = false;
	}

	/// <summary>
	/// Instantiating the component clones its whole GameObject and returns the clone's component.
	/// The clone is activated and tracked for the purge.
	/// </summary>
	public GameObject SpawnEnemy(ActorCharacterBehaviour acb, Transform spawnPoint) {
		ActorCharacterBehaviour acbTemp = Instantiate(acb, spawnPoint.position, Quaternion.identity) as ActorCharacterBehaviour;
		acbTemp.gameObject.SetActive(true);
		// If the spawn transform carries a SpawnPoint, the new actor is passed to its Spawn
		// method.
		SpawnPoint sp = spawnPoint.GetComponent<SpawnPoint>();
		if (sp != null) {
			sp.Spawn(acbTemp);
		}
		enemiesList.Add(acbTemp.gameObject);
		return acbTemp.gameObject;
	}

	/// <summary>
	/// Enemies created by other code, outside this spawner, count toward the totals and toward
	/// clearing the current wave.
	/// </summary>
	public void AddToEnemyList(ActorCharacterBehaviour acb) {
		enemiesList.Add(acb.gameObject);
		totalEnemies++;
		remainingEnemies++;
	}

	/// <summary>
	/// Shows a lane arrow for each spawn of the first wave scheduled at or before firstHintTime (10
	/// s). The lane is taken from the spawn point's z position.
	/// </summary>
	void ShowStartWaveHint() {
		if (RowArrowHandler.instance != null) {
			
			for (int i = 0; i < waves[0].enemiesSpawns.Length; i++) {
				for (int j = 0; j < waves[0].enemiesSpawns[i].spawnTime.Length; j++) {
					if (waves[0].enemiesSpawns[i].spawnTime[j] <= firstHintTime) {
						RowArrowHandler.instance.ShowArrow(LevelLaneCoords.instance.CheckWhatLane(waves[0].enemiesSpawns[i].spawnPoint.position.z));
					}
				}
			}
		}
	}

	void DisableArrows() {
		if ( RowArrowHandler.instance != null) {
			RowArrowHandler.instance.HideAllArrows();
		}
	}

	void ActivateList(List<GameObject> list) {
		for (int i = 0; i < list.Count; i++) {
			list[i].SetActive(true);
		}
	}

    /// <summary>
    /// Removes the next-wave button and the wave info from the UI whenever this component stops
    /// running; Unity's bool conversion skips this if the UI object has been destroyed.
    /// </summary>
    private void OnDisable()
    {
		if (GeneralUI.instance)
		{
			GeneralUI.instance.HideNextWaveButton();
			GeneralUI.instance.HideWaveInfo();
		}
    }


}
