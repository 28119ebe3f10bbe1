/*
 * Attaches no behavior: Start and Update have empty bodies.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UI_WorkshopHandler : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }
}
