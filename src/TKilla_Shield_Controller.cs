/*
 * Shows a shield's spawn, stun or recover animation by activating the child object assigned to it.
 */
using UnityEngine;

public class TKilla_Shield_Controller : MonoBehaviour
{
    public GameObject anim_spawn;
    public GameObject anim_stun;
    public GameObject anim_recover;

    public void Spawn()
    {
        anim_spawn.SetActive(true);
    }

    public void Stun()
    {
        anim_stun.SetActive(true);
    }

    public void Recover()
    {
        anim_recover.SetActive(true);
    }
}
