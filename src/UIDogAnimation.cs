/*
 * Switches a UI dog between two objects, keeping exactly one of idle or selected active.
 */
using UnityEngine;

public class UIDogAnimation : MonoBehaviour
{
    public GameObject idle;
    public GameObject selected;

    public void PlayIdleAnimation()
    {
        idle.SetActive(true);
        selected.SetActive(false);
    }

    public void PlaySelectedAnimation()
    {
        idle.SetActive(false);
        selected.SetActive(true);
    }
}
