/*
 * Runs a loading scene. After one second it loads the target scene additively with activation held
 * back, waits out whatever remains of a minimum display time, and lets SceneFadeInOut fade out. It
 * then activates the new scene and unloads the loading scene. A non-blank sceneToLoad overrides
 * the level scene that WorldDatabase reports. minLoadingTime is shared: Update counts it down
 * every frame, and LoadScene waits only for what is left.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingScreenHandler : MonoBehaviour
{
    public float minLoadingTime = 4;
    public float loadPercent;
    public ThreadPriority loadingPriority = ThreadPriority.High;

    public GameObject loadingCanvas;

    public string sceneToLoad;

    private void Start()
    {
        StartCoroutine(RealLoading());

        if (SceneFadeInOut.instance != null)
        {
            // The fade-out adds its own wait later, so its length is taken off the minimum here.
            minLoadingTime -= SceneFadeInOut.instance.fadeOutTime;
        }
    }

    IEnumerator RealLoading()
    {
        yield return new WaitForSeconds(1);
        StartCoroutine(LoadScene());
    }

    IEnumerator LoadScene()
    {
        Scene myScene = SceneManager.GetActiveScene();

        AsyncOperation asyncOp;
        if (!string.IsNullOrWhiteSpace(sceneToLoad))
        {
            asyncOp = SceneManager.LoadSceneAsync(sceneToLoad, LoadSceneMode.Additive);
        }
        else
        {
            asyncOp = SceneManager.LoadSceneAsync(WorldDatabase.instance.GetCurrentLevelScene(), LoadSceneMode.Additive);
        }
        Application.backgroundLoadingPriority = loadingPriority;
        asyncOp.allowSceneActivation = false;
        while(!asyncOp.isDone)
        {
            loadPercent = asyncOp.progress;
            yield return new WaitForEndOfFrame();
            // With allowSceneActivation false, Unity stops progress at 0.9 and isDone stays false,
            // so 0.9 means loaded and waiting; this break ends the loop.
            if(asyncOp.progress >= 0.9f)
            {
                break;
            }
        }
        // Example: minLoadingTime 4 with fadeOutTime 1 leaves 3; after the 1 s delay and 0.5 s of
        // loading, Update has reduced it to about 1.5, which is what gets waited here.
        if (minLoadingTime > 0)
        {
            yield return new WaitForSeconds(minLoadingTime);
        }
        if (SceneFadeInOut.instance != null)
        {
            SceneFadeInOut.instance.EndScene();
            yield return new WaitForSeconds(SceneFadeInOut.instance.fadeOutTime);
            if (loadingCanvas != null)
            {
                loadingCanvas.SetActive(false);
            }
        }

        // The handler is attached before activation, so the loading scene is unloaded once the new
        // scene finishes activating.
        asyncOp.completed += (a) =>
        {
            SceneManager.UnloadSceneAsync(myScene);
        };
        yield return new WaitForEndOfFrame();
        asyncOp.allowSceneActivation = true;
        yield return new WaitForEndOfFrame();
        Application.backgroundLoadingPriority = ThreadPriority.BelowNormal;
        while (!asyncOp.isDone)
        {
            yield return new WaitForEndOfFrame();
        }
    }

    private void Update()
    {
        // Keeps running during the coroutine's waits, so time already spent loading counts toward
        // the minimum.
        minLoadingTime -= Time.deltaTime;
    }
}
