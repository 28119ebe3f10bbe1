/*
 * Each time it is enabled, it sets enabled to true or false on every listed MonoBehaviour,
 * according to enable. Disabling it does nothing to the list.
 */
using UnityEngine;

public class MonoBehaviourEnablerOnEnable : MonoBehaviour
{
    public MonoBehaviour[] listToEnable;
    public bool enable = true;
    private void OnEnable()
    {
        if (enable)
        {
            for (int i = 0; i < listToEnable.Length; i++)
            {
                listToEnable[i].enabled = true;
            }
        }
        else
        {
            for (int i = 0; i < listToEnable.Length; i++)
            {
                listToEnable[i].enabled = false;
            }
        }
    }
}
