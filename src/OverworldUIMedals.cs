/*
 * Turns on the medal object of the first entry whose world matches; other medals are left alone,
 * and a world with no match changes nothing.
 */
using UnityEngine;

public class OverworldUIMedals : MonoBehaviour
{
	
    public OverworldMedal[] medals;

    public void ShowMedal(GameWorlds world)
    {
        for(int i = 0; i < medals.Length; i++)
        {
            if (medals[i].world == world)
            {
                medals[i].medal.SetActive(true);
                break;
            }
        }
    }
}

[System.Serializable]
public class OverworldMedal
{
    public GameWorlds world;
    public GameObject medal;
}
