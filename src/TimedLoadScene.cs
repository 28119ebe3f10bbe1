/*
 * A coroutine chain loads each scene additively, calling itself once per entry and recording the
 * current scene's progress in loadPercent. Meanwhile minLoadingTime counts down in Update, after
 * Start subtracts the fade length. When the chain ends, it waits out what remains, fades,
 * activates the marked scene, then unloads the active scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads the listed scenes additively one after another, holds the last one until a minimum loading time
/// passes, then activates the first marked scene.
/// </summary>
public class TimedLoadScene : MonoBehaviour {
    [System.Serializable]
    public struct ScenesToLoad
    {
        public string sceneName;
        public bool loadOnWaitOver;
    }
    public ScenesToLoad[] scenes;

    public float minLoadingTime = 4f;

    public float loadPercent;

    int loadIndex = 0;

    List<AsyncOperation> ops;

    void Start()
    {
        ops = new List<AsyncOperation>();
        StartCoroutine(LoadScene());

        if (SceneFadeInOut.instance != null)
            minLoadingTime -= SceneFadeInOut.instance.fadeOutTime;
    }

    IEnumerator LoadScene()
    {
        AsyncOperation asyncOp = SceneManager.LoadSceneAsync(scenes[loadIndex].sceneName, LoadSceneMode.Additive);
        // Only the last scene is held back. Unity keeps a held load at progress 0.9 with isDone
        // false, which is why the loop below also exits at 0.9.
        asyncOp.allowSceneActivation = loadIndex < scenes.Length - 1;
        ops.Add(asyncOp);

        while(!asyncOp.isDone)
        {
            loadPercent = asyncOp.progress;
            yield return null;

            if (asyncOp.progress >= 0.9f)
                break;
        }

        loadIndex++;

        if (loadIndex < scenes.Length)
            yield return StartCoroutine(LoadScene());
        else
        {
            // The countdown already ran during loading. With 4 seconds, a 1 second fade and 2
            // seconds spent loading, about 1 second is left to wait.
            yield return new WaitForSeconds(minLoadingTime);

            for (int i = 0; i < ops.Count; i++)
            {
                // ops and scenes share indexes because each op was added in load order; only the
                // first marked scene is activated before the loop breaks.
                if (scenes[i].loadOnWaitOver)
                {
                    if (SceneFadeInOut.instance != null)
                    {
                        SceneFadeInOut.instance.EndScene();
                        yield return new WaitForSeconds(SceneFadeInOut.instance.fadeOutTime);
                    }

                    ops[i].allowSceneActivation = true;

                    while (!ops[i].isDone)
                    {
                        yield return null;
                    }

                    SceneManager.UnloadSceneAsync(SceneManager.GetActiveScene());
                    break;
                }
            }
        }
    }

    void Update()
    {
        minLoadingTime -= Time.deltaTime;
    }
}
