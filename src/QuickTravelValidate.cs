/*
 * Shows the quick travel objects only when at least one destination in QuickTravelDatabase has a
 * visited level; otherwise it hides them and deactivates itself. With no database instance nothing
 * changes, and with no save controller the count stays zero, so everything is hidden.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuickTravelValidate : MonoBehaviour
{
	public GameObject[] quickTravelObjects;

	List<QuickTravelData> quickTravelRecords;

	void Start()
	{
		int count = 0;

		if (QuickTravelDatabase.instance != null)
		{
			quickTravelRecords = QuickTravelDatabase.instance.quickTravelRecords;

			for (int i = 0; i < quickTravelRecords.Count; i++)
			{
				if (GameSaveDataController.instance == null)
				{
					break;
				}

				if (GameSaveDataController.instance.IsLevelVisited(quickTravelRecords[i].world, quickTravelRecords[i].levelToGo))
				{
					count++;
				}
			}

			if (count < 1)
			{
				for (int i = 0; i < quickTravelObjects.Length; i++)
				{
					quickTravelObjects[i].SetActive(false);
				}

				gameObject.SetActive(false);
			}
			else
			{
				for (int i = 0; i < quickTravelObjects.Length; i++)
				{
					quickTravelObjects[i].SetActive(true);
				}
			}
		}
	}
}
