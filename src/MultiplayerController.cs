using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The players of the level. The list is set in the Inspector, so it is complete before any
/// Awake reads it (actors scale their HP and attack power by the number of players). In
/// single-player mode it leaves the other players out when it wakes, before the actors do.
/// </summary>
public class MultiplayerController : MonoBehaviour
{
    public static MultiplayerController instance;

    public List<Player> players;

    private void Awake()
    {
        instance = this;
        if (MultiplayerHandler.instance != null && MultiplayerHandler.instance.playMode == playModes.singlePlayer)
        {
            players.RemoveAll(player => player.GetComponent<PlayerInput>().playerId > 0);
        }
    }
}
