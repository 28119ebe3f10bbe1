using UnityEngine;

/// <summary>
/// Holds the rescuable dog in the current scene; dogs flagged notForRescue never take the static
/// instance.
/// </summary>
public class DogInScene : MonoBehaviour
{
    // this will be the instance of whatever dog you are using in the scene

    public static DogInScene instance;
    public DogRace race;
    public bool notForRescue;

    private void Awake()
    {
        if (!notForRescue)
        {
            instance = this;
        }
    }

    /// <summary>
    /// Clears the static instance only when this dog had claimed it, then sets the flag so a second
    /// call does nothing.
    /// </summary>
    public void NotForRescue()
    {
        if (!notForRescue)
        {
            instance = null;
            notForRescue = true;
        }
    }
}
