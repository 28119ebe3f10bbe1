/*
 * Switches a lobby between one-player and co-op displays through object lists filled in the
 * inspector, reading and setting the mode on MultiplayerHandler.instance. Start shows the join or
 * exit button and runs Setup, which turns the IfCoop lists on or off to match the current mode.
 * The join and exit handlers change the mode and apply their own lists on top of whatever is
 * showing, without touching the IfCoop lists.
 */
using UnityEngine;
using UnityEngine.UI;
using Rewired;

public class MultiplayerJoinNew : MonoBehaviour
{
    public GameObject btn_join;
    public GameObject btn_exit;

    public GameObject[] activateIfCoop;
    public GameObject[] deactivateIfCoop;

    public GameObject[] activateOnJoin;
    public GameObject[] deactivateOnJoin;

    public GameObject[] activateOnExit;
    public GameObject[] deactivateOnExit;

    // Start is called before the first frame update
    void Start()
    {
        switch (MultiplayerHandler.instance.playMode)
        {
            case playModes.singlePlayer:
                btn_join.SetActive(true);
                btn_exit.SetActive(false);

                break;
            case playModes.coopPlayer:
                btn_join.SetActive(false);
                btn_exit.SetActive(true);
                break;
        }

        Setup();
    }

    public void Setup()
    {
        switch (MultiplayerHandler.instance.playMode)
        {
            case playModes.singlePlayer:
                ActivateDeactivate(false, activateIfCoop);
                ActivateDeactivate(true, deactivateIfCoop);
                break;
            case playModes.coopPlayer:
                ActivateDeactivate(true, activateIfCoop);
                ActivateDeactivate(false, deactivateIfCoop);
                break;
        }
    }

    public void SetToCoopMode()
    {
        MultiplayerHandler.instance.SetCoopPlayerMode();
        btn_join.SetActive(false);
        btn_exit.SetActive(true);

        ActivateDeactivate(true, activateOnJoin);
        ActivateDeactivate(false, deactivateOnJoin);
    }

    public void SetToSingleMode()
    {
        MultiplayerHandler.instance.SetSinglePlayerMode();
        btn_join.SetActive(true);
        btn_exit.SetActive(false);

        ActivateDeactivate(true, activateOnExit);
        ActivateDeactivate(false, deactivateOnExit);

    }

    /// <summary>
    /// Every slot in the array must hold an object, since an empty slot makes the SetActive call
    /// fail. An empty array changes nothing.
    /// </summary>
    private void ActivateDeactivate(bool activate, GameObject[] array)
    {
        for(int i = 0; i < array.Length; ++i)
        {
            array[i].SetActive(activate);
        }
    }

}
