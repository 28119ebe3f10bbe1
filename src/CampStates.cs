/*
 * Picks one camp state a few frames after start, applies that state's camera x limits to the
 * LimitMovement on Camera, and activates only that state's exit triggers. The state is debugMode
 * when it isn't −1; otherwise it is the highest-index state whose race list contains any unlocked
 * dog. If none matches, index stays −1 and nothing is changed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CampStates : MonoBehaviour
{
    public int debugMode = -1;

    public GameObject Camera;

    public CampState[] states;

    private LimitMovement cameraMovement;
    public int index;

    void Start()
    {
        cameraMovement = Camera.GetComponent<LimitMovement>();
        StartCoroutine(CheckStates());
    }

    IEnumerator CheckStates()
    {
        // Three end-of-frame waits delay the check until the first frames have completed.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        index = -1;

        if (debugMode != -1)
        {
            index = debugMode;
        }
        else
        {
            // Searching from the last state down means later states win. For example, with three
            // states where only state 1 lists an unlocked race, state 2 fails, state 1 matches and
            // both loops stop.
            for (int i = states.Length - 1; i >= 0; i--)
            {
                for (int j = 0; j < states[i].racesToActivate.Length; j++)
                {
                    if (DogDataSave.instance != null && DogDataSave.instance.IsDogUnlocked(states[i].racesToActivate[j]))
                    {
                        index = i;
                        break;
                    }
                }

                if (index != -1)
                {
                    break;
                }
            }
        }

        if (index != -1)
        {
            // The triggers of every state are set, so the chosen state's triggers go on and all
            // others go off.
            cameraMovement.XLimits = states[index].cameraXLimits;

            for (int i = 0; i < states.Length; i++)
            {
                for (int j = 0; j < states[i].exitTriggers.Length; j++)
                {
                    if (i == index)
                    {
                        states[i].exitTriggers[j].SetActive(true);
                    }
                    else
                    {
                        states[i].exitTriggers[j].SetActive(false);
                    }
                }
            }
        }
    }
}

/// <summary>
/// Serializable so each entry can be edited in the inspector as part of the states array.
/// </summary>
[System.Serializable]
public class CampState
{
    public Vector2 cameraXLimits;
    public GameObject[] exitTriggers;
    public DogRace[] racesToActivate;
}
