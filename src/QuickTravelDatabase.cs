/*
 * Holds the scene's list of quick travel destinations and exposes it through a static instance
 * field set in Awake.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class QuickTravelData
{
	public string name;
	public string details;

	public GameWorlds world;
	public int overworldIndex;
	public GameLevels levelToGo;

	public Sprite thumbnail;
	public Sprite icon;
}

public class QuickTravelDatabase : MonoBehaviour
{
	public static QuickTravelDatabase instance;
	public List<QuickTravelData> quickTravelRecords;

	void Awake()
	{
		instance = this;
	}
}
