using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The players of the level. The list is set in the Inspector, so it is complete before any
/// Awake reads it (actors scale their HP and attack power by the number of players).
/// MultiplayerHandler takes the second player out in single-player mode.
/// </summary>
public class MultiplayerController : MonoBehaviour
{
    public static MultiplayerController instance;

    public List<Player> players;

    private void Awake()
    {
        instance = this;
    }
}
