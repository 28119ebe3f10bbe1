/*
 * Exercises the side-quest path from the map to the level. Persistent builds the singletons and a
 * world whose Mill holds the Farm's quest. Map then loads the map scene, wires the level info to
 * its quest screen and puts the van on the Mill. Persistent must run first, since Map reads
 * WorldDatabase.instance and OverworldHandler.instance. Each test calls SetLevel, opens the quest
 * screen, reads the shown dogs through Shown, and may start the quest.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Scenes;
using static OverworldScene;

// A side quest on the level preview: the level info shows it once its giver's level is visited,
// the quest screen shows the dogs it needs, and Start equips them, saves and enters the level,
// where QuestController checks the team.
public class SideQuestTests : EngineTest
{
    /// <summary>
    /// A dog button of the quest screen: a mugshot image child and no new-dog markers.
    /// </summary>
    static UI_preview_dogButton Mugshot(GameObject parent, string name)
    {
        UI_preview_dogButton b = Child<UI_preview_dogButton>(parent, name);
        b.img_dogMugshot = Child<Image>(b.gameObject, "mugshot");
        b.newDog_gameobjects = new GameObject[0];
        return b;
    }

    // World 1: the Farm (level 1) gives the quest, the Mill (level 2) holds its honeycomb.
    static void Persistent(bool giverVisited, bool randomized)
    {
        Scenes.Make<GeneralGameController>("GeneralGameController");
        Scenes.Make<GameSaveDataController>("GameSaveDataController");
        // Two slots already hold Husky and Beagle, so the tests can see the quest's dogs take
        // their places.
        Scenes.Make<DogEquipHandler>("DogEquipHandler", d =>
        {
            d.starterSlots = 2;
            d.availableSlots = 2;
            d.passives = new List<DogRace> { DogRace.Husky, DogRace.Beagle };
            d.hiddenPassives = new List<DogRace>();
        });
        Scenes.Make<DogListPassive>("DogListPassive", d => d.passiveDogs = new List<DogRecord>
        {
            Dog(DogRace.TJuan), Dog(DogRace.Husky), Dog(DogRace.Beagle), Dog(DogRace.Corgi), Dog(DogRace.Collie),
        });
        // randomized is set on the returned component after its object is active. Its value picks
        // which quest list the tests expect: conditions when false, randomizedConditions when
        // true.
        Scenes.Make<DogOrder>("DogOrder", o =>
        {
            o.dogTurretsOrder = new List<DogRace>();
            o.dogSkillsOrder = new List<DogRace>();
            o.dogSupersOrder = new List<DogRace>();
        }).randomized = randomized;
        // The single item record has the honeycomb category, the same as the quest's itemType and
        // the details entry that Map builds.
        Scenes.Make<ItemDatabase>("ItemDatabase", i => i.items = new List<ItemRecord> { new ItemRecord { category = ItemCategories.honeycombs } });
        WorldDatabase worlds = Scenes.Make<WorldDatabase>("WorldDatabase", w => w.worlds = new List<WorldRecord>
        {
            new WorldRecord
            {
                worldID = GameWorlds.world1,
                overworld = new List<OverworldMaps> { new OverworldMaps { sceneName = "World1Map", levelsContained = new List<GameLevels> { GameLevels.level1, GameLevels.level2 } } },
                levels = new List<LevelRecord>
                {
                    new LevelRecord { levelID = GameLevels.level1, levelName = "Farm", levelScene = "Farm", visited = giverVisited },
                    new LevelRecord
                    {
                        levelID = GameLevels.level2, levelName = "Mill", levelScene = "Mill", visited = true, starsDescription = new string[0],
                        enemiesPreviewAdress = new UnityEngine.AddressableAssets.AssetReference(), newEnemiesPreviewAdress = new UnityEngine.AddressableAssets.AssetReference(),
                    },
                },
                quests = new List<QuestRecord>
                {
                    new QuestRecord
                    {
                        questName = "Old Bee", questFlavor = "Honey run", itemType = ItemCategories.honeycombs,
                        questGiver = GameLevels.level1, questItemLocation = GameLevels.level2,
                        conditions = new[] { DogRace.Corgi, DogRace.Collie }, randomizedConditions = new[] { DogRace.Beagle, DogRace.Husky },
                    },
                },
            },
        });
        // The current world is set here, before Map selects a level of it.
        worlds.SetCurrentWorld(GameWorlds.world1);
    }

    // The map with the level info of the preview and its side-quest screen; the van stands on the
    // Mill's stop. Returns the level info; the quest icon button opens the quest screen.
    static UI_OverworldLevelPreview_levelInfo Map(out Button questIcon)
    {
        SceneManager.LoadScene("World1Map");
        Scenes.Make<EventSystem>("EventSystem");
        Scenes.Make<OverworldHandler>("OverworldHandler", h => h.currentWorld = GameWorlds.world1);
        Scenes.Make<OverworldInteraction>("OverworldInteraction");

        GameObject panel = new GameObject("InfoPanel");
        UI_OverworldLevelPreview_QuestPreview quest = Child<UI_OverworldLevelPreview_QuestPreview>(panel, "QuestPreview");
        GameObject q = quest.gameObject;
        quest.mainContainer = Obj(q, "container");
        // The quest screen starts closed; the first test checks that clicking the quest icon opens
        // it.
        quest.mainContainer.SetActive(false);
        quest.txt_questGiver = Child<Text>(q, "giver");
        quest.txt_questName = Child<Text>(q, "name");
        quest.img_questIcon = Child<Image>(q, "icon");
        quest.txt_questGiverComment = Child<Text>(q, "comment");
        quest.incompletedSection = Obj(q, "incomplete");
        quest.completedSection = Obj(q, "complete");
        quest.dogMugshots = new[] { Mugshot(q, "dog0"), Mugshot(q, "dog1"), Mugshot(q, "dog2") };
        // Start lives under mainContainer, and its click calls StartQuest, so a submit on it
        // starts the quest.
        Button start = Child<Button>(quest.mainContainer, "btn_start");
        start.onClick.AddListener(quest.StartQuest);
        quest.btn_start = start.gameObject;
        // Ties the honeycomb item to its giver object and both comments; an unfinished quest is
        // expected to show "Bring me honey".
        quest.details = new[] { new UI_OverworldLevelPreview_QuestPreview.UI_Quest_details
        {
            item = ItemCategories.honeycombs, questGivers = Obj(q, "bee"), comment = "Bring me honey", commentCompleted = "Thanks!",
        } };

        UI_OverworldLevelPreview_levelInfo info = LevelInfo(panel);
        info.img_questIcon = Child<Image>(panel, "questIcon");
        info.questPreview = quest;
        // The quest icon goes under the questContainer of the info that LevelInfo builds, so it
        // shows only when that container does.
        questIcon = Child<Button>(info.questContainer, "btn_quest");
        questIcon.onClick.AddListener(info.ShowQuestInfo);
        Scenes.Make<UI_OverworldLevelPreview>("LevelPreview", p => { p.infoPanel = panel.transform; p.levelInfo = info; });

        // Selects the Mill as the van's stop, the level the quest is entered from.
        OverworldHandler.instance.SetSelectedLevel(WorldDatabase.instance.GetLevelRecord(GameWorlds.world1, GameLevels.level2));
        return info;
    }

    /// <summary>
    /// Active mugshots, in array order, mapped to their assigned races; with three mugshots the
    /// result holds at most three races.
    /// </summary>
    static DogRace[] Shown(UI_OverworldLevelPreview_QuestPreview quest) =>
        Array.ConvertAll(Array.FindAll(quest.dogMugshots, m => m.gameObject.activeSelf), m => m.assignedDogRace);

    [Fact]
    public void StartingTheQuestEntersItsLevelWithTheDogsItNeeds()
    {
        // Builds the Mill's own objects when that scene loads: a GameController with no dogs to
        // rescue, and the QuestController. Any other scene is ignored.
        Action<Scene, LoadSceneMode> mill = (scene, mode) =>
        {
            if (scene.name != "Mill") return;
            Scenes.Make<GameController>("GameController", g => g.rescuedDogsInLevel = new DogData[0]);
            Scenes.Make<QuestController>("QuestController");
        };
        SceneManager.sceneLoaded += mill;
        try
        {
            Persistent(giverVisited: true, randomized: false);
            UI_OverworldLevelPreview_levelInfo info = Map(out Button questIcon);
            info.SetLevel(GameWorlds.world1, GameLevels.level2);
            Assert.True(info.questContainer.activeSelf);

            // The click calls ShowQuestInfo, and two frames let the screen open and select its
            // Start button.
            EventSystem.current.PointerClick(questIcon.gameObject);
            Engine.Run(2);
            UI_OverworldLevelPreview_QuestPreview quest = info.questPreview;
            Assert.True(quest.mainContainer.activeSelf);
            Assert.Equal(new[] { DogRace.TJuan, DogRace.Corgi, DogRace.Collie }, Shown(quest));
            Assert.Equal("Bring me honey", quest.txt_questGiverComment.text);
            Assert.Same(quest.btn_start, EventSystem.current.currentSelectedGameObject);

            // Submit acts on the selected object, which the assert above shows is btn_start.
            EventSystem.current.Submit();
            Engine.Run(2);

            Assert.Equal("Mill", SceneManager.GetActiveScene().name);
            // The saved build is the quest's conditions (Corgi, Collie), in place of Husky and
            // Beagle.
            Assert.Equal(new List<DogRace> { DogRace.Corgi, DogRace.Collie }, GameSaveDataController.instance.gameSaveData.dogsData.passiveBuild);
            Assert.True(QuestController.instance.conditionsFulfilled);
            // Adding the quest item in the level is expected to make Evaluate pass.
            GameController.instance.AddQuestItem();
            Assert.True(QuestController.instance.Evaluate());
        }
        finally
        {
            // Runs even when an assert fails, so the handler never reaches later tests.
            SceneManager.sceneLoaded -= mill;
        }
    }

    [Fact]
    public void TheQuestStaysHiddenUntilItsGiverIsVisited()
    {
        Persistent(giverVisited: false, randomized: false);
        UI_OverworldLevelPreview_levelInfo info = Map(out _);
        info.SetLevel(GameWorlds.world1, GameLevels.level2);

        Assert.False(info.questContainer.activeSelf);
        // Called directly: with the giver unvisited the screen is expected to stay closed.
        info.ShowQuestInfo();
        Assert.False(info.questPreview.mainContainer.activeSelf);
    }

    [Fact]
    public void InAGameWithRandomizedRescuesTheQuestAsksForAndEquipsTheRandomizedDogs()
    {
        Persistent(giverVisited: true, randomized: true);
        UI_OverworldLevelPreview_levelInfo info = Map(out _);
        info.SetLevel(GameWorlds.world1, GameLevels.level2);
        info.ShowQuestInfo();
        // In a randomized game the randomizedConditions (Beagle, Husky) are shown after TJuan, not
        // Corgi and Collie.
        Assert.Equal(new[] { DogRace.TJuan, DogRace.Beagle, DogRace.Husky }, Shown(info.questPreview));

        // Called without the button; the equipped passives change at once, with no frame run.
        info.questPreview.StartQuest();
        Assert.Equal(new List<DogRace> { DogRace.Beagle, DogRace.Husky }, DogEquipHandler.instance.passives);
    }
}
