/*
 * On enable, checks in DogDataSave whether a dog is unlocked and toggles objects to match. When it
 * is unlocked, the HaveDog pair of arrays is applied; otherwise the DontHaveDog pair is. With
 * levelDog, the race is replaced by the first dog rescued in the current level.
 */
using UnityEngine;

public class DogValidation : MonoBehaviour
{
    public bool levelDog;
    public DogRace dogToCheck;
    [Space(10)]
    public GameObject[] activateIfHaveDog;
    public GameObject[] deactivateIfHaveDog;
    [Space(10)]
    public GameObject[] activateIfDontHaveDog;
    public GameObject[] deactivateIfDontHaveDog;

    void OnEnable()
    {
        // The None check runs on the inspector value before levelDog replaces it. The replaced
        // race stays in the field for later enables.
        if (dogToCheck != DogRace.None)
        {
            if (levelDog)
            {
                dogToCheck = GameController.instance.rescuedDogsInLevel[0].race;
            }

            if (DogDataSave.instance.IsDogUnlocked(dogToCheck))
            {
                HaveDog();
            }
            else
            {
                DontHaveDog();
            }
        }
        else
        {
            Debug.LogError("Checking none dog!");
        }
    }

    void HaveDog()
    {
        for (int i = 0; i < activateIfHaveDog.Length; i++)
        {
            activateIfHaveDog[i].SetActive(true);
        }

        for (int i = 0; i < deactivateIfHaveDog.Length; i++)
        {
            deactivateIfHaveDog[i].SetActive(false);
        }
    }

    void DontHaveDog()
    {
        for (int i = 0; i < activateIfDontHaveDog.Length; i++)
        {
            activateIfDontHaveDog[i].SetActive(true);
        }

        for (int i = 0; i < deactivateIfDontHaveDog.Length; i++)
        {
            deactivateIfDontHaveDog[i].SetActive(false);
        }
    }
}
