/*
 * Switches a dog-skill HUD marker between an idle and an active object, keeping exactly one of
 * them shown.
 */
using UnityEngine;

public class UIHUDDogSkillStatus : MonoBehaviour
{
    public GameObject idleState;
    public GameObject activeState;

    public void SetStateIdle()
    {
        idleState.SetActive(true);
        activeState.SetActive(false);
    }

    public void SetStateActive()
    {
        idleState.SetActive(false);
        activeState.SetActive(true);
    }
}
