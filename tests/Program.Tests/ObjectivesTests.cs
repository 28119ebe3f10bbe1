/*
 * Tests for objectives and stars. The objective tests build ObjectiveSystem and an ObjectiveUI
 * from hand-made prefabs, add objectives through ObjectiveAddOnEnable or AddObjective, and advance
 * steps to follow each one from pop-up to list row to removal. The build test sets up a small
 * grid, a one-tower database and scrap, then checks that ObjectiveBuildTower completes its
 * objective only at the requested count. The star test sets StarController conditions and reads
 * GameController.GetStars, which re-judges every star on each call.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Towers = TowerDefTowerDatabase.Towers;
using static Scenes;

// A level's objectives (ObjectiveSystem with its pop-up and list in ObjectiveUI, and the scripts
// that add and complete them) and the star conditions that GameController counts at the end.
public class ObjectivesTests : EngineTest
{
    /// <summary>
    /// One enum value is used for the prefab's id, the database entry and the build objective, so
    /// all three refer to the same tower.
    /// </summary>
    static readonly Towers Cannon = (Towers)10;

    // The objective pop-up and the list row, as prefabs kept under an inactive holder.
    static ObjectiveUI MakeObjectiveUI()
    {
        // The holder is inactive, so the prefabs under it never act as live objects; the test
        // finds pop-ups under Popups and rows under List instead.
        Transform prefabs = new GameObject("Prefabs").transform;
        prefabs.gameObject.SetActive(false);

        ObjectiveModal modal = Child<ObjectiveModal>(prefabs, "ObjectiveModal");
        modal.txt_objective = Child<Text>(modal.transform, "text");

        ObjectiveUIContainer row = Child<ObjectiveUIContainer>(prefabs, "ObjectiveRow");
        row.checkbox = Child<Image>(row.transform, "checkbox");
        row.description = Child<Text>(row.transform, "description");
        // The title starts hidden, so the later check shows that the first row in the list turns
        // its title on.
        row.objectiveTitle = new GameObject("title");
        row.objectiveTitle.transform.SetParent(row.transform);
        row.objectiveTitle.SetActive(false);
        // Two separate sprite instances let Assert.Same tell which checkbox state the row shows.
        row.checkboxAvailable = new Sprite();
        row.checkboxSuccess = new Sprite();

        return Scenes.Make<ObjectiveUI>("ObjectiveUI", u =>
        {
            u.objectiveModal = modal;
            u.messageModal = modal;
            u.objectiveContainer = row;
            u.container = new GameObject("List");
            u.modalContainer = new GameObject("Popups");
        });
    }

    [Fact]
    public void AnObjectivePopsUpMovesToTheListAndCompletingItOpensTheWayAndLeavesTheList()
    {
        Scenes.Make<ObjectiveSystem>("ObjectiveSystem", o => o.signatureAttacks = new List<string>());
        ObjectiveUI ui = MakeObjectiveUI();
        GameObject barrier = new GameObject("Barrier");
        GameObject gate = new GameObject("OpenGate");
        gate.SetActive(false);

        Scenes.Make<ObjectiveAddOnEnable>("AddObjective", a => a.objective = new Objective
        {
            id = "gate",
            description = "Break the barrier",
            objectsToActivateOnFinish = new[] { gate },
            objectsToDeactivateOnFinish = new[] { barrier },
        });
        // After one step the pop-up shows the description, but the list is still empty.
        Engine.Step();

        ObjectiveModal popup = ui.modalContainer.GetComponentInChildren<ObjectiveModal>();
        Assert.Equal("Break the barrier", popup.txt_objective.text);
        Assert.Equal(0, ui.container.transform.childCount);

        // After the pop-up's time the objective joins the list, the first row with its title.
        Engine.Run(220);
        Assert.Equal(1, ui.container.transform.childCount);
        ObjectiveUIContainer row = ui.container.transform.GetChild(0).GetComponent<ObjectiveUIContainer>();
        Assert.Equal("Break the barrier", row.description.text);
        Assert.True(row.objectiveTitle.activeSelf);
        Assert.Same(row.checkboxAvailable, row.checkbox.sprite);

        // The completion is checked with no step in between, so creating ObjectiveCompleteOnEnable
        // completes the objective, switches the gate and barrier, and ticks the row at once.
        Scenes.Make<ObjectiveCompleteOnEnable>("CompleteObjective", c => c.objectiveId = "gate");
        Assert.True(ObjectiveSystem.instance.CheckObjectiveComplete("gate"));
        Assert.True(gate.activeSelf);
        Assert.False(barrier.activeSelf);
        Assert.Same(row.checkboxSuccess, row.checkbox.sprite);

        // The ticked row stays two seconds, then leaves the list.
        Engine.Run(60);
        // After 60 steps the ticked row is still listed; after 80 more it is gone.
        Assert.Equal(1, ui.container.transform.childCount);
        Engine.Run(80);
        Assert.Equal(0, ui.container.transform.childCount);
    }

    [Fact]
    public void ReEnablingAnObjectivesTriggerKeepsOneObjectiveAndCompletingItStillOpensTheWay()
    {
        Scenes.Make<ObjectiveSystem>("ObjectiveSystem", o => o.signatureAttacks = new List<string>());
        ObjectiveUI ui = MakeObjectiveUI();
        GameObject gate = new GameObject("OpenGate");
        gate.SetActive(false);
        ObjectiveAddOnEnable trigger = Scenes.Make<ObjectiveAddOnEnable>("AddObjective", a => a.objective = new Objective
        {
            id = "gate",
            description = "Break the barrier",
            objectsToActivateOnFinish = new[] { gate },
            objectsToDeactivateOnFinish = new GameObject[0],
        });
        Engine.Step();

        // Once while it pops up and once when it is in the list.
        trigger.gameObject.SetActive(false);
        trigger.gameObject.SetActive(true);
        Engine.Run(220);
        trigger.gameObject.SetActive(false);
        trigger.gameObject.SetActive(true);
        Engine.Run(220);
        // Both re-enables, one during the pop-up and one after the row exists, still leave a
        // single row.
        Assert.Equal(1, ui.container.transform.childCount);

        ObjectiveSystem.instance.CompleteObjective("gate");
        Assert.True(gate.activeSelf);
        Engine.Run(140);
        Assert.Equal(0, ui.container.transform.childCount);
        // After the row leaves, exactly one ObjectiveModal remains under Popups.
        Assert.Single(ui.modalContainer.GetComponentsInChildren<ObjectiveModal>());
    }

    [Fact]
    public void AnObjectiveCompletedBeforeItReachesTheListIsTickedWhenItArrives()
    {
        Scenes.Make<ObjectiveSystem>("ObjectiveSystem", o => o.signatureAttacks = new List<string>());
        ObjectiveUI ui = MakeObjectiveUI();
        Scenes.Make<ObjectiveAddOnEnable>("AddObjective", a => a.objective = new Objective
        {
            id = "quick",
            description = "Quick one",
            objectsToActivateOnFinish = new GameObject[0],
            objectsToDeactivateOnFinish = new GameObject[0],
        });
        Engine.Step();

        // The objective is completed while only its pop-up exists, before any row has been made.
        ObjectiveSystem.instance.CompleteObjective("quick");
        // An unknown id changes nothing.
        ObjectiveSystem.instance.CompleteObjective("unknown");
        Assert.False(ObjectiveSystem.instance.CheckObjectiveComplete("unknown"));

        // It arrives in the list and is taken off at once, ticked.
        Engine.Run(220);
        // No row is left after the wait, but the objective still reports as complete.
        Assert.Equal(0, ui.container.transform.childCount);
        Assert.True(ObjectiveSystem.instance.CheckObjectiveComplete("quick"));
    }

    // ---- building the towers an objective asks for ----

    static ActorTowerBehaviour CannonPrefab()
    {
        GameObject go = new GameObject("Cannon");
        go.SetActive(false);
        go.AddComponent<Actor>().MaxHP = 50f;
        ActorTowerBehaviour tower = go.AddComponent<ActorTowerBehaviour>();
        tower.id = Cannon;
        // A cost of 10 against the level's initial 100 scrap lets both builds in the build test
        // succeed.
        tower.scrapCost = 10;
        tower.conectionType = ConstructionGrid.EnergyGridTypes.cross;
        return tower;
    }

    static void MakeBuildLevel()
    {
        Scenes.Make<GeneralGameController>("GeneralGameController");
        Scenes.Make<InputBuffer>("InputBuffer");
        Scenes.Make<SoundEffectsHandler>("SoundEffectsHandler");
        Scenes.Make<TrackerActor>("TrackerActor");
        Scenes.Make<TrackerTowerBehaviour>("TrackerTowerBehaviour");
        GameObject squarePrefab = new GameObject("GridSquare");
        squarePrefab.SetActive(false);
        GridSquare square = squarePrefab.AddComponent<GridSquare>();
        square.squareFill = Child<SpriteRenderer>(squarePrefab.transform, "Fill");
        square.squareRim = Child<SpriteRenderer>(squarePrefab.transform, "Rim");
        Scenes.Make<GridSystem>("GridSystem", g =>
        {
            // The grid is 6 by 3 with 2 by 2 squares; the test builds at (1, 1) and then at (2,
            // 1).
            g.gridSize = new Vector2(6f, 3f);
            g.squareSize = new Vector2(2f, 2f);
            g.gridSquarePrefab = square;
            g.gridVerticalLinesPrefab = new GameObject("GridLine");
            g.laneLinesContainer = new GameObject("LaneLines");
            g.gridLinesContainer = new GameObject("GridLines");
        });
        Scenes.Make<GeneralUI>("GeneralUI");
        Scenes.Make<GameController>("GameController", g => g.initialScrap = 100);
        ActorTowerBehaviour cannon = CannonPrefab();
        // The database holds only the cannon, which has no upgrades.
        Scenes.Make<TowerDefTowerDatabase>("TowerDefTowerDatabase", db => db.towers = new List<TowerData>
        {
            new TowerData { towerId = Cannon, type = TowerDefTowerDatabase.TowerType.attack, towerLvl = 1, assignedDog = DogRace.none,
                towerObject = cannon, upgrades = new List<Towers>(), displayName = "Cannon", towerDescription = "" },
        });
        Scenes.Make<ConstructionGrid>("ConstructionGrid");
        Scenes.Make<ObjectiveSystem>("ObjectiveSystem", o => o.signatureAttacks = new List<string>());
    }

    [Fact]
    public void BuildingTheAskedNumberOfTowersCompletesTheObjective()
    {
        MakeBuildLevel();
        Engine.Run(3);
        // The objective is registered before the watcher that completes it is created.
        ObjectiveSystem.instance.AddObjective(new Objective
        {
            id = "cannons",
            objectsToActivateOnFinish = new GameObject[0],
            objectsToDeactivateOnFinish = new GameObject[0],
        });
        ObjectiveBuildTower watch = Scenes.Make<ObjectiveBuildTower>("BuildTwoCannons", b =>
        {
            b.objectiveId = "cannons";
            b.towerToBuild = Cannon;
            b.amount = 2;
        });

        // ConstructTower returns null when a build fails, so NotNull checks that each build
        // succeeded.
        Assert.NotNull(ConstructionGrid.instance.ConstructTower(new Vector2(1f, 1f), Cannon, Global.Factions.Alpha));
        Engine.Run(4);
        // One cannon out of the two requested leaves the objective open.
        Assert.False(ObjectiveSystem.instance.CheckObjectiveComplete("cannons"));

        Assert.NotNull(ConstructionGrid.instance.ConstructTower(new Vector2(2f, 1f), Cannon, Global.Factions.Alpha));
        Engine.Run(4);
        Assert.True(ObjectiveSystem.instance.CheckObjectiveComplete("cannons"));
        // Unity's == reports a destroyed object as null, so this checks that the watcher removed
        // itself once the objective was complete.
        Assert.True(watch == null);
    }

    // ---- stars ----

    static StarController Star(System.Action<StarController> conditions)
    {
        return Scenes.Make<StarController>("Star", s =>
        {
            // Both arrays start empty, and the callback then sets only the condition that the star
            // tests.
            s.actorsToEvaluate = new Actor[0];
            s.objectsToDestroy = new GameObject[0];
            conditions(s);
        });
    }

    [Fact]
    public void EachStarCountsOnlyWhenItsConditionHolds()
    {
        Scenes.Make<GeneralGameController>("GeneralGameController");
        GameController level = Scenes.Make<GameController>("GameController", g =>
        {
            g.stars = new StarController[0];
            g.rescuedDogsInLevel = new DogData[0];
        });
        // A level without stars has no score.
        Assert.Equal(-1, level.GetStars());

        Actor van = Scenes.Make<Actor>("Van", a => a.MaxHP = 100f);
        GameObject nest = new GameObject("Nest");
        // With 100 MaxHP and hpAbove 0.7, 30 damage leaves 70 HP and the star holds, while 31
        // damage leaves 69 and it fails, so exactly 70% still counts.
        StarController keepVan = Star(s => { s.actorsToEvaluate = new[] { van }; s.hpAbove = 0.7f; });
        // A gameTimer of 59 is within the 60-second limit; 61 is over it.
        StarController fast = Star(s => s.timeToFinish = 60f);
        StarController destroyNest = Star(s => s.objectsToDestroy = new[] { nest });
        level.stars = new[] { keepVan, fast, destroyNest };

        van.totalDamageTaken = 30f;
        level.gameTimer = 59f;
        Assert.Equal(2, level.GetStars());
        Assert.True(keepVan.completed);
        Assert.True(fast.completed);
        Assert.False(destroyNest.completed);

        Object.Destroy(nest);
        // Object.Destroy takes effect at the end of the frame, so a step is needed before the nest
        // counts as destroyed.
        Engine.Step();
        van.totalDamageTaken = 31f;
        level.gameTimer = 61f;
        // The flags that were set on the first call are cleared here, so completed reflects only
        // the latest evaluation.
        Assert.Equal(1, level.GetStars());
        Assert.False(keepVan.completed);
        Assert.False(fast.completed);
        Assert.True(destroyNest.completed);
    }
}
