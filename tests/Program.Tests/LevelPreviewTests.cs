/*
 * These tests create the long-lived controllers and data first. They then load the Farm scene and
 * build its defeat menu, level preview and equip handler, and click through the EventSystem as a
 * player would. Clicking list buttons writes dog races into DogEquipHandler.passives and super.
 * The preview's Start button writes that team into GameSaveDataController's save and reloads the
 * level. Results are read back through the singletons' instance fields and through the console
 * output the base class captures.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Scenes;
using static OverworldScene;

// The level preview with its dog-equip lists, opened as the game opens it in src: from the defeat
// screen's "Change team". Clicking dogs fills the passive and super slots of DogEquipHandler;
// Start saves the team and restarts the level.
public class LevelPreviewTests : EngineTest
{
    /// <summary>
    /// The button gets a mugshot, a drag container and one child each for its equipped and disabled
    /// marks. The selected and new-dog lists are empty arrays.
    /// </summary>
    static UI_preview_dogButton DogButton(GameObject parent, string name)
    {
        GameObject go = Obj(parent, name);
        UI_preview_dogButton b = go.AddComponent<UI_preview_dogButton>();
        b.img_dogMugshot = Child<Image>(go, "mugshot");
        b.draggableContainer = Child<RectTransform>(go, "drag");
        b.selected_gameobjects = new GameObject[0];
        b.equiped_gameobjects = new[] { Obj(go, "equipped mark") };
        b.disabled_gameobjects = new[] { Obj(go, "lock") };
        b.newDog_gameobjects = new GameObject[0];
        return b;
    }

    /// <summary>
    /// The equip handler shows an equipped dog in the slot's inner dog button, with its container
    /// and turret, skill and super objects.
    /// </summary>
    static UI_preview_dogButtonEquippedSlot Slot(GameObject parent, string name)
    {
        GameObject go = Obj(parent, name);
        UI_preview_dogButtonEquippedSlot s = go.AddComponent<UI_preview_dogButtonEquippedSlot>();
        s.dogButton = DogButton(go, "dog");
        s.container = Child<RectTransform>(go, "container");
        s.turretObject = Obj(go, "turret");
        s.skillObject = Obj(go, "skill");
        s.superObject = Obj(go, "super");
        return s;
    }

    // A button of the list: a Button whose click the scene sends to the equip button's OnClick,
    // and whose submit (pad) an EventTrigger sends to its OnSubmit.
    static List<UI_preview_dogButtonEquip> ListButtons(GameObject parent, string name, int count)
    {
        List<UI_preview_dogButtonEquip> list = new List<UI_preview_dogButtonEquip>();
        // The index is appended to the name, and the list keeps the same order as the handler's
        // race lists below.
        for (int i = 0; i < count; i++)
        {
            GameObject go = Obj(parent, name + i);
            UI_preview_dogButtonEquip e = go.AddComponent<UI_preview_dogButtonEquip>();
            e.dogButton = DogButton(go, "dog");
            e.dogButton.button = go.AddComponent<Button>();
            // No scene wiring exists here, so the click is routed straight to OnClick.
            e.dogButton.button.onClick.AddListener(e.OnClick);
            // An EventTrigger passes a pad Submit to OnSubmit, which the pad test reaches through
            // EventSystem.Submit.
            EventTrigger.Entry submit = new EventTrigger.Entry { eventID = EventTriggerType.Submit };
            submit.callback.AddListener(_ => e.OnSubmit());
            go.AddComponent<EventTrigger>().triggers.Add(submit);
            list.Add(e);
        }
        return list;
    }

    // Kept across scenes: the save, the team, the dogs the player has (Husky, Corgi, Beagle as
    // skill dogs, Boxer as a turret dog, Akita as a super), the texts and world 1 with the Farm.
    static void Persistent(levelType type)
    {
        Scenes.Make<GeneralGameController>("GeneralGameController");
        Scenes.Make<GameSaveDataController>("GameSaveDataController");
        Scenes.Make<DogEquipHandler>("DogEquipHandler", d =>
        {
            // Two starter slots match the two equippedPassivesSlots and the two-entry passives
            // lists the tests expect.
            d.starterSlots = 2;
            d.passives = new List<DogRace>();
            d.hiddenPassives = new List<DogRace>();
            d.superAvailable = true;
        });
        Scenes.Make<DogDataSave>("DogDataSave", d =>
        {
            // Only these five races get DogData. Dalmatian in the passive list has none, so its
            // list button is the locked one.
            foreach (DogRace race in new[] { DogRace.Husky, DogRace.Corgi, DogRace.Beagle, DogRace.Boxer, DogRace.AkitaInu })
                d.dogs.Add(new DogData { race = race, unlocked = true });
        });
        // perkDogs below uses the same order, so dogSlots_skills[1] to [4] are Husky, Corgi,
        // Beagle and Dalmatian.
        Scenes.Make<DogListPassive>("DogListPassive", d => d.passiveDogs = new List<DogRecord>
        {
            Dog(DogRace.TJuan, DogCategory.skill), Dog(DogRace.Husky, DogCategory.skill), Dog(DogRace.Corgi, DogCategory.skill),
            Dog(DogRace.Beagle, DogCategory.skill), Dog(DogRace.Dalmatian, DogCategory.skill), Dog(DogRace.Boxer, DogCategory.turret),
        });
        Scenes.Make<DogListSuper>("DogListSuper", d => d.superDogs = new List<DogRecord> { Dog(DogRace.AkitaInu, DogCategory.super) });
        Scenes.Make<TextDatabase>("TextDatabase", t =>
        {
            t.currentLanguage = Language.English;
            // The equip button's text switches between these two entries.
            t.texts = new[] { Texts(Language.English, commons: new[] { Entry("teamupScreen_btn_team", "Team up"), Entry("teamupScreen_btn_dismiss", "Dismiss") }) };
        });
        WorldDatabase worlds = Scenes.Make<WorldDatabase>("WorldDatabase", w => w.worlds = new List<WorldRecord>
        {
            new WorldRecord
            {
                worldID = GameWorlds.world1,
                overworld = new List<OverworldMaps> { new OverworldMaps { sceneName = "World1Map", levelsContained = new List<GameLevels> { GameLevels.level1 } } },
                levels = new List<LevelRecord> { new LevelRecord { levelID = GameLevels.level1, levelName = "Farm", levelScene = "Farm", levelType = type,
                    enemiesPreviewAdress = new UnityEngine.AddressableAssets.AssetReference(), newEnemiesPreviewAdress = new UnityEngine.AddressableAssets.AssetReference(),
                    starsDescription = new string[0] } },
                quests = new List<QuestRecord>(),
            },
        });
        // The current level is set both in WorldDatabase and GeneralGameController. The preview
        // then shows the Farm, and the tests expect Start to reload the Farm scene.
        worlds.SetCurrentLevel(GameWorlds.world1, GameLevels.level1, false);
        GeneralGameController.instance.currentWorld = GameWorlds.world1;
        GeneralGameController.instance.currentLevel = GameLevels.level1;
    }

    // The Farm after a defeat: the defeat menu with "Change team", and the level preview whose
    // panel (level info and equip lists) stays hidden until opened.
    static UI_OverworldLevelPreview_equipHandler Level(levelType type, out Button changeTeam, out Button start)
    {
        Persistent(type);
        // Objects made after the load belong to the Farm scene; those made in Persistent come
        // before it.
        SceneManager.LoadScene("Farm");
        Scenes.Make<EventSystem>("EventSystem");
        Scenes.Make<SoundEffectsHandler>("SoundEffectsHandler");
        GameObject menu = new GameObject("DefeatMenu");
        UIDefeatedScreen defeat = Scenes.Make<UIDefeatedScreen>("UIDefeatedScreen", d => d.menu = menu);
        changeTeam = Child<Button>(menu, "btn_changeTeam");
        changeTeam.onClick.AddListener(defeat.ChangeTeam);

        GameObject panel = new GameObject("InfoPanel");
        // The panel starts inactive; the first test checks that Change team shows it.
        panel.SetActive(false);
        UI_OverworldLevelPreview_levelInfo info = LevelInfo(panel, objectivesSection: true);

        UI_OverworldLevelPreview_equipHandler equip = Scenes.Make<UI_OverworldLevelPreview_equipHandler>("EquipHandler", e =>
        {
            GameObject g = e.gameObject;
            e.equippedTJuan = Slot(g, "TJuanSlot");
            e.equippedPassivesSlots = new List<UI_preview_dogButtonEquippedSlot> { Slot(g, "Slot0"), Slot(g, "Slot1") };
            e.equippedSuperSlot = Slot(g, "SuperSlot");
            e.equippedSuperContainer = Obj(g, "SuperContainer");
            e.img_towersIcon = Child<Image>(g, "towers"); e.img_towersDisabled = Child<Image>(g, "towersOff");
            e.img_skillsIcon = Child<Image>(g, "skills"); e.img_skillsDisabled = Child<Image>(g, "skillsOff");
            e.img_supersIcon = Child<Image>(g, "supers"); e.img_supersDisabled = Child<Image>(g, "supersOff");
            e.txt_btn_equip = Child<Text>(g, "btn_equip");
            e.dogSlots_turrets = ListButtons(g, "turret", 1);
            e.dogSlots_skills = ListButtons(g, "skill", 5);
            e.dogSlots_supers = ListButtons(g, "super", 1);
            e.towerDogs = new List<DogRace> { DogRace.Boxer };
            e.perkDogs = new List<DogRace> { DogRace.TJuan, DogRace.Husky, DogRace.Corgi, DogRace.Beagle, DogRace.Dalmatian };
            e.superDogs = new List<DogRace> { DogRace.AkitaInu };
            e.vitalMessage = Child<RectTransform>(g, "vital");
            e.vitalMessageUnequip = Child<RectTransform>(g, "vitalUnequip");
        }, panel.transform);

        UI_OverworldLevelPreview preview = Scenes.Make<UI_OverworldLevelPreview>("LevelPreview", p =>
        {
            p.infoPanel = panel.transform;
            p.levelInfo = info;
            p.equipHandler = equip;
        });
        start = Child<Button>(panel, "btn_start");
        start.onClick.AddListener(preview.ConfirmEntry);
        // One frame runs before any test clicks.
        Engine.Step();
        return equip;
    }

    static void Click(UI_preview_dogButtonEquip button) => EventSystem.current.PointerClick(button.gameObject);

    [Fact]
    public void ChangingTheTeamAfterADefeatEquipsTheClickedDogAndRetriesWithIt()
    {
        UI_OverworldLevelPreview_equipHandler equip = Level(levelType.defense, out Button changeTeam, out Button start);

        EventSystem.current.PointerClick(changeTeam.gameObject);
        Engine.Step();
        Assert.True(UI_OverworldLevelPreview.instance.infoPanel.gameObject.activeSelf);
        Assert.False(UIDefeatedScreen.instance.menu.activeSelf);
        Assert.Equal("Farm", UI_OverworldLevelPreview.instance.levelInfo.txt_levelName.text);

        // Corgi goes into the first free slot, slot 0.
        Click(equip.dogSlots_skills[2]);
        Engine.Run(10);
        Assert.Equal(DogRace.Corgi, equip.equippedPassivesSlots[0].dogButton.assignedDogRace);
        Assert.True(equip.equippedPassivesSlots[0].dogButton.img_dogMugshot.gameObject.activeSelf);
        Assert.True(equip.dogSlots_skills[2].dogButton.equipped);
        Assert.Equal("Dismiss", equip.txt_btn_equip.text);

        // Clearing the captured output means the "scene loaded" check sees only the reload that
        // Start causes.
        output.GetStringBuilder().Clear();
        EventSystem.current.PointerClick(start.gameObject);
        Engine.Run(3);

        // The empty second slot is saved as none.
        Assert.Equal(new List<DogRace> { DogRace.Corgi, DogRace.none }, GameSaveDataController.instance.gameSaveData.dogsData.passiveBuild);
        Assert.Contains("scene loaded: Farm", output.ToString());
    }

    [Fact]
    public void TheListEquipsUnlockedDogsIntoFreeSlotsAndAClickedTeamMemberIsDismissed()
    {
        UI_OverworldLevelPreview_equipHandler equip = Level(levelType.defense, out Button changeTeam, out _);
        EventSystem.current.PointerClick(changeTeam.gameObject);
        Engine.Step();

        // Dalmatian is not rescued yet: its button is locked.
        Click(equip.dogSlots_skills[4]);
        Assert.Equal(new List<DogRace> { DogRace.none, DogRace.none }, DogEquipHandler.instance.passives);

        Click(equip.dogSlots_skills[1]);
        Click(equip.dogSlots_skills[2]);
        // With both slots full, a third click does not equip Beagle.
        Click(equip.dogSlots_skills[3]);
        Assert.Equal(new List<DogRace> { DogRace.Husky, DogRace.Corgi }, DogEquipHandler.instance.passives);
        Assert.False(equip.dogSlots_skills[3].dogButton.equipped);

        // Clicking an equipped dog in the list dismisses it and frees its slot, and the equip
        // button then shows the Team up text.
        Click(equip.dogSlots_skills[1]);
        Assert.Equal(new List<DogRace> { DogRace.none, DogRace.Corgi }, DogEquipHandler.instance.passives);
        Assert.Equal(DogRace.none, equip.equippedPassivesSlots[0].dogButton.assignedDogRace);
        Assert.Equal("Team up", equip.txt_btn_equip.text);

        // Beagle takes slot 0, the free one, while Corgi stays in slot 1.
        Click(equip.dogSlots_skills[3]);
        Assert.Equal(new List<DogRace> { DogRace.Beagle, DogRace.Corgi }, DogEquipHandler.instance.passives);
    }

    // With both slots taken (Husky, Corgi), the player submits Beagle in the list with the pad,
    // then picks the second slot: Beagle takes it, Corgi goes back to the list, and the team
    // keeps Husky and Beagle.
    [Fact]
    public void SubmittingADogWithAFullTeamThenPickingASlotPutsThatDogInThePickedSlot()
    {
        UI_OverworldLevelPreview_equipHandler equip = Level(levelType.defense, out Button changeTeam, out _);
        EventSystem.current.PointerClick(changeTeam.gameObject);
        Engine.Step();
        Click(equip.dogSlots_skills[1]);
        Click(equip.dogSlots_skills[2]);

        // With a full team, submitting a list dog does not equip it; the selection moves to the
        // first equipped slot instead.
        EventSystem.current.SetSelectedGameObject(equip.dogSlots_skills[3].gameObject);
        EventSystem.current.Submit();
        Engine.Step();
        Assert.Same(equip.equippedPassivesSlots[0].gameObject, EventSystem.current.currentSelectedGameObject);

        // The second slot's button.
        equip.SelectEquipSlot(1);
        Engine.Run(10);
        Assert.Equal(DogRace.Beagle, equip.equippedPassivesSlots[1].dogButton.assignedDogRace);
        Assert.True(equip.dogSlots_skills[3].dogButton.equipped);
        Assert.False(equip.dogSlots_skills[2].dogButton.equipped);
        Assert.Equal(new List<DogRace> { DogRace.Husky, DogRace.Beagle }, DogEquipHandler.instance.passives);
    }

    [Fact]
    public void ASuperClickedAgainIsTakenOffTheTeamThatIsSaved()
    {
        UI_OverworldLevelPreview_equipHandler equip = Level(levelType.defense, out Button changeTeam, out Button start);
        EventSystem.current.PointerClick(changeTeam.gameObject);
        Engine.Step();

        Click(equip.dogSlots_supers[0]);
        Assert.Equal(DogRace.AkitaInu, DogEquipHandler.instance.super);
        Click(equip.dogSlots_supers[0]);
        Assert.False(equip.dogSlots_supers[0].dogButton.equipped);

        // No frame runs between the click and the assert, so the save is already written during
        // the click.
        EventSystem.current.PointerClick(start.gameObject);
        Assert.Equal(DogRace.none, GameSaveDataController.instance.gameSaveData.dogsData.super);
    }

    [Fact]
    public void AnAssaultLevelTakesTurretDogsOffTheTeamAndDisablesThem()
    {
        UI_OverworldLevelPreview_equipHandler equip = Level(levelType.assault, out Button changeTeam, out _);
        DogEquipHandler team = DogEquipHandler.instance;
        // After Level's frame, passives holds two entries, so index 1 exists; Boxer is placed
        // there directly.
        team.passives[1] = DogRace.Boxer;

        EventSystem.current.PointerClick(changeTeam.gameObject);
        Engine.Step();

        // Opening the preview for an assault level clears the turret dog from the team.
        Assert.Equal(new List<DogRace> { DogRace.none, DogRace.none }, team.passives);
        Assert.True(equip.dogSlots_turrets[0].dogButton.disabled);
        // The disabled turret button leaves the team unchanged.
        Click(equip.dogSlots_turrets[0]);
        Assert.Equal(new List<DogRace> { DogRace.none, DogRace.none }, team.passives);
    }
}
