/*
 * Performs the same additive hand-off as the level loader, but for the world scene. After a
 * one-second delay it waits for WorldDatabase to exist and report loaded, then loads the scene it
 * names with activation held back. Finally it activates that scene and unloads the loading scene
 * on completion. There is no minimum display time and no fade.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingWorldHandler : MonoBehaviour
{

    private void Start()
    {
        StartCoroutine(RealLoading());
    }

    IEnumerator RealLoading()
    {
        yield return new WaitForSeconds(1);
        StartCoroutine(LoadScene());
    }

    IEnumerator LoadScene()
    {
        Scene myScene = SceneManager.GetActiveScene();

        // Both waits come before GetWorldScene is read, because WorldDatabase may not exist or be
        // loaded this early.
        while(WorldDatabase.instance == null)
        {
            yield return new WaitForEndOfFrame();
        }

        while(!WorldDatabase.instance.loaded)
        {
            yield return new WaitForEndOfFrame();
        }

        AsyncOperation asyncOp = SceneManager.LoadSceneAsync(WorldDatabase.instance.GetWorldScene(), LoadSceneMode.Additive);
        asyncOp.allowSceneActivation = false;
        while (!asyncOp.isDone)
        {
            yield return new WaitForEndOfFrame();
            // Progress halts at 0.9 while activation is disallowed, so this break, not isDone,
            // ends the loop.
            if (asyncOp.progress >= 0.9f)
            {
                break;
            }
        }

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
}
