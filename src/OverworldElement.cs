/*
 * Per-level node on the overworld map, configured in the Inspector and read by
 * OverworldElementHandler, which toggles its locked, incomplete and complete visuals, barriers and
 * paths from save data. The node also reacts to trigger colliders: any collider entering or
 * leaving it flips the handler's overLevel flag and its own interacting flag, and drives the scale
 * beat on its path marker.
 */
using UnityEngine;

public class OverworldElement : MonoBehaviour
{
	public GameWorlds world;

	public GameLevels level;

	public GameObject enterLevelTrigger;

	[Header("InGameObject")]
	public GameObject lockedLevel;

	public GameObject incompleteLevel;

	public GameObject completeLevel;

	public GameObject LevelOnPath;

	public SpriteRenderer IconContainer;

	[Header("Out Game Objects")]
	public GameObject[] incompleteBarriers;

	public GameObject[] completedBarriers;

	[Header("Pre-Path to open")]
	public PathToOpen pre_path;

	[Header("Path to open")]
	public PathToOpen path;

	[Header("Show At first enter")]
	public TowerDefTowerDatabase.Towers[] newTower;

	public Tip[] tips;

	public ExtraSkillId[] extraSkill;

	[Header("Show Upon first exit")]
	public Tip[] exit_tips;

	public OverworldEvent[] exit_events;

	public ReminderForm[] reminder;

	[Header("Show After first exit")]
	[Tooltip("Will alwals activate after any overworld loading, except the first exit")]
	public GameObject[] afterFirstExitEvents;

	[Header("Exit level")]
	public bool questReminder;

	[HideInInspector]
	public bool interacting;

	/// <summary>
	/// Falls back to this object as the entry trigger, so the SetActive calls on it never hit an
	/// unassigned reference.
	/// </summary>
	private void Awake()
	{
		if (enterLevelTrigger == null)
		{
			enterLevelTrigger = base.gameObject;
		}
	}

	/// <summary>
	/// LevelOnPath, when set, is expected to carry a ContinuousScaleBeat component; no filtering is
	/// done on which collider entered.
	/// </summary>
	private void OnTriggerEnter(Collider other)
	{
		if (LevelOnPath != null)
		{
			LevelOnPath.GetComponent<ContinuousScaleBeat>().enabled = true;
		}
		OverworldElementHandler.instance.overLevel = true;
		interacting = true;
	}

	private void OnTriggerExit(Collider other)
	{
		if (LevelOnPath != null)
		{
			LevelOnPath.GetComponent<ContinuousScaleBeat>().enabled = false;
		}
		// Re-enables the entry trigger that OverworldElementHandler.DeactivateEntryTrigger may
		// have switched off, so leaving the node re-arms it.
		enterLevelTrigger.SetActive(true);
		OverworldElementHandler.instance.overLevel = false;
		interacting = false;
	}
}
