/*
 * Switches a lobby between one-player and co-op displays, reading and setting the mode on
 * MultiplayerHandler.instance. Start only picks which of the join and exit buttons shows. Setup,
 * which Start does not call, shows either the solo objects or the P1 and P2 objects, and hides all
 * four blink objects. SetToCoopMode and SetToSingleMode change the mode, swap the buttons, hide
 * the objects of the mode being left and show the blink objects for the new one, leaving the new
 * mode's own objects for a later Setup call.
 */
using UnityEngine;
using UnityEngine.UI;
using Rewired;

public class MultiplayerJoin : MonoBehaviour
{
    public GameObject btn_join;
    public GameObject btn_exit;
    public GameObject soloAlpha;
    public GameObject p1_Alpha;
    public GameObject p2_TJuan;

    public GameObject soloTJuanOut;

    public GameObject blinkToSoloAlpha;
    public GameObject blinkToSoloTJuan;

    public GameObject blinkToP1Alpha;
    public GameObject blinkToP2TJuan;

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
    }

    public void Setup()
    {
        switch (MultiplayerHandler.instance.playMode)
        {
            case playModes.singlePlayer:
                soloAlpha.SetActive(true);
                soloTJuanOut.SetActive(true);
                p1_Alpha.SetActive(false);
                p2_TJuan.SetActive(false);

                break;
            case playModes.coopPlayer:
                soloAlpha.SetActive(false);
                soloTJuanOut.SetActive(false);
                p1_Alpha.SetActive(true);
                p2_TJuan.SetActive(true);
                break;
        }

        blinkToSoloAlpha.SetActive(false);
        blinkToSoloTJuan.SetActive(false);
        blinkToP1Alpha.SetActive(false);
        blinkToP2TJuan.SetActive(false);
    }

    /// <summary>
    /// Does not show p1_Alpha or p2_TJuan; those appear only when Setup runs in co-op mode.
    /// </summary>
    public void SetToCoopMode()
    {
        MultiplayerHandler.instance.SetCoopPlayerMode();
        btn_join.SetActive(false);
        btn_exit.SetActive(true);
        soloAlpha.SetActive(false);
        soloTJuanOut.SetActive(false);
        blinkToP1Alpha.SetActive(true);
        blinkToP2TJuan.SetActive(true);
    }

    public void SetToSingleMode()
    {
        MultiplayerHandler.instance.SetSinglePlayerMode();
        btn_join.SetActive(true);
        btn_exit.SetActive(false);
        p1_Alpha.SetActive(false);
        p2_TJuan.SetActive(false);
        blinkToSoloAlpha.SetActive(true);
        blinkToSoloTJuan.SetActive(true);
    }

}
