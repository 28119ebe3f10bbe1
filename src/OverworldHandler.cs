using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Scene singleton of an overworld map: it knows which world and map the scene shows, keeps the
/// level stop the van stands on, opens that level's preview on Confirm, and enters that level
/// through the level's loading scene.
/// </summary>
public class OverworldHandler : MonoBehaviour
{
    public static OverworldHandler instance;

    [Header("This overworld")]
    public GameWorlds currentWorld;
    /// <summary>
    /// Index of this map in the world's overworld list (WorldRecord.overworld).
    /// </summary>
    public int overworldIndex;

    /// <summary>
    /// Set once EnterLevel starts the scene change; the van stops taking input from then on.
    /// </summary>
    public bool enteringLevel { get; private set; }

    private LevelRecord selectedLevel;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// The van's trigger gives the record of the stop it reached, and null when it leaves it.
    /// </summary>
    public void SetSelectedLevel(LevelRecord level)
    {
        selectedLevel = level;
        if (selectedLevel != null && UIOverworld.instance != null)
        {
            UIOverworld.instance.enterPrompt.SetActive(true);
        }
    }

    /// <summary>
    /// A tap of Confirm at a level stop opens the level's preview, unless something else holds the
    /// map: the same screens that stop the van, or the preview already open.
    /// </summary>
    private void Update()
    {
        if (selectedLevel == null || enteringLevel || OverworldInteraction.instance.interacting || UIOverworldMessagesHandler.instance.readingMessage || OverworldElementHandler.instance.showingUnlocks || UIOverworld.instance.showingLevelInfo)
        {
            return;
        }
        if (InputBuffer.instance.rewiredInput.GetButtonDown("Confirm"))
        {
            // A level marked so in the inspector is entered without its preview.
            if (selectedLevel.ignoreInfoScreen)
            {
                EnterLevel();
                return;
            }
            UIOverworld.instance.showingLevelInfo = true;
            UIOverworld.instance.DisableEnter();
            UIOverworld.instance.HideLegend();
            UI_OverworldLevelPreview.instance.SetLevel(currentWorld, selectedLevel.levelID);
            UI_OverworldLevelPreview.instance.ShowInfo();
        }
    }

    /// <summary>
    /// Makes the selected level the current one, in GeneralGameController and in WorldDatabase
    /// (which also keeps it as the overworld position), then opens its loading scene, which loads
    /// the level scene. A level without a loading scene is opened directly. Nothing happens with no
    /// level selected or while a level is already being entered.
    /// </summary>
    public void EnterLevel()
    {
        if (enteringLevel || selectedLevel == null)
        {
            return;
        }
        enteringLevel = true;

        GameWorlds world = currentWorld;
        GameLevels level = selectedLevel.levelID;

        GeneralGameController.instance.currentWorld = world;
        GeneralGameController.instance.currentLevel = level;
        // Passing whether the level is complete leaves previousIncomplete true for a level not yet
        // cleared, so a first clear shows its unlocks back on the overworld.
        WorldDatabase.instance.SetCurrentLevel(world, level, selectedLevel.completed);

        string sceneToLoad = WorldDatabase.instance.GetLoadingScene(world, level);
        if (string.IsNullOrWhiteSpace(sceneToLoad))
        {
            sceneToLoad = WorldDatabase.instance.GetLevelScene(world, level);
        }

        GeneralGameController.instance.SetScenes(sceneToLoad);
        if (SceneFadeInOut.instance != null)
        {
            SceneFadeInOut.instance.EndScene(sceneToLoad);
        }
        else
        {
            SceneManager.LoadScene(sceneToLoad);
        }
    }
}
