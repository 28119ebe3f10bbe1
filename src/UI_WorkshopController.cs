/*
 * Attaches no behavior: Start and Update have empty bodies.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UI_WorkshopController : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {
        
    }
}
