/*
 * Instantiates a list of prefabs one at a time on a real-time delay, staying alive across scene
 * loads until the last one is created and then destroying itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoadStuffByFrame : MonoBehaviour
{
    public GameObject[] objectsToLoad;
    public float timePerObject = 0.2f;

    private void Start()
    {
        QualitySettings.vSyncCount = 1;

        DontDestroyOnLoad(gameObject);
        StartCoroutine(LoadStuff());
    }

    IEnumerator LoadStuff()
    {
        // Extra first wait: with 3 objects and 0.2 s, instances appear at 0.4, 0.6 and 0.8 s of
        // real time, unaffected by timeScale.
        yield return new WaitForSecondsRealtime(timePerObject);
        for (int i=0; i<objectsToLoad.Length; i++)
        {
            yield return new WaitForSecondsRealtime(timePerObject);
            Instantiate(objectsToLoad[i]);
        }
        Destroy(gameObject);
    }
}
