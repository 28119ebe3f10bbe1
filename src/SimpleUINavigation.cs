/*
 * Small actions for inspector-wired events. Each public method takes at most one argument, which
 * is the shape Unity's UI events can call, and forwards to scene fading, sound playback,
 * activation, instantiation, destruction, sibling order or selection.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class SimpleUINavigation : MonoBehaviour
{
    
    public void goToScene(string sceneName)
    {
        SceneFadeInOut.instance.EndScene(sceneName);
    }

    /// <summary>
    /// The parameter hides the component's own gameObject property, so this method and the ones
    /// below act on the passed object, not on this one.
    /// </summary>
    public void deactivateObject(GameObject gameObject)
    {
        gameObject.SetActive(false);
    }

    public void activateObject(GameObject gameObject)
    {
        gameObject.SetActive(true);
    }

    public void playSound(AudioClip ac)
    {
        // Without a SoundEffectsHandler the clip still plays, through a temporary source at the
        // world origin.
        if (SoundEffectsHandler.instance != null)
            SoundEffectsHandler.instance.PlaySfx(ac, false);
        else
            AudioSource.PlayClipAtPoint(ac, Vector3.zero);
    }

    public void PlaySound(string sfx)
    {
        SoundEffectsHandler.instance.Play2DSfx(sfx);
    }

    public void createObject(GameObject gameObject)
    {
        Instantiate(gameObject);
    }

    public void destroyObject(GameObject gameObject)
    {
        Destroy(gameObject);
    }

    public void bringToFront(GameObject gameObject)
    {
        // Under a UI canvas the last sibling is drawn last, so it appears on top; the object must
        // have a parent.
        gameObject.transform.SetSiblingIndex(gameObject.transform.parent.childCount - 1);
    }

    public void SetSelected(GameObject gameObject)
    {
        StartCoroutine(ContinueSetSelected(gameObject));
    }

    IEnumerator ContinueSetSelected(GameObject gameObject)
    {
        // Selection waits until the end of the current frame, after this frame's updates have run.
        yield return new WaitForEndOfFrame();
        EventSystem.current.SetSelectedGameObject(gameObject);
    }

    public void destroyTag(string tag)
    {
        foreach (GameObject g in GameObject.FindGameObjectsWithTag(tag))
            Object.Destroy(g);
    }
	
    public void quitApplication()
    {
        Application.Quit();
    }
}
