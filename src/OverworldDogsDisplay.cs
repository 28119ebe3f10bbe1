/*
 * Builds a hidden marker for the dog that DogOrderRescueSpot assigns to this element's world and
 * level, and shows it when Activate is called. Awake looks up the race and builds the marker
 * unless the race is none. Activate builds the marker if none exists yet, then enables it. The
 * marker is unparented after placement, so it keeps this element's world position but does not
 * follow the element afterwards.
 */
using UnityEngine;

public class OverworldDogsDisplay : MonoBehaviour
{
    public void Activate()
    {
        if (objectTracker == null)
        {
            BuildPrefab();
        }
        if (objectTracker != null)
        {
            objectTracker.SetActive(true);
        }
    }

    public OverworldElement overworldElement;
    public OverworldDogsContainer prefab;
    public DogRace race;

    private GameObject objectTracker;

    private void Awake()
    {
        if (overworldElement == null)
        {
            overworldElement = GetComponent<OverworldElement>();
        }
        if (DogOrderRescueSpot.instance != null)
        {
            race = DogOrderRescueSpot.instance.GetDogRescue(overworldElement.world, overworldElement.level);
			if (race != DogRace.none && objectTracker == null) {
				BuildPrefab();
			}
        }
    }
    private void BuildPrefab()
    {
        bool rescued = DogDataSave.instance.IsDogUnlocked(race);
        if (prefab != null)
        {
            OverworldDogsContainer s = Instantiate(prefab);
            s.SetDog(race, rescued);
            s.transform.parent = this.transform;
            s.transform.localPosition = Vector3.zero;
            s.transform.SetParent(null);
            objectTracker = s.gameObject;
            objectTracker.SetActive(false);
        }
    }
}
