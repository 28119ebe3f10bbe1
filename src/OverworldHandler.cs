using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Scene singleton of an overworld map: it knows which world and map the scene shows, keeps the
/// level stop the van stands on, opens that level's briefing and preview on Confirm, and enters that
/// level through the level's loading scene. At any stop it also enters the camp and opens the
/// dog-equip canvas.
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
    /// Unless something else holds the map (the same screens that stop the van, or the preview
    /// already open): at a stop, where the camp prompt shows, the camp action enters the camp and the
    /// equip action opens the dog-equip canvas; a tap of Confirm at a level stop opens the level's
    /// preview, after its briefing.
    /// </summary>
    private void Update()
    {
        if (enteringLevel || OverworldInteraction.instance.interacting || UIOverworldMessagesHandler.instance.readingMessage || OverworldElementHandler.instance.showingUnlocks || UIOverworld.instance.showingLevelInfo)
        {
            return;
        }
        if (UIOverworld.instance.campPrompt.activeSelf)
        {
            if (InputBuffer.instance.rewiredInput.GetButtonDown("UI_overworld_camp"))
            {
                EnterCamp();
                return;
            }
            if (InputBuffer.instance.rewiredInput.GetButtonDown("UI_overworld_equip"))
            {
                OverworldInteraction.instance.ShowEquipCanvas(true);
                return;
            }
        }
        if (selectedLevel != null && InputBuffer.instance.rewiredInput.GetButtonDown("Confirm"))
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
            StartCoroutine(ShowLevelInfo(selectedLevel));
        }
    }

    /// <summary>
    /// A level not visited yet first shows its intro, with the van held meanwhile: a card for each
    /// new tower, then one for each new skill, each until it is confirmed, then its tips. Then the
    /// level's preview opens; with no intro, at once.
    /// </summary>
    private IEnumerator ShowLevelInfo(LevelRecord level)
    {
        // The intro lists are null for a level that no element of this map stands for.
        TowerDefTowerDatabase.Towers[] towers = OverworldElementHandler.instance.GetIntroTowers(level.levelID);
        if (!level.visited && towers != null)
        {
            OverworldInteraction.instance.interacting = true;
            UIOverworldTowerBrief towerBrief = UIOverworld.instance.towerBrief;
            for (int i = 0; i < towers.Length; i++)
            {
                towerBrief.SetTurretInfo(towers[i]);
                yield return ShowBrief(towerBrief.gameObject, () => towerBrief.confirm);
            }
            UIOverworldSkillsBrief skillsBrief = UIOverworld.instance.skillsBrief;
            ExtraSkillId[] skills = OverworldElementHandler.instance.GetIntroSkills(level.levelID);
            for (int i = 0; i < skills.Length; i++)
            {
                skillsBrief.SetSkill(skills[i]);
                yield return ShowBrief(skillsBrief.gameObject, () => skillsBrief.confirm);
            }
            Tip[] tips = OverworldElementHandler.instance.GetIntroTips(level.levelID);
            for (int i = 0; i < tips.Length; i++)
            {
                UIOverworldMessagesHandler.instance.ReceiveMessages(tips[i]);
            }
            while (UIOverworldMessagesHandler.instance.readingMessage)
            {
                yield return null;
            }
        }
        UI_OverworldLevelPreview.instance.SetLevel(currentWorld, level.levelID);
        UI_OverworldLevelPreview.instance.ShowInfo();
    }

    /// <summary>
    /// Shows a briefing card until it says it was confirmed (after its exit animation), then hides it.
    /// </summary>
    private IEnumerator ShowBrief(GameObject card, System.Func<bool> confirmed)
    {
        card.SetActive(true);
        yield return new WaitUntil(confirmed);
        card.SetActive(false);
    }

    /// <summary>
    /// Makes the camp the current level, in GeneralGameController and in WorldDatabase (which also
    /// remembers the road segment and the map, so that leaving the camp brings the van back to this
    /// stop), then opens the camp's loading scene, which loads the camp.
    /// </summary>
    private void EnterCamp()
    {
        enteringLevel = true;
        GeneralGameController.instance.currentWorld = currentWorld;
        GeneralGameController.instance.currentLevel = GameLevels.camp;
        ChangeScene(WorldDatabase.instance.GetCampScene(currentWorld));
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

        ChangeScene(sceneToLoad);
    }

    /// <summary>
    /// Fades to the scene, or opens it directly without a fader.
    /// </summary>
    private void ChangeScene(string sceneToLoad)
    {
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
