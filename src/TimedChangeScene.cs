/*
 * Counts scaled seconds, then changes to sceneToChange, through SceneFadeInOut's fade when that
 * exists and directly otherwise.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TimedChangeScene : MonoBehaviour {

    public float changeTime;
    public string sceneToChange;
    float timeCounter;
	
	// Update is called once per frame
	void Update () {
        timeCounter += Time.deltaTime;

        if (timeCounter >= changeTime)
        {
            if (SceneFadeInOut.instance != null)
            {
                // The counter keeps growing past changeTime, so endingScene stops EndScene being
                // requested again on every later frame.
                if (!SceneFadeInOut.instance.endingScene)
                    SceneFadeInOut.instance.EndScene(sceneToChange);
            }
            else
                SceneManager.LoadScene(sceneToChange);
        }
	}
}
