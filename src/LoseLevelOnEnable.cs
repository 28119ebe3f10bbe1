/*
 * Each time this object is enabled, waits the configured delay and then calls the game
 * controller's GameOver with fixed arguments.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoseLevelOnEnable : MonoBehaviour
{
    public float delay;

    void OnEnable()
    {
        StartCoroutine(LoseLevel());
    }

    IEnumerator LoseLevel()
    {
        yield return new WaitForSeconds(delay);
        GeneralGameController.instance.GameOver(true, false);
    }
}
