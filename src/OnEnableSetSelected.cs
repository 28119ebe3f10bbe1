/*
 * On enable, clears the UI selection, waits until the end of the frame, and then selects the
 * configured object through the current EventSystem.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class OnEnableSetSelected : MonoBehaviour
{
    public GameObject objectToSelect;

    void OnEnable()
    {
        StartCoroutine(WaitOneFrame());
    }

    IEnumerator WaitOneFrame()
    {
        EventSystem.current.SetSelectedGameObject(null);
        yield return new WaitForEndOfFrame();
        EventSystem.current.SetSelectedGameObject(objectToSelect);
    }
}
