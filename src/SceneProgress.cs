using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The linear order of scenes of the early game flow (level, dog unlock, dog equip, next level...).
/// It survives scene loads, and each scene of the flow tells it where the flow stands.
/// </summary>
public class SceneProgress : MonoBehaviour
{
    public static SceneProgress instance;

    public string[] scenes;

    private int currentScene = -1;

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

    /// <summary>
    /// Takes the active scene as the flow's current one. A scene not in the list leaves the flow
    /// where it was.
    /// </summary>
    public void SetCurrentScene()
    {
        int index = System.Array.IndexOf(scenes, SceneManager.GetActiveScene().name);
        if (index >= 0)
        {
            currentScene = index;
        }
    }

    /// <summary>
    /// The scene after the current one; after the last, the title scene.
    /// </summary>
    public string GetNextScene()
    {
        if (currentScene + 1 < scenes.Length)
        {
            return scenes[currentScene + 1];
        }
        return "Start";
    }
}
