using UnityEngine;

/// <summary>
/// Keeps the play mode (solo or co-op) chosen in the camp across scenes, and applies it to each
/// level.
/// </summary>
public class MultiplayerHandler : MonoBehaviour
{
    public static MultiplayerHandler instance;

    public playModes playMode;

    private void Awake()
    {
        // The first instance survives scene loads; later copies destroy their own object.
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void SetCoopPlayerMode()
    {
        playMode = playModes.coopPlayer;
    }

    public void SetSinglePlayerMode()
    {
        playMode = playModes.singlePlayer;
    }

    /// <summary>
    /// Called by the level once its objects are set up. In single-player mode only the first
    /// player stays: the others, already left out of the level's player list, are put away. In
    /// co-op the level keeps its players as placed.
    /// </summary>
    public void CheckMultplayerState()
    {
        if (MultiplayerController.instance == null || playMode == playModes.coopPlayer)
        {
            return;
        }

        foreach (Player player in FindObjectsOfType<Player>())
        {
            if (player.playerInput.playerId > 0)
            {
                player.gameObject.SetActive(false);
            }
        }
    }
}
