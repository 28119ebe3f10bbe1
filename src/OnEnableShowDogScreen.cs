/*
 * Whenever enabled, sets the rescue-dog UI to this race and shows it, skipping None or a missing
 * UI.
 */
using UnityEngine;

public class OnEnableShowDogScreen : MonoBehaviour
{
    public DogRace race;

    void OnEnable()
    {
        if (UI_RescueDog.instance != null && race != DogRace.None)
        {
            UI_RescueDog.instance.SetDogRace(race);
            UI_RescueDog.instance.Show();
        }
    }
}
