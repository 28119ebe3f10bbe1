/*
 * Gives global access to the player, player base and cameras. Each Awake overwrites instance, so
 * the last one loaded wins.
 */
using UnityEngine;

public class StuffLocator : MonoBehaviour
{
    public static StuffLocator instance;
    [Header("Main player")]
    public Actor player;

    [Header("Player base")]
    public Actor playerBase;

    [Header("Cameras")]
    public GameObject mainCamera;
    public GameObject debugCamera;

    private void Awake()
    {
        instance = this;
    }
}
