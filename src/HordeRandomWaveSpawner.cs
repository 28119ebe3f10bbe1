/*
 * Runs an endless horde mode. At start it shuffles the indices of the configured waves into a play
 * order and then plays that order one wave at a time. Update advances the global clocks and calls
 * CheckWaves on alternate frames; CheckWaves spawns enemies whose spawn time has passed in every
 * started wave. Update also calls CheckNextWave on every frame to count down the pre-wait before
 * the next wave in the shuffled order. Spawned enemies are kept in a list that is purged of
 * destroyed objects every few frames, which lowers the remaining-enemy count. Once the last slot
 * is over and no tracked enemy is left, the waves are reset and reshuffled, and play restarts from
 * the first slot.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class HordeRandomWaveSpawner : MonoBehaviour {

	public static HordeRandomWaveSpawner instance;

	[Header("Horde controls")]
	public bool hordeStart = false;
	public bool nextWaveAvailable = false;
	/// <summary>
	/// Indexes selectedWaves rather than waves, so the wave being played is
	/// waves[selectedWaves[currentWave]]. -1 means no wave has started yet, and NextWave increments
	/// it before using it.
	/// </summary>
	public int currentWave = -1;
	public bool victoryOnLastWave = false;
	/// <summary>
	/// Makes objectsToActivateAtPreWait activate only on the first frame of a pre-wait countdown;
	/// NextWave clears it.
	/// </summary>
	bool firstTimeNextWaveAvailable = false;

	public float hordeGlobalTimeCounter = 0f;
	/// <summary>
	/// Besides frame time, this counter also receives the unspent pre-wait of a wave that is
	/// started (see NextWave).
	/// </summary>
	public float trueGlobalTimeCounter = 0f;

	List<GameObject> enemiesList;
	/// <summary>
	/// Frames between two purges of destroyed enemies from enemiesList; 5 means CleanEnemiesList
	/// runs on every fifth frame.
	/// </summary>
	int frameChecksTotal = 5;
	int frameChecks;

	[Header("Sound Effects")]
	public AudioClip sfx_nextWaveReady;
	/// <summary>
	/// Makes the ready sound play once per pre-wait; NextWave clears it.
	/// </summary>
	bool soundNextWaveReady;
	public AudioClip sfx_nextWaveStart;


	[Header("Enemy waves")]
	public EnemyWave[] waves;
	EnemyWave currentEnemyWave;

	[Header("OrderedActivation")]
	public List<HordEndGameObjectHandler> activateAtEndOfHorde;

	/// <summary>
	/// Advanced each time the next-wave button becomes available, so the first such moment applies
	/// activateAtEndOfHorde[0], the second applies entry 1, and so on. Moments beyond the list
	/// count change nothing.
	/// </summary>
	int hordeIndex = -1;

	[System.Serializable]
	public class HordEndGameObjectHandler {
		public List<GameObject> objectsToActivate;
		public List<GameObject> objectsToDeactivate;
	}

	/// <summary>
	/// Set by CheckWaves when any started wave has spawned all its enemies, and cleared by
	/// NextWave; CheckNextWave waits for it before counting down.
	/// </summary>
	bool waveOver = false;
	int totalEnemies;
	/// <summary>
	/// Carries over into the next wave: NextWave adds the leftover count to the new wave's spawn
	/// count.
	/// </summary>
	int remainingEnemies;
	float remainingTime;
	float firstHintTime = 10f;

	float nextWaveTime;

	/// <summary>
	/// selectedWaves holds the shuffled play order. availableWaves is the pool that SetRandomWaves
	/// draws from, and it is empty once shuffling is done.
	/// </summary>
	List<int> selectedWaves;
	List<int> availableWaves;

	bool intervalCheck = false;
	/// <summary>
	/// Time of the frame on which CheckWaves was skipped; it is added to the next CheckWaves step
	/// and then zeroed.
	/// </summary>
	float skippedWaveDelta = 0f;

	/// <summary>
	/// Builds one false spawned flag per spawn time, which CheckWaves reads by the same index. Both
	/// index lists must exist before ResetWaves, because ResetWaves clears them.
	/// </summary>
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
		enemiesList = new List<GameObject>();
		frameChecks = frameChecksTotal;
		selectedWaves = new List<int>();
		availableWaves = new List<int>();
		// ResetWaves fills availableWaves with every wave index, and SetRandomWaves then uses them
		// up, so these two calls must stay in this order.
		ResetWaves();


		SetRandomWaves();

		if (hordeStart) {
			StartHorde();
		}
	}
	
	void Update () {
		// While paused, nothing advances, including the clocks, the enemy purge and the restart
		// check.
		if (GeneralGameController.instance.IsPaused()) {
			return;
		}

		if (hordeStart) {
			hordeGlobalTimeCounter += Time.deltaTime;
			trueGlobalTimeCounter += Time.deltaTime;
			// CheckWaves runs only every other frame; the delta of the skipped frame is carried
			// over so wave clocks still follow real time.
			if (intervalCheck) {
				CheckWaves();
			} else {
				skippedWaveDelta += Time.deltaTime;
			}
			intervalCheck = !intervalCheck;
			CheckNextWave();
		}

		if (nextWaveAvailable) {
			GeneralUI.instance.SetNextWaveTimer(remainingTime);
		}

		// Counts down to the next purge of destroyed enemies.
		frameChecks--;
		if (frameChecks <= 0) {
			CleanEnemiesList();
			frameChecks = frameChecksTotal;
		}

		// With 3 waves, once slot 2 is over and the list is empty, 2 + 1 >= 3 holds. currentWave
		// is set to -1 so that NextWave's increment lands on slot 0 of the new order.
		if (currentWave + 1 >= waves.Length && waveOver && enemiesList.Count <= 0) {
			ResetWaves();
			SetRandomWaves();
			currentWave = -1;
			NextWave();
			
		}
	}

	/// <summary>
	/// Walks backward so that RemoveAt never shifts an entry that has not been visited yet. Unity's
	/// == null is true for destroyed objects, and each one found lowers remainingEnemies by one.
	/// </summary>
	void CleanEnemiesList() {
		for (int i = enemiesList.Count - 1; i >= 0; i--) {
			if (enemiesList[i] == null) {
				remainingEnemies--;
				enemiesList.RemoveAt(i);

			}
			// This check runs on every pass of the loop, so the list for the current slot is
			// activated again for each entry while the count is at or below zero.
			if (remainingEnemies <= 0) {
				ActivateList(waves[selectedWaves[currentWave]].objectsToActivateOnWaveKilled);
				
			}
		}
	}

	/// <summary>
	/// Hides the button and the lane arrows before the first NextWave call moves currentWave from
	/// -1 to 0.
	/// </summary>
	public void StartHorde() {
		hordeStart = true;
		GeneralUI.instance.HideNextWaveButton();
		DisableArrows();
		NextWave();
	}
	
	/// <summary>
	/// Leaves selectedWaves empty, so SetRandomWaves must run before NextWave indexes it. It also
	/// rewinds every wave's clocks and spawned flags so a new cycle replays them.
	/// </summary>
	public void ResetWaves() {
		availableWaves.Clear();
		selectedWaves.Clear();

		for (int a = 0; a < waves.Length; a++) {
			availableWaves.Add(a);
			waves[a].waveTimeCounter = 0f;
			waves[a].nextWavePreTimeCounter = waves[a].nextWavePreTime;
			waves[a].started = false;
			waves[a].done = false;

			for (int b = 0; b < waves[a].enemiesSpawns.Length; b++) {
				for (int c = 0; c < waves[a].enemiesSpawns[b].spawned.Count; c++) {
					waves[a].enemiesSpawns[b].spawned[c] = false;
				}
			}
		}
	}

	/// <summary>
	/// Moves a random remaining index into selectedWaves until the pool is empty. Random.Range with
	/// ints excludes its maximum. For example, with pool {0,1,2}: drawing position 1 gives 1 and
	/// leaves {0,2}; drawing 0 gives 0; the order ends as {1,0,2}. The loop count is taken before
	/// the loop because the pool shrinks inside it.
	/// </summary>
	public void SetRandomWaves() {
        int waveIndex;
		int randomizedIndex;
		int availableWavesCount = availableWaves.Count;
		for (; availableWavesCount > 0; availableWavesCount--) {
			waveIndex = Random.Range(0, availableWaves.Count);
			randomizedIndex = availableWaves[waveIndex];
			availableWaves.RemoveAt(waveIndex);
			selectedWaves.Add(randomizedIndex);
		}
	}

	/// <summary>
	/// The step includes the skipped frame's time, so two frames of 0.016 s advance each started
	/// wave by 0.032 s.
	/// </summary>
	public void CheckWaves() {
		float waveStep = Time.deltaTime + skippedWaveDelta;
		skippedWaveDelta = 0f;
		for (int i = 0; i < waves.Length; i++) {
			if (!waves[i].done && waves[i].started) {
				waves[i].waveTimeCounter += waveStep;
				// Shadows the field. It turns false if any flag was still unset when visited, so a
				// wave whose last enemy spawns on this pass is marked done only on the following
				// pass.
				bool waveOver = true;
				for (int j = 0; j < waves[i].enemiesSpawns.Length; j++) {
					for (int k = 0; k < waves[i].enemiesSpawns[j].spawnTime.Length; k++) {
						if (!waves[i].enemiesSpawns[j].spawned[k]) {
							waveOver = false;
						}
						// Spawn times are seconds since this wave started, compared against its
						// own waveTimeCounter.
						if (!waves[i].enemiesSpawns[j].spawned[k] && waves[i].waveTimeCounter >= waves[i].enemiesSpawns[j].spawnTime[k]) {
							waves[i].enemiesSpawns[j].spawned[k] = true;
							SpawnEnemy(waves[i].enemiesSpawns[j].character, waves[i].enemiesSpawns[j].spawnPoint.position);
						}
					}
				}

				// Waves are scanned in configured order, not play order, and a wave that was
				// started earlier and has not yet finished can still mark itself done here.
				if (waveOver) {
					//Activate OnWaveEnd
					this.waveOver = true;
					waves[i].done = true;
					ActivateList(waves[i].objectsToActivateAtWaveEnd);
				}
			}
		}

	}

	/// <summary>
	/// Runs only after the current slot has finished spawning, and only while another slot remains.
	/// </summary>
	public void CheckNextWave() {
		if (currentWave + 1 < waves.Length && waveOver) {
			// In short: the next wave does not wait for a button press, and it either ignores
			// remaining enemies or has none left to wait for.
			if ((!waves[selectedWaves[currentWave + 1]].startTimerAtLastEnemy && !waves[selectedWaves[currentWave + 1]].startUntilPressStart) || (waves[selectedWaves[currentWave + 1]].startTimerAtLastEnemy && remainingEnemies <= 0 && !waves[selectedWaves[currentWave + 1]].startUntilPressStart)) {
				// Counts down by full frame time on every frame, unlike CheckWaves. remainingTime
				// keeps the unclamped value, which can fall just below zero.
				waves[selectedWaves[currentWave + 1]].nextWavePreTimeCounter -= Time.deltaTime;
				remainingTime = waves[selectedWaves[currentWave + 1]].nextWavePreTimeCounter;
				if (waves[selectedWaves[currentWave + 1]].nextWavePreTimeCounter <= 0f) {
					waves[selectedWaves[currentWave + 1]].nextWavePreTimeCounter = 0f;
				}
				// The !nextWaveAvailable test makes this block run once per pre-wait, because
				// NextWave sets the flag back to false.
				if (!waves[selectedWaves[currentWave + 1]].cannotBeCalledManually && !nextWaveAvailable) {
					nextWaveAvailable = true;
					GeneralUI.instance.ShowNextWaveButton(false);
					if (sfx_nextWaveReady != null && !soundNextWaveReady) {
						if (SoundEffectsHandler.instance != null) {
							SoundEffectsHandler.instance.PlaySfx(sfx_nextWaveReady, true);
						}
						soundNextWaveReady = true;
					}

					// Ordered end-of-horde activations advance here, so they step forward each
					// time the button first appears.
					hordeIndex++;
					if (hordeIndex < activateAtEndOfHorde.Count) {
						for (int i = 0; i < activateAtEndOfHorde[hordeIndex].objectsToActivate.Count; i++) {
							activateAtEndOfHorde[hordeIndex].objectsToActivate[i].SetActive(true);
						}
						for (int i = 0; i < activateAtEndOfHorde[hordeIndex].objectsToDeactivate.Count; i++) {
							activateAtEndOfHorde[hordeIndex].objectsToDeactivate[i].SetActive(false);
						}
					}

				}
				if (!firstTimeNextWaveAvailable) {
					firstTimeNextWaveAvailable = true;
					ActivateList(waves[selectedWaves[currentWave + 1]].objectsToActivateAtPreWait);
				}

				// Waves marked startUntilPressStart never start here; they start only through
				// NextWaveGo.
				if (!waves[selectedWaves[currentWave + 1]].startUntilPressStart && waves[selectedWaves[currentWave + 1]].nextWavePreTimeCounter <= 0f) {
					NextWave();
					GeneralUI.instance.HideNextWaveButton();
				}
			}
		}
	}

	/// <summary>
	/// Entry point for the next-wave button: the first press starts the horde, and later presses
	/// start the next slot at once.
	/// </summary>
	public void NextWaveGo() {
		GeneralUI.instance.HideNextWaveButton();
		if (!hordeStart) {
			Debug.Log("hi1");
			StartHorde();
		}
		else {
			Debug.Log("hi2");
			NextWave();
		}
	}

	/// <summary>
	/// Advances currentWave and starts the wave stored at that slot of the shuffled order.
	/// </summary>
	public void NextWave() {
		if (!hordeStart) {
			hordeStart = true;
		}
		currentWave++;
		waves[selectedWaves[currentWave]].started = true;
		// The unspent pre-wait is added to the clock. Starting with 4 s left adds 4 s. The first
		// slot is skipped because it has no pre-wait in front of it.
		if (currentWave != 0) {
			trueGlobalTimeCounter += waves[selectedWaves[currentWave]].nextWavePreTimeCounter;
		}
		nextWaveAvailable = false;
		firstTimeNextWaveAvailable = false;
		totalEnemies = 0;
		for (int i = 0; i < waves[selectedWaves[currentWave]].enemiesSpawns.Length; i++) {
			for (int j = 0; j < waves[selectedWaves[currentWave]].enemiesSpawns[i].spawnTime.Length; j++) {
				totalEnemies++;
			}
		}
		// If 6 enemies are scheduled and 2 are still alive, both totalEnemies and remainingEnemies
		// become 8.
		totalEnemies += remainingEnemies;
		remainingEnemies = totalEnemies;
		waveOver = false;
		ActivateList(waves[selectedWaves[currentWave]].objectsToActivateAtWaveStart);

		if (sfx_nextWaveStart != null) {
			if (SoundEffectsHandler.instance != null) {
				SoundEffectsHandler.instance.PlaySfx(sfx_nextWaveStart, true);
			}
		}
		soundNextWaveReady = false;
	}

	/// <summary>
	/// Activates the clone, so the character template may be kept inactive in the scene. The clone
	/// is tracked so the purge can count its destruction.
	/// </summary>
	public GameObject SpawnEnemy(ActorCharacterBehaviour acb, Vector3 spawnPoint) {
		GameObject go = Instantiate(acb.gameObject, spawnPoint, Quaternion.identity);
		go.SetActive(true);
		enemiesList.Add(go);
		return go;
	}

	/// <summary>
	/// Shows a lane arrow for each spawn of waves[0] scheduled at or before firstHintTime (10 s).
	/// The lane is taken from the spawn point's z position.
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
		if (RowArrowHandler.instance != null) {
			RowArrowHandler.instance.HideAllArrows();
		}
	}

	/// <summary>
	/// Activates every object in the list; the list and its entries are expected to be non-null.
	/// </summary>
	void ActivateList(List<GameObject> list) {
		for (int i = 0; i < list.Count; i++) {
			list[i].SetActive(true);
		}
	}

}
