/*
 * Drives the overworld map after a scene load: it waits for save and world data, sets every
 * OverworldElement's visuals from its unlocked, visited and completed state, then plays a timed
 * reveal sequence in Update. The reveal runs in order: an initial delay, pre-paths, a delay, paths
 * tier by tier, timed post-level events, queued object activations and exit tips. Until it ends,
 * the level nodes are kept disabled. Once it ends, their earlier active states are restored and
 * any reminder or quest check is raised once. Lookup methods return per-level intro and exit data
 * by scanning elements for the first matching level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OverworldElementHandler : MonoBehaviour
{
	/// <summary>
	/// Singleton set in Awake, read by OverworldElement triggers and other overworld scripts; the
	/// last handler to wake wins.
	/// </summary>
	public static OverworldElementHandler instance;

	[Header("World Elements")]
	public GameWorlds currentWorld;

	public OverworldElement[] elements;

	public GameObject overlayDogsReveal;

	[Header("UnlockLevel")]
	public GameObject unlockLevelEffect;

	public float levelAppearTime;

	public float unlockLevelTime;

	[Space(10f)]
	public GameObject removeBarrierEffect;

	public float barrierAppearTime;

	public float changeBarrierTime;

	[Header("Path opening")]
	public Sprite stageComplete;

	public float delayTime = 1f;

	/// <summary>
	/// Seconds between revealing successive path tiles.
	/// </summary>
	public float timePerTile = 0.1f;

	/// <summary>
	/// Shared by OpenPrePath, OpenPath, OpenPath2 and OpenPath3, so only one of them advances per
	/// tick.
	/// </summary>
	private float TimePerTileCounter;

	private List<GameLevels> unlockLevelsQueue;

	/// <summary>
	/// Shared by UnlockLevelEffect and ChangeBarrierEffect, along with timeCounter, so only one of
	/// the two effects can run at a time.
	/// </summary>
	private OverworldElement currentlyWorkingOn;

	private List<OverworldElement> changeBarriersQueue;

	private int barrierIndex;

	/// <summary>
	/// Objects revealed one per activationInterval near the end of the reveal sequence, after
	/// post-level events finish.
	/// </summary>
	private List<GameObject> objectsToActivate = new List<GameObject>();

	private float activationIntervalCounter;

	private float activationInterval = 0.6f;

	/// <summary>
	/// Countdown in seconds before any reveal step starts; the 0.3 and 0.8 counters below gate the
	/// path tiers and the exit tips in the same way.
	/// </summary>
	private float initialDelayTime = 0.4f;

	private float extraDelayTime = 0.1f;

	private float extraDelayTimeCounter2 = 0.3f;

	private float extraDelayTimeCounter3 = 0.8f;

	/// <summary>
	/// Reveal queues, one per path tier; finished PathToOpen entries push their separations into
	/// paths2, and finished PathToOpen2 entries push theirs into paths3.
	/// </summary>
	private List<PathToOpen> prePath;

	private List<PathToOpen> paths;

	private List<PathToOpen2> paths2;

	private List<PathToOpen3> paths3;

	private bool eventHappening;

	private float timeCounter;

	private Tip[] exitTips;

	private List<OverworldEvent> postLevelEvents;

	/// <summary>
	/// Total of all post-level event durations; the event stage runs while eventTimeCounter is
	/// below it.
	/// </summary>
	private float eventTime;

	private float eventTimeCounter;

	private int postEventIndex;

	/// <summary>
	/// Set only at the end of ManageOverworld, so Update does nothing until the element states are
	/// initialised.
	/// </summary>
	private bool managed;

	private float extraDelayTimeCounter;

	private bool levelsEnabled;

	/// <summary>
	/// Active states captured per element index when levels are hidden, used to restore them later.
	/// </summary>
	private List<bool> levelsPrevEnabled;

	private List<OverworldDogsDisplay> dogsInDisplay;

	private ReminderForm currentReminder;

	private bool questReminder;

	public bool overLevel { get; set; }

	/// <summary>
	/// True while the reveal sequence in Update is running; it is set when there are paths to open
	/// or dogs not yet shown.
	/// </summary>
	public bool showingUnlocks { get; set; }

	private void Awake()
	{
		instance = this;
	}

	private void Start()
	{
		unlockLevelsQueue = new List<GameLevels>();
		changeBarriersQueue = new List<OverworldElement>();
		prePath = new List<PathToOpen>();
		paths = new List<PathToOpen>();
		paths2 = new List<PathToOpen2>();
		paths3 = new List<PathToOpen3>();
		levelsPrevEnabled = new List<bool>();
		dogsInDisplay = new List<OverworldDogsDisplay>();
		// A freshly completed level has its barrier swap queued, and the flag is cleared so it
		// fires once per completion.
		if (GeneralGameController.instance != null && GeneralGameController.instance.levelCompleted)
		{
			GeneralGameController.instance.levelCompleted = false;
			ChangeBarrier(WorldDatabase.instance.GetCurrentLevel());
		}
		exitTips = null;
		managed = false;
		StartCoroutine(ManageOverworld());
	}

	/// <summary>
	/// Yields frame by frame until the save data and WorldDatabase report loaded, and once more
	/// each if a sticker queue exists or a new sticker is showing. After that, all element state is
	/// applied before managed lets Update run.
	/// </summary>
	private IEnumerator ManageOverworld()
	{
		if (GameSaveDataController.instance != null)
		{
			while (!GameSaveDataController.instance.loaded)
			{
				yield return new WaitForEndOfFrame();
			}
			while (!WorldDatabase.instance.loaded)
			{
				yield return new WaitForEndOfFrame();
			}
			if (NewStickerQueue.instance != null)
			{
				yield return new WaitForEndOfFrame();
			}
			if (CollectionsHandler.instance != null && CollectionsHandler.instance.showingNewSticker)
			{
				yield return new WaitForEndOfFrame();
			}
			for (int i = 0; i < elements.Length; i++)
			{
				LevelsData levelData = GameSaveDataController.instance.GetLevelData(currentWorld, elements[i].level);
				// A level counts as unlocked if either the save record or WorldDatabase says so.
				if (levelData.unlocked || WorldDatabase.instance.IsLevelUnlocked(elements[i].world, elements[i].level))
				{
					elements[i].LevelOnPath.SetActive(true);
					if (elements[i].lockedLevel != null)
					{
						elements[i].lockedLevel.SetActive(false);
					}
					// An incomplete unlocked level with pre-path tiles gets them hidden and
					// queued, so they draw in tile by tile.
					if (!levelData.completed && elements[i].pre_path.path.Length != 0)
					{
						prePath.Add(elements[i].pre_path);
						HidePath(elements[i].pre_path);
					}
					if (levelData.completed)
					{
						if (elements[i].IconContainer != null)
						{
							elements[i].IconContainer.sprite = stageComplete;
						}
						if (elements[i].incompleteLevel != null)
						{
							elements[i].incompleteLevel.SetActive(false);
						}
						if (elements[i].completeLevel != null)
						{
							elements[i].completeLevel.SetActive(true);
						}
						// The path animates only on the first completion when returning straight
						// from that level's scene; otherwise afterFirstExitEvents are shown. For
						// example, completes == 2 skips the animation.
						if (levelData.completes == 1 && GeneralGameController.instance.prevScene == WorldDatabase.instance.GetLevelScene(elements[i].world, elements[i].level))
						{
							HidePath(elements[i].path);
							if (elements[i].path.path.Length != 0)
							{
								paths.Add(elements[i].path);
							}
							else if (elements[i].path.separations.Length != 0)
							{
								for (int m = 0; m < elements[i].path.separations.Length; m++)
								{
									paths2.Add(elements[i].path.separations[m]);
								}
							}
						}
						else if (elements[i].afterFirstExitEvents != null)
						{
							for (int k = 0; k < elements[i].afterFirstExitEvents.Length; k++)
							{
								elements[i].afterFirstExitEvents[k].SetActive(true);
							}
						}
						// Completed barriers pair with incomplete ones: on completion every
						// incomplete barrier is hidden and every completed one shown.
						for (int j = 0; j < elements[i].incompleteBarriers.Length; j++)
						{
							elements[i].incompleteBarriers[j].SetActive(false);
						}
						for (int l = 0; l < elements[i].completedBarriers.Length; l++)
						{
							elements[i].completedBarriers[l].SetActive(true);
						}
					}
					else
					{
						if (elements[i].incompleteLevel != null)
						{
							elements[i].incompleteLevel.SetActive(true);
						}
						if (elements[i].completeLevel != null)
						{
							elements[i].completeLevel.SetActive(false);
						}
						HidePath(elements[i].path);
						for (int n = 0; n < elements[i].incompleteBarriers.Length; n++)
						{
							elements[i].incompleteBarriers[n].SetActive(true);
						}
						for (int num = 0; num < elements[i].completedBarriers.Length; num++)
						{
							elements[i].completedBarriers[num].SetActive(false);
						}
						// An unlocked but never-visited level shows the locked visual again, even
						// though it was disabled above.
						if (!levelData.visited)
						{
							if (elements[i].lockedLevel != null)
							{
								elements[i].lockedLevel.SetActive(true);
							}
						}
						else if (elements[i].incompleteLevel != null)
						{
							elements[i].incompleteLevel.SetActive(true);
						}
					}
				}
				else
				{
					if (elements[i].lockedLevel != null)
					{
						elements[i].lockedLevel.SetActive(true);
					}
					if (elements[i].incompleteLevel != null)
					{
						elements[i].incompleteLevel.SetActive(false);
					}
					if (elements[i].completeLevel != null)
					{
						elements[i].completeLevel.SetActive(false);
					}
					for (int num2 = 0; num2 < elements[i].incompleteBarriers.Length; num2++)
					{
						elements[i].incompleteBarriers[num2].SetActive(true);
					}
					for (int num3 = 0; num3 < elements[i].completedBarriers.Length; num3++)
					{
						elements[i].completedBarriers[num3].SetActive(false);
					}
					HidePath(elements[i].path);
				}
				// Dog displays are gathered only when this overworld is the loaded one and world1
				// level1 is complete; a race of 0 is skipped. The first such visit also starts the
				// reveal sequence.
				if (WorldDatabase.instance.currentLoadedWorld == OverworldHandler.instance.currentWorld && WorldDatabase.instance.overworldIndex == OverworldHandler.instance.overworldIndex && GameSaveDataController.instance.IsLevelCompleted(GameWorlds.world1, GameLevels.level1))
				{
					if (!WorldDatabase.instance.GetOverworldDogsShown(OverworldHandler.instance.currentWorld, OverworldHandler.instance.overworldIndex))
					{
						OverworldDogsDisplay component = elements[i].GetComponent<OverworldDogsDisplay>();
						if (component != null && component.race != 0)
						{
							dogsInDisplay.Add(component);
						}
						showingUnlocks = true;
					}
					else
					{
						OverworldDogsDisplay component2 = elements[i].GetComponent<OverworldDogsDisplay>();
						if (component2 != null && component2.race != 0)
						{
							dogsInDisplay.Add(component2);
						}
					}
				}
			}
			// Path end markers are hidden up front and shown again only when their path finishes
			// revealing.
			if (prePath.Count > 0)
			{
				showingUnlocks = true;
				for (int num4 = prePath.Count - 1; num4 >= 0; num4--)
				{
					if (prePath[num4].pathEnd != null)
					{
						prePath[num4].pathEnd.SetActive(false);
					}
				}
			}
			if (paths.Count > 0 || paths2.Count > 0)
			{
				showingUnlocks = true;
				for (int num5 = paths.Count - 1; num5 >= 0; num5--)
				{
					if (paths[num5].pathEnd != null)
					{
						paths[num5].pathEnd.SetActive(false);
					}
				}
				for (int num6 = paths2.Count - 1; num6 >= 0; num6--)
				{
					if (paths2[num6].pathEnd != null)
					{
						paths2[num6].pathEnd.SetActive(false);
					}
				}
			}
			GameLevels currentLevel = WorldDatabase.instance.GetCurrentLevel();
			// Exit tips, post-level events and reminders are prepared only when the previous level
			// has just gone from incomplete to complete.
			if (WorldDatabase.instance != null && WorldDatabase.instance.previousIncomplete && WorldDatabase.instance.previousNowComplete)
			{
				exitTips = GetExitTips(currentLevel);
				postLevelEvents = GetPostLevelEvents(currentLevel);
				if (postLevelEvents != null)
				{
					for (int num7 = 0; num7 < postLevelEvents.Count; num7++)
					{
						eventTime += postLevelEvents[num7].eventDuration;
						if (num7 > 0)
						{
							// Each event's start time is the sum of the earlier durations. For
							// durations 2, 3 and 1, the starts are 0, 2 and 5 and eventTime is 6.
							postLevelEvents[num7].eventDurationSum = postLevelEvents[num7 - 1].eventDuration + postLevelEvents[num7 - 1].eventDurationSum;
						}
					}
					// GetPostLevelEvents returns null instead of an empty list, so index 0 exists
					// here; the first event starts at once and Update continues from index 1.
					if (postLevelEvents[0].eventToHappen != null)
					{
						postLevelEvents[0].eventToHappen.SetActive(true);
					}
					eventTimeCounter = 0f;
					postEventIndex = 1;
				}
				ReminderForm reminder = GetReminder(currentLevel);
				if (reminder != null)
				{
					currentReminder = reminder;
				}
			}
			questReminder = GetQuestReminder(currentLevel);
		}
		else
		{
			Debug.LogError("No Game Save File Controller!!!");
		}
		// Dogs already marked shown appear at once; otherwise the reveal overlay is used. The flag
		// is then set so the overlay appears only on the first qualifying visit.
		if (WorldDatabase.instance.GetOverworldDogsShown(OverworldHandler.instance.currentWorld, OverworldHandler.instance.overworldIndex))
		{
			DisplayDogs();
		}
		else if (GameSaveDataController.instance.IsLevelCompleted(GameWorlds.world1, GameLevels.level1) && overlayDogsReveal != null)
		{
			overlayDogsReveal.SetActive(true);
		}
		if (GameSaveDataController.instance.IsLevelCompleted(GameWorlds.world1, GameLevels.level1))
		{
			WorldDatabase.instance.SetOverworldDogsShown(OverworldHandler.instance.currentWorld, OverworldHandler.instance.overworldIndex, true);
		}
		if (extraDelayTimeCounter > 0f)
		{
			extraDelayTimeCounter += extraDelayTime;
		}
		// Clearing prevScene stops a later overworld load from replaying the first-completion path
		// animation.
		GeneralGameController.instance.prevScene = "";
		managed = true;
		levelsEnabled = false;
		// Level nodes stay hidden during the reveal; Update re-enables them when showingUnlocks
		// ends.
		SetLevelsAvailability(available: false);
		UIOverworld.instance.HideLegend();
	}

	public void DisplayDogs()
	{
		for (int i = 0; i < dogsInDisplay.Count; i++)
		{
			dogsInDisplay[i].Activate();
		}
	}

	/// <summary>
	/// Waits five frames before activating the given dog display.
	/// </summary>
	private IEnumerator DisplayRescueDog(OverworldDogsDisplay odd)
	{
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		odd.Activate();
	}

	/// <summary>
	/// The false call appends one entry per element and the true call reads them by index, so it
	/// expects exactly one false call beforehand.
	/// </summary>
	private void SetLevelsAvailability(bool available)
	{
		for (int i = 0; i < elements.Length; i++)
		{
			if (!available)
			{
				levelsPrevEnabled.Add(elements[i].gameObject.activeInHierarchy);
				elements[i].gameObject.SetActive(false);
			}
			else
			{
				elements[i].gameObject.SetActive(levelsPrevEnabled[i]);
			}
		}
	}

	public void UnlockLevel(GameLevels level)
	{
		unlockLevelsQueue.Add(level);
	}

	/// <summary>
	/// Each frame does at most one reveal stage, in a fixed priority order, while an overworld
	/// interaction is not in progress. The following stages only get frames once the earlier ones
	/// are finished or their queues are empty.
	/// </summary>
	private void Update()
	{
		if (!managed)
		{
			return;
		}
		if (OverworldInteraction.instance.interacting)
		{
			return;
		}
		if (showingUnlocks)
		{
			if (initialDelayTime > 0f)
			{
				initialDelayTime -= Time.deltaTime;
			}
			else if (prePath.Count > 0)
			{
				OpenPrePath();
			}
			else if (extraDelayTimeCounter2 > 0f)
			{
				extraDelayTimeCounter2 -= Time.deltaTime;
			}
			else if (paths.Count > 0 || paths2.Count > 0 || paths3.Count > 0)
			{
				OpenPath();
			}
			else if (extraDelayTimeCounter > 0f)
			{
				extraDelayTimeCounter -= Time.deltaTime;
			}
			else if (eventTime > 0f && eventTimeCounter < eventTime)
			{
				// Activates each later event once the elapsed time passes its start time, at most
				// one per frame.
				if (postEventIndex < postLevelEvents.Count && eventTimeCounter >= postLevelEvents[postEventIndex].eventDurationSum)
				{
					if (postLevelEvents[postEventIndex].eventToHappen != null)
					{
						postLevelEvents[postEventIndex].eventToHappen.SetActive(true);
					}
					postEventIndex++;
				}
				eventTimeCounter += Time.deltaTime;
			}
			else if (objectsToActivate.Count > 0)
			{
				// Waits activationInterval between objects; each object is unparented and reset to
				// unit scale and zero rotation before showing.
				if (activationIntervalCounter < activationInterval)
				{
					activationIntervalCounter += Time.deltaTime;
					return;
				}
				activationIntervalCounter = 0f;
				if (objectsToActivate[0] != null)
				{
					objectsToActivate[0].transform.SetParent(null);
					objectsToActivate[0].transform.localScale = Vector3.one;
					objectsToActivate[0].transform.eulerAngles = Vector3.zero;
					objectsToActivate[0].SetActive(true);
				}
				objectsToActivate.RemoveAt(0);
				// After each activation, a pause of activationInterval is re-armed through the
				// extraDelayTimeCounter stage.
				extraDelayTimeCounter = activationInterval;
			}
			else
			{
				// Exit tips wait a further 0.8 seconds, are sent once, and previousIncomplete is
				// cleared so they are not resent.
				if (exitTips != null)
				{
					if (extraDelayTimeCounter3 > 0f)
					{
						extraDelayTimeCounter3 -= Time.deltaTime;
						return;
					}
					for (int i = 0; i < exitTips.Length; i++)
					{
						UIOverworldMessagesHandler.instance.ReceiveMessages(exitTips[i]);
					}
					WorldDatabase.instance.previousIncomplete = false;
				}
				showingUnlocks = false;
			}
			return;
		}
		// Restoring levels waits for any interaction to end, then runs once.
		if (!levelsEnabled)
		{
			if (OverworldInteraction.instance.interacting)
			{
				return;
			}
			SetLevelsAvailability(available: true);
			UIOverworld.instance.ShowLegend();
			levelsEnabled = true;
		}
		// Reminder and quest check each fire once after the reveal sequence.
		if (currentReminder != null)
		{
			UI_OverworldReminders.instance.CallReminder(currentReminder.npc, currentReminder.greeting, currentReminder.message);
			currentReminder = null;
		}
		if (questReminder)
		{
			UI_OverworldReminders.instance.CheckQuest();
			questReminder = false;
		}
	}

	/// <summary>
	/// Called per frame, it expects unlockLevelsQueue to be non-empty. The first call focuses the
	/// camera on the matching element, spawns the unlock effect and hides the locked visual. Later
	/// calls count time until the element is finished.
	/// </summary>
	private void UnlockLevelEffect()
	{
		if (currentlyWorkingOn == null)
		{
			for (int i = 0; i < elements.Length; i++)
			{
				if (elements[i].level == unlockLevelsQueue[0])
				{
					currentlyWorkingOn = elements[i];
					CameraFollow.instance.SetCameraFollow(currentlyWorkingOn.gameObject);
					GameObject val = Object.Instantiate<GameObject>(unlockLevelEffect);
					val.transform.position = currentlyWorkingOn.transform.position;
					val.SetActive(true);
					currentlyWorkingOn.lockedLevel.SetActive(false);
					break;
				}
			}
		}
		if (currentlyWorkingOn != null)
		{
			timeCounter += Time.deltaTime;
			// After levelAppearTime the incomplete visual appears; at unlockLevelTime the entry is
			// dequeued and state reset for the next level.
			if (timeCounter >= levelAppearTime && !currentlyWorkingOn.incompleteLevel.activeInHierarchy)
			{
				currentlyWorkingOn.incompleteLevel.SetActive(true);
			}
			if (timeCounter >= unlockLevelTime)
			{
				timeCounter = 0f;
				currentlyWorkingOn = null;
				unlockLevelsQueue.RemoveAt(0);
			}
		}
	}

	public void ChangeBarrier(GameLevels level)
	{
		for (int i = 0; i < elements.Length; i++)
		{
			if (elements[i].level == level)
			{
				changeBarriersQueue.Add(elements[i]);
			}
		}
	}

	/// <summary>
	/// Called per frame, it expects changeBarriersQueue to be non-empty. It swaps one barrier pair
	/// per unlockLevelTime cycle: spawn the effect when timeCounter is 0, swap at
	/// barrierAppearTime, then advance barrierIndex.
	/// </summary>
	private void ChangeBarrierEffect()
	{
		if (currentlyWorkingOn == null)
		{
			currentlyWorkingOn = changeBarriersQueue[0];
		}
		if (currentlyWorkingOn != null)
		{
			// Once every incomplete barrier has been processed, the element is dequeued and the
			// index reset.
			if (barrierIndex >= currentlyWorkingOn.incompleteBarriers.Length)
			{
				barrierIndex = 0;
				changeBarriersQueue.RemoveAt(0);
				currentlyWorkingOn = null;
				return;
			}
			if (timeCounter == 0f)
			{
				CameraFollow.instance.SetCameraFollow(currentlyWorkingOn.incompleteBarriers[barrierIndex]);
				GameObject val = Object.Instantiate<GameObject>(removeBarrierEffect);
				val.transform.position = currentlyWorkingOn.incompleteBarriers[barrierIndex].transform.position;
				val.SetActive(true);
			}
			timeCounter += Time.deltaTime;
			// completedBarriers must be at least as long as incompleteBarriers, since both are
			// read with the same index.
			if (timeCounter >= barrierAppearTime && !currentlyWorkingOn.completedBarriers[barrierIndex].activeInHierarchy)
			{
				currentlyWorkingOn.completedBarriers[barrierIndex].SetActive(true);
				currentlyWorkingOn.incompleteBarriers[barrierIndex].SetActive(false);
			}
			if (timeCounter >= unlockLevelTime)
			{
				timeCounter = 0f;
				barrierIndex++;
			}
		}
	}

	/// <summary>
	/// Hides all tiles and end markers of a path and, recursively, of its two lower tiers of
	/// separations.
	/// </summary>
	private void HidePath(PathToOpen path)
	{
		for (int i = 0; i < path.path.Length; i++)
		{
			path.path[i].SetActive(false);
		}
		if (path.pathEnd != null)
		{
			path.pathEnd.SetActive(false);
		}
		for (int j = 0; j < path.separations.Length; j++)
		{
			HidePath2(path.separations[j]);
		}
	}

	private void HidePath2(PathToOpen2 path)
	{
		for (int i = 0; i < path.path.Length; i++)
		{
			path.path[i].SetActive(false);
		}
		if (path.pathEnd != null)
		{
			path.pathEnd.SetActive(false);
		}
		for (int j = 0; j < path.separations.Length; j++)
		{
			HidePath3(path.separations[j]);
		}
	}

	private void HidePath3(PathToOpen3 path)
	{
		for (int i = 0; i < path.path.Length; i++)
		{
			path.path[i].SetActive(false);
		}
		if (path.pathEnd != null)
		{
			path.pathEnd.SetActive(false);
		}
	}

	/// <summary>
	/// Once per timePerTile, it advances every queued pre-path by one tile, iterating backwards so
	/// RemoveAt does not skip entries. Finished pre-paths show their end marker and enable its
	/// TimedScale if it has one.
	/// </summary>
	public void OpenPrePath()
	{
		if (prePath.Count <= 0)
		{
			return;
		}
		if (TimePerTileCounter < timePerTile)
		{
			TimePerTileCounter += Time.deltaTime;
			return;
		}
		TimePerTileCounter = 0f;
		for (int num = prePath.Count - 1; num >= 0; num--)
		{
			if (prePath[num].indexToShow < prePath[num].path.Length)
			{
				// Any exception from the tile access is swallowed, while indexToShow has already
				// been incremented.
				try
				{
					GameObject[] path = prePath[num].path;
					int indexToShow = prePath[num].indexToShow;
					prePath[num].indexToShow = indexToShow + 1;
					path[indexToShow].SetActive(true);
				}
				catch (System.Exception)
				{
				}
			}
			if (prePath[num].indexToShow >= prePath[num].path.Length)
			{
				if (prePath[num].pathEnd != null)
				{
					prePath[num].pathEnd.SetActive(true);
					if (prePath[num].pathEnd.GetComponent<TimedScale>() != null)
					{
						prePath[num].pathEnd.GetComponent<TimedScale>().enabled = true;
					}
				}
				prePath.RemoveAt(num);
			}
		}
	}

	/// <summary>
	/// Reveals top-tier tiles one per tick per path, then falls through to OpenPath2. Because the
	/// early return skips OpenPath2 and the counter is reset to 0 in the firing frame, lower tiers
	/// wait until paths is empty.
	/// </summary>
	public void OpenPath()
	{
		if (paths.Count > 0)
		{
			if (TimePerTileCounter < timePerTile)
			{
				TimePerTileCounter += Time.deltaTime;
				return;
			}
			TimePerTileCounter = 0f;
			for (int num = paths.Count - 1; num >= 0; num--)
			{
				GameObject[] path = paths[num].path;
				int indexToShow;
				indexToShow = paths[num].indexToShow;
				paths[num].indexToShow = indexToShow + 1;
				path[indexToShow].SetActive(true);
				// A finished path hands its separations to paths2 and shows its end marker.
				if (paths[num].indexToShow >= paths[num].path.Length)
				{
					for (int i = 0; i < paths[num].separations.Length; i++)
					{
						paths2.Add(paths[num].separations[i]);
					}
					if (paths[num].pathEnd != null)
					{
						paths[num].pathEnd.SetActive(true);
						if (paths[num].pathEnd.GetComponent<TimedScale>() != null)
						{
							paths[num].pathEnd.GetComponent<TimedScale>().enabled = true;
						}
					}
					paths.RemoveAt(num);
				}
			}
		}
		OpenPath2();
	}

	public void OpenPath2()
	{
		if (paths2.Count > 0)
		{
			if (TimePerTileCounter < timePerTile)
			{
				TimePerTileCounter += Time.deltaTime;
				return;
			}
			TimePerTileCounter = 0f;
			for (int num = paths2.Count - 1; num >= 0; num--)
			{
				GameObject[] path = paths2[num].path;
				int indexToShow;
				indexToShow = paths2[num].indexToShow;
				paths2[num].indexToShow = indexToShow + 1;
				path[indexToShow].SetActive(true);
				if (paths2[num].indexToShow >= paths2[num].path.Length)
				{
					for (int i = 0; i < paths2[num].separations.Length; i++)
					{
						paths3.Add(paths2[num].separations[i]);
					}
					if (paths2[num].pathEnd != null)
					{
						paths2[num].pathEnd.SetActive(true);
						if (paths2[num].pathEnd.GetComponent<TimedScale>() != null)
						{
							paths2[num].pathEnd.GetComponent<TimedScale>().enabled = true;
						}
					}
					paths2.RemoveAt(num);
				}
			}
		}
		OpenPath3();
	}

	/// <summary>
	/// The last tier, with no separations; otherwise it follows the same tick and removal rules as
	/// the tiers above.
	/// </summary>
	public void OpenPath3()
	{
		if (paths3.Count <= 0)
		{
			return;
		}
		if (TimePerTileCounter < timePerTile)
		{
			TimePerTileCounter += Time.deltaTime;
			return;
		}
		TimePerTileCounter = 0f;
		for (int num = paths3.Count - 1; num >= 0; num--)
		{
			GameObject[] path = paths3[num].path;
			int indexToShow = paths3[num].indexToShow;
			paths3[num].indexToShow = indexToShow + 1;
			path[indexToShow].SetActive(true);
			if (paths3[num].indexToShow >= paths3[num].path.Length)
			{
				if (paths3[num].pathEnd != null)
				{
					paths3[num].pathEnd.SetActive(true);
					if (paths3[num].pathEnd.GetComponent<TimedScale>() != null)
					{
						paths3[num].pathEnd.GetComponent<TimedScale>().enabled = true;
					}
				}
				paths3.RemoveAt(num);
			}
		}
	}

	/// <summary>
	/// These lookups return the data of the first element matching the level, or null when none
	/// matches.
	/// </summary>
	public TowerDefTowerDatabase.Towers[] GetIntroTowers(GameLevels level)
	{
		TowerDefTowerDatabase.Towers[] result = null;
		for (int i = 0; i < elements.Length; i++)
		{
			if (elements[i].level == level)
			{
				result = elements[i].newTower;
				break;
			}
		}
		return result;
	}

	public Tip[] GetIntroTips(GameLevels level)
	{
		Tip[] result = null;
		for (int i = 0; i < elements.Length; i++)
		{
			if (elements[i].level == level)
			{
				result = elements[i].tips;
				break;
			}
		}
		return result;
	}

	public ExtraSkillId[] GetIntroSkills(GameLevels level)
	{
		ExtraSkillId[] result = null;
		for (int i = 0; i < elements.Length; i++)
		{
			if (elements[i].level == level)
			{
				result = elements[i].extraSkill;
				break;
			}
		}
		return result;
	}

	public Tip[] GetExitTips(GameLevels level)
	{
		Tip[] result = null;
		for (int i = 0; i < elements.Length; i++)
		{
			if (elements[i].level == level)
			{
				result = elements[i].exit_tips;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Only the first reminder is used; an empty array yields null.
	/// </summary>
	private ReminderForm GetReminder(GameLevels level)
	{
		ReminderForm result = null;
		for (int i = 0; i < elements.Length; i++)
		{
			if (elements[i].level == level)
			{
				if (elements[i].reminder.Length == 0)
				{
					break;
				}
				result = elements[i].reminder[0];
				break;
			}
		}
		return result;
	}

	private bool GetQuestReminder(GameLevels level)
	{
		bool result = false;
		for (int i = 0; i < elements.Length; i++)
		{
			if (elements[i].level == level)
			{
				result = elements[i].questReminder;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Copies exit events into a new list, or returns null when there are none, which callers treat
	/// as no events.
	/// </summary>
	public List<OverworldEvent> GetPostLevelEvents(GameLevels level)
	{
		List<OverworldEvent> result = null;
		for (int i = 0; i < elements.Length; i++)
		{
			if (elements[i].level == level)
			{
				if (elements[i].exit_events.Length == 0)
				{
					break;
				}
				result = new List<OverworldEvent>();
				for (int j = 0; j < elements[i].exit_events.Length; j++)
				{
					result.Add(elements[i].exit_events[j]);
				}
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Disables the entry trigger of the first matching element; OverworldElement re-enables it
	/// when the player leaves the trigger.
	/// </summary>
	public void DeactivateEntryTrigger(GameLevels level)
	{
		for (int i = 0; i < elements.Length; i++)
		{
			if (elements[i].level == level)
			{
				elements[i].enterLevelTrigger.SetActive(false);
				break;
			}
		}
	}
}
