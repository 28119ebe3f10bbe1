/*
 * Logs the EventSystem's currently selected object whenever the left mouse button is pressed.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class WhatDidIClickOn : MonoBehaviour
{
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Debug.Log(EventSystem.current.currentSelectedGameObject);
        }
    }
}
