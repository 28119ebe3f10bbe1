/*
 * On enable, clears the EventSystem selection and then selects setFocus at the end of that frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class UISetFocusOnActive : MonoBehaviour
{
    public GameObject setFocus;

    private void OnEnable()
    {
        EventSystem.current.SetSelectedGameObject(null);
        StartCoroutine(SetFocusObject());
    }

    private IEnumerator SetFocusObject()
    {
        // Waiting for the end of the frame sets the selection after this frame's updates have run.
        yield return new WaitForEndOfFrame();
        EventSystem.current.SetSelectedGameObject(setFocus);
    }
}
