/*
 * Sets GeneralGameController's inMenu every frame while enabled and clears it on disable.
 */
using UnityEngine;

public class WhileActiveInMenu : MonoBehaviour
{
    private void Update()
    {
        GeneralGameController.instance.inMenu = true;
    }

    private void OnDisable()
    {
        GeneralGameController.instance.inMenu = false;
    }
}
