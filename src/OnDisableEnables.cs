/*
 * When this object is disabled, activates every object in one array and then deactivates every
 * object in the other. An object listed in both ends up inactive.
 */
using UnityEngine;

public class OnDisableEnables : MonoBehaviour
{
    public GameObject[] enables;
    public GameObject[] disables;

    void OnDisable()
    {
        for (int i = 0; i < enables.Length; i++)
        {
            enables[i].SetActive(true);
        }
        for (int i = 0; i < disables.Length; i++)
        {
            disables[i].SetActive(false);
        }
    }
}
