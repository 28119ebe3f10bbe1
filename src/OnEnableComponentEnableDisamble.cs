/*
 * On enable, turns the listed components off and then turns the others on. Because disabling comes
 * first, a component in both lists ends up enabled.
 */
using UnityEngine;

public class OnEnableComponentEnableDisamble: MonoBehaviour
{
    public MonoBehaviour[] componentsToEnable;
    public MonoBehaviour[] componentsToDisable;

    void OnEnable()
    {
        for (int i = 0; i < componentsToDisable.Length; i++)
        {
            componentsToDisable[i].enabled = false;
        }
        for (int i = 0; i < componentsToEnable.Length; i++)
        {
            componentsToEnable[i].enabled = true;
        }
    }
}
