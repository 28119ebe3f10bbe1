/*
 * At Start, turns on the dog display for every overworld entry of every world in WorldDatabase,
 * passing each entry's list index. Does nothing without a database.
 */
using UnityEngine;

public class OverworldActivateDogsRadar : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
        if (WorldDatabase.instance != null)
        {
            for (int wi = 0; wi < WorldDatabase.instance.worlds.Count; wi++)
            {
                for (int w = 0; w < WorldDatabase.instance.worlds[wi].overworld.Count; w++)
                {
                    WorldDatabase.instance.SetOverworldShowDogs(WorldDatabase.instance.worlds[wi].worldID, w, true);
                }
            }
        }
	}
}
