/*
 * On enable, looks up the scene for the set world and level and has the fade controller end the
 * current scene into it.
 */
using UnityEngine;

public class GoToLevel : MonoBehaviour
{
    [Header("Level To Go")]
    public GameWorlds world;
    public GameLevels level;

    private void OnEnable()
    {
        if (WorldDatabase.instance != null)
        {
            string sceneToLoad = WorldDatabase.instance.GetLevelScene(world, level);

            SceneFadeInOut.instance.EndScene(sceneToLoad);            
        }
    }
}
