using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Towers = TowerDefTowerDatabase.Towers;
using static Scenes;
using static PlayerScene;

// The tower defence of a level as the scene holds it: the grid (GridSystem, ConstructionGrid),
// the tower catalogue, the level's restrictions and the radial order of the equipped dogs'
// towers, GameController with the level's scrap, the HUD's scrap text, and the build menu
// (TowerDefUI with its pooled radial buttons and info panel). The menu is opened on a square as
// CharacterGameModeController does, and its options are clicked through the EventSystem.
// The terrain tests hold a terrain tile, TrackerTerrain and TerrainSystem on the same grid.
// The trap test places a trap in the level (prePlaced) on a square of that grid.
public class TowerDefenseTests : EngineTest
{
    // Tower ids are inspector data; these four stand for a level's towers.
    static readonly Towers Cannon = (Towers)10;
    static readonly Towers BigCannon = (Towers)11;
    static readonly Towers Laser = (Towers)12;
    static readonly Towers Battery = (Towers)13;

    const int CannonPrice = 40;
    const int BigCannonPrice = 70;

    static readonly Vector2 Square = new Vector2(1f, 1f);

    Text hudScrap;
    Transform alpha;

    // ---- scene building -------------------------------------------------------------------------

    static ActorTowerBehaviour TowerPrefab(Towers id, int scrapCost, int energyUse = 0, int energyGiven = 0)
    {
        GameObject go = Inactive("Tower " + (int)id);
        Actor actor = go.AddComponent<Actor>();
        actor.MaxHP = 50f;
        ActorTowerBehaviour tower = go.AddComponent<ActorTowerBehaviour>();
        tower.id = id;
        tower.scrapCost = scrapCost;
        tower.energyUse = energyUse;
        tower.energyGiven = energyGiven;
        tower.conectionType = ConstructionGrid.EnergyGridTypes.cross;
        return tower;
    }

    static TowerData Record(Towers id, ActorTowerBehaviour prefab, int level, params Towers[] upgrades)
    {
        return new TowerData
        {
            towerId = id,
            type = TowerDefTowerDatabase.TowerType.attack,
            towerLvl = level,
            assignedDog = DogRace.none,
            towerObject = prefab,
            upgrades = new List<Towers>(upgrades),
            displayName = "Tower " + (int)id,
            towerDescription = "",
        };
    }

    static GridSystem MakeGrid()
    {
        GameObject squarePrefab = Inactive("GridSquare");
        GridSquare square = squarePrefab.AddComponent<GridSquare>();
        square.squareFill = new GameObject("Fill").AddComponent<SpriteRenderer>();
        square.squareFill.transform.SetParent(squarePrefab.transform);
        square.squareRim = new GameObject("Rim").AddComponent<SpriteRenderer>();
        square.squareRim.transform.SetParent(squarePrefab.transform);

        return Scenes.Make<GridSystem>("GridSystem", g =>
        {
            g.gridSize = new Vector2(6f, 3f);
            g.squareSize = new Vector2(2f, 2f);
            g.gridSquarePrefab = square;
            g.gridVerticalLinesPrefab = Inactive("GridLine");
            g.laneLinesContainer = new GameObject("LaneLines");
            g.gridLinesContainer = new GameObject("GridLines");
        });
    }

    static TowerDefInfoPanel MakeInfoPanel(Transform canvas)
    {
        TowerDefInfoPanel panel = UI<TowerDefInfoPanel>("InfoPanel", canvas);
        Transform t = panel.transform;
        panel.confirmButton = Rect("Confirm", t);
        panel.destroyButton = Rect("Destroy", t);
        panel.actualPanel = Rect("Panel", t);
        panel.UpgradeButton = Rect("Upgrade", t);
        panel.tower_name = UI<Text>("Name", t);
        panel.tower_category = UI<Text>("Category", t);
        panel.containerScrap = new GameObject("ScrapContainer");
        panel.tower_scrap = UI<Text>("Scrap", t);
        panel.battery_visual = new GameObject("Battery");
        panel.battery_active = new GameObject("BatteryOn");
        panel.battery_inactive = new GameObject("BatteryOff");
        panel.txt_confirm = UI<Text>("ConfirmText", t);
        panel.txt_scrapRecovery = UI<Text>("ScrapRecovery", t);
        panel.txt_scrapUpgrade = UI<Text>("ScrapUpgrade", t);
        panel.txt_upgradeText = UI<Text>("UpgradeText", t);
        panel.img_destroyFill = UI<Image>("DestroyFill", t);
        panel.maxedOut = new GameObject("MaxedOut");
        return panel;
    }

    // The menu's radial button: a Button showing the tower's dog, which tells the menu when the
    // EventSystem selects it.
    static TowerDefRadialButton RadialButtonPrefab()
    {
        GameObject go = Inactive("RadialButton");
        go.AddComponent<RectTransform>();
        Button button = go.AddComponent<Button>();
        TowerDefRadialButton radial = go.AddComponent<TowerDefRadialButton>();
        radial.button = button;
        radial.dogSlot = UI<UI_preview_dogButton>("DogSlot", go.transform);
        radial.dogSlot.img_dogMugshot = UI<Image>("Mugshot", radial.dogSlot.transform);
        go.AddComponent<TowerDefRadialButtonSelected>().radialButton = radial;
        return radial;
    }

    // restrictions: false is a level without a TowerDefRestrictions object, played before any level
    // that has one (the game's static outlives a reset, so it is cleared here).
    void BuildLevel(int scrap, bool restrictions = true)
    {
        Scenes.Make<GeneralGameController>("GeneralGameController");
        Scenes.Make<InputBuffer>("InputBuffer", b => b.numPlayers = 2);
        Scenes.Make<EventSystem>("EventSystem");
        Scenes.Make<Camera>("Main Camera", c =>
        {
            c.gameObject.tag = "MainCamera";
            c.transform.position = new Vector3(6f, 3f, -12f);
        });
        Scenes.Make<SoundEffectsHandler>("SoundEffectsHandler");
        Scenes.Make<TrackerActor>("TrackerActor");
        Scenes.Make<TrackerTowerBehaviour>("TrackerTowerBehaviour");
        MakeGrid();

        RectTransform canvas = Rect("Canvas", null);
        hudScrap = UI<Text>("ScrapText", canvas);
        Scenes.Make<GeneralUI>("GeneralUI", u => u.txt_scrap = hudScrap);
        Scenes.Make<GameController>("GameController", g => g.initialScrap = scrap);

        ActorTowerBehaviour cannon = TowerPrefab(Cannon, CannonPrice);
        ActorTowerBehaviour bigCannon = TowerPrefab(BigCannon, BigCannonPrice);
        ActorTowerBehaviour laser = TowerPrefab(Laser, 30, energyUse: 1);
        ActorTowerBehaviour battery = TowerPrefab(Battery, 20, energyGiven: 2);
        Scenes.Make<TowerDefTowerDatabase>("TowerDefTowerDatabase", db => db.towers = new List<TowerData>
        {
            Record(Cannon, cannon, 1, BigCannon),
            Record(BigCannon, bigCannon, 2),
            Record(Laser, laser, 1),
            Record(Battery, battery, 1),
        });
        if (restrictions)
        {
            Scenes.Make<TowerDefRestrictions>("TowerDefRestrictions", r => r.availableTowers = new List<Towers> { Cannon, BigCannon, Laser, Battery });
        }
        else
        {
            TowerDefRestrictions.instance = null;
        }
        Scenes.Make<TowerDefRadialOrder>("TowerDefRadialOrder", o =>
        {
            o.towerOrder = new[] { Cannon, Laser, Battery, Towers.none };
            o.raceOrder = new[] { DogRace.none, DogRace.none, DogRace.none, DogRace.none };
        });
        Scenes.Make<ConstructionGrid>("ConstructionGrid");

        Scenes.Make<TowerDefUI>("TowerDefUI", ui =>
        {
            ui.optionsPanel = Rect("OptionsPanel", canvas);
            ui.radialButton = RadialButtonPrefab();
            ui.distanceFromCenter = 100f;
            ui.animationTime = 0.2f;
            ui.radialImage = new Image[0];
            ui.cannotBuildImg = new GameObject("CannotBuild");
            ui.infoPanel = MakeInfoPanel(canvas);
            GameObject center = Inactive("Center");
            center.AddComponent<RectTransform>();
            ui.centralObject = center;
            ui.directionIndicator = Rect("DirectionIndicator", canvas);
        });

        alpha = new GameObject("Alpha").transform;
        alpha.position = GridSystem.instance.TrueCoords(Square);

        Engine.Run(2);
    }

    // ---- the player's actions -------------------------------------------------------------------

    // LT on a square: CharacterGameModeController opens the build menu there.
    void OpenMenu(Vector2 square)
    {
        alpha.position = GridSystem.instance.TrueCoords(square);
        TowerDefUI.instance.ShowOptions(square, alpha, Global.Factions.Alpha);
        Engine.Run(3);
    }

    void CloseMenu()
    {
        TowerDefUI.instance.HideOptions();
        Engine.Step();
    }

    TowerDefRadialButton Option(Towers tower)
    {
        foreach (TowerDefRadialButton button in TowerDefUI.instance.radialList)
        {
            if (button.towerId == tower) return button;
        }
        Assert.Fail("the menu does not offer tower " + (int)tower);
        return null;
    }

    void Click(TowerDefRadialButton option)
    {
        EventSystem.current.PointerClick(option.button.gameObject);
        Engine.Run(3);
    }

    static List<ActorTowerBehaviour> TowersStanding()
    {
        return new List<ActorTowerBehaviour>(Object.FindObjectsOfType<ActorTowerBehaviour>());
    }

    int Scrap => GameController.instance.GetScrap();

    // ---- building -------------------------------------------------------------------------------

    [Fact]
    public void BuildingATowerOnAFreeSquareTakesItsPriceAndFillsTheSquare()
    {
        BuildLevel(scrap: 100);
        Assert.Equal("100", hudScrap.text);
        Assert.True(ConstructionGrid.instance.CheckConstructionGridAvailability(Square));

        OpenMenu(Square);
        // The radial order's towers, and its empty slot shown locked.
        Assert.Equal(4, TowerDefUI.instance.radialList.Count);
        Assert.True(Option(Cannon).button.interactable);
        Assert.False(Option(Towers.none).button.interactable);

        Click(Option(Cannon));

        Assert.Equal(100 - CannonPrice, Scrap);
        Assert.Equal("60", hudScrap.text);
        Assert.True(ConstructionGrid.instance.CheckConstructionGridConstructed(Square));
        Assert.False(ConstructionGrid.instance.CheckConstructionGridAvailability(Square));
        Assert.Equal(Cannon, ConstructionGrid.instance.GetTowerInGrid(Square));

        ActorTowerBehaviour tower = Assert.Single(TowersStanding());
        Assert.Equal(Cannon, tower.id);
        Assert.Equal(GridSystem.instance.TrueCoords(Square), tower.transform.position);
        Assert.Equal(Global.Factions.Alpha, tower.actor.faction);
        Assert.Same(tower.actor, ConstructionGrid.instance.GetTowerActorInGrid(Square));
        Assert.Contains(tower, TrackerTowerBehaviour.instance.towers);

        // The menu now offers the square's upgrade and shows what dismantling gives back.
        TowerDefRadialButton upgrade = Assert.Single(TowerDefUI.instance.radialList);
        Assert.Equal(BigCannon, upgrade.towerId);
        Assert.Equal(CannonPrice / 2, ConstructionGrid.instance.GetReturnResourcesRate(Square));
        Assert.Equal("+20", TowerDefUI.instance.infoPanel.txt_scrapRecovery.text);
    }

    // A level reached from the title: the title's InputBuffer stays (the level's copy goes) and
    // the build menu reads both pads through it.
    [Fact]
    public void FromTheTitleTheBuildMenuOpensAndBuildsATower()
    {
        TitleScene.Build();
        Engine.Run(2);
        SceneManager.LoadScene("Level");
        BuildLevel(scrap: 100);

        OpenMenu(Square);
        Click(Option(Cannon));
        Assert.Equal(Cannon, ConstructionGrid.instance.GetTowerInGrid(Square));
        Assert.Equal("60", hudScrap.text);
        Assert.DoesNotContain("Exception", output.ToString());
    }

    // A level without restrictions: the player opens the build menu on a free square, closes it and
    // opens it again; it opens the same way both times (its centre selected, no options), no error.
    [Fact]
    public void WithoutRestrictionsTheBuildMenuOpensAgainOnAFreeSquareAsTheFirstTime()
    {
        BuildLevel(scrap: 100, restrictions: false);

        OpenMenu(Square);
        GameObject centre = EventSystem.current.currentSelectedGameObject;
        Assert.True(centre.activeInHierarchy);
        Assert.Empty(TowerDefUI.instance.radialList);
        CloseMenu();
        Assert.False(centre.activeInHierarchy);

        OpenMenu(Square);
        Assert.Same(centre, EventSystem.current.currentSelectedGameObject);
        Assert.True(centre.activeInHierarchy);
        Assert.Empty(TowerDefUI.instance.radialList);
        Assert.DoesNotContain("Exception", output.ToString());
    }

    [Fact]
    public void ASquareInUseOrTooLittleScrapRefusesATower()
    {
        BuildLevel(scrap: 60);
        OpenMenu(Square);
        Click(Option(Cannon));
        Assert.Equal(20, Scrap);
        CloseMenu();

        // The square in use: the menu offers upgrades only, and the grid refuses a second tower.
        Assert.Null(ConstructionGrid.instance.ConstructTower(Square, Cannon, Global.Factions.Alpha));
        Assert.Equal(20, Scrap);
        Assert.Single(TowersStanding());

        // Too little scrap on a free square: the option is disabled (the cheaper battery is not) and
        // clicking it builds nothing.
        Vector2 free = new Vector2(3f, 1f);
        OpenMenu(free);
        Assert.False(Option(Cannon).button.interactable);
        Assert.True(Option(Battery).button.interactable);
        Click(Option(Cannon));
        Assert.True(ConstructionGrid.instance.CheckConstructionGridAvailability(free));
        Assert.Null(ConstructionGrid.instance.ConstructTower(free, Cannon, Global.Factions.Alpha));
        Assert.Equal(20, Scrap);
        Assert.Single(TowersStanding());

        // Squares outside the grid take nothing.
        Assert.False(ConstructionGrid.instance.CheckConstructionGridAvailability(new Vector2(6f, 0f)));
        Assert.Null(ConstructionGrid.instance.ConstructTower(new Vector2(-1f, 0f), Towers.none, Global.Factions.Alpha));
    }

    [Fact]
    public void UpgradingReplacesTheTowerAndPaysTheUpgrade()
    {
        BuildLevel(scrap: 100);
        OpenMenu(Square);
        Click(Option(Cannon));

        // 60 scrap does not cover the upgrade: refused.
        Assert.False(Option(BigCannon).button.interactable);
        ConstructionGrid.instance.UpgradeTower(Square, BigCannon, Global.Factions.Alpha);
        Assert.Equal(Cannon, ConstructionGrid.instance.GetTowerInGrid(Square));
        Assert.Equal(60, Scrap);

        GameController.instance.AddScrap(40);
        Engine.Run(4);
        Assert.True(Option(BigCannon).button.interactable);
        Click(Option(BigCannon));

        Assert.Equal(100 - BigCannonPrice, Scrap);
        Assert.Equal(BigCannon, ConstructionGrid.instance.GetTowerInGrid(Square));
        ActorTowerBehaviour tower = Assert.Single(TowersStanding());
        Assert.Equal(BigCannon, tower.id);
        Assert.Same(tower.actor, ConstructionGrid.instance.GetTowerActorInGrid(Square));
        // Dismantling gives back half of both prices.
        Assert.Equal((CannonPrice + BigCannonPrice) / 2, ConstructionGrid.instance.GetReturnResourcesRate(Square));
        // The big cannon has no upgrade: the menu offers nothing more.
        Assert.Empty(TowerDefUI.instance.radialList);
        Assert.True(TowerDefUI.instance.infoPanel.maxedOut.activeSelf);

        // An id that is not one of the tower's upgrades is refused.
        ConstructionGrid.instance.UpgradeTower(Square, Laser, Global.Factions.Alpha);
        Assert.Equal(BigCannon, ConstructionGrid.instance.GetTowerInGrid(Square));
    }

    [Fact]
    public void HoldingCancelDismantlesTheTowerAndGivesBackHalfItsScrap()
    {
        BuildLevel(scrap: 100);
        OpenMenu(Square);
        Click(Option(Cannon));
        Assert.Equal(60, Scrap);

        // Cancel held for one second of the menu's unscaled time.
        Pad.Press("Cancel");
        Engine.Run(70);
        Pad.Release("Cancel");
        Engine.Run(2);

        Assert.Equal(60 + CannonPrice / 2, Scrap);
        Assert.Equal("80", hudScrap.text);
        Assert.True(ConstructionGrid.instance.CheckConstructionGridAvailability(Square));
        Assert.Equal(Towers.none, ConstructionGrid.instance.GetTowerInGrid(Square));
        Assert.Equal(-1, ConstructionGrid.instance.GetReturnResourcesRate(Square));
        Assert.Empty(TowersStanding());
        // The menu offers new towers on the free square again.
        Assert.Equal(4, TowerDefUI.instance.radialList.Count);
    }

    [Fact]
    public void ATowerDestroyedInBattleFreesItsSquareWithoutRefund()
    {
        BuildLevel(scrap: 100);
        OpenMenu(Square);
        Click(Option(Cannon));
        CloseMenu();

        ActorTowerBehaviour tower = Assert.Single(TowersStanding());
        tower.actor.TakeFinalDamage(1000f);
        Engine.Run(3);

        Assert.True(ConstructionGrid.instance.CheckConstructionGridAvailability(Square));
        Assert.Null(ConstructionGrid.instance.GetTowerActorInGrid(Square));
        Assert.True(tower.unregistered);
        Assert.Equal(60, Scrap);

        // The square takes a new tower.
        Assert.NotNull(ConstructionGrid.instance.ConstructTower(Square, Cannon, Global.Factions.Alpha));
        Assert.Equal(20, Scrap);
    }

    [Fact]
    public void ATowerThatUsesEnergyNeedsASquarePoweredByABattery()
    {
        BuildLevel(scrap: 200);
        Vector2 next = new Vector2(2f, 1f);
        Vector2 far = new Vector2(4f, 1f);

        OpenMenu(next);
        Assert.False(ConstructionGrid.instance.CheckEnergyGrid(next));
        Assert.False(Option(Laser).button.interactable);
        Click(Option(Laser));
        Assert.True(ConstructionGrid.instance.CheckConstructionGridAvailability(next));
        CloseMenu();

        // A battery powers its square and the four around it.
        OpenMenu(Square);
        Click(Option(Battery));
        CloseMenu();
        Assert.True(ConstructionGrid.instance.CheckEnergyGrid(Square));
        Assert.True(ConstructionGrid.instance.CheckEnergyGrid(next));
        Assert.False(ConstructionGrid.instance.CheckEnergyGrid(far));
        Assert.Null(ConstructionGrid.instance.ConstructTower(far, Laser, Global.Factions.Alpha));

        OpenMenu(next);
        Assert.True(Option(Laser).button.interactable);
        Click(Option(Laser));
        Assert.Equal(Laser, ConstructionGrid.instance.GetTowerInGrid(next));
        Assert.Equal(200 - 20 - 30, Scrap);
        Assert.Equal(1, GameController.instance.GetEnergy());
        CloseMenu();

        // The laser works while powered, and stops once the battery is gone.
        Engine.Run(4);
        ActorTowerBehaviour laser = ConstructionGrid.instance.GetTowerActorInGrid(next).GetComponent<ActorTowerBehaviour>();
        Assert.True(laser.energized);
        ConstructionGrid.instance.RemoveFromConstructionGrid(Square, true);
        Engine.Run(4);
        Assert.False(ConstructionGrid.instance.CheckEnergyGrid(next));
        Assert.False(laser.energized);
    }

    [Fact]
    public void RowModifiersReachTowersBuiltWhileTheyHold()
    {
        BuildLevel(scrap: 200);
        ConstructionGrid.instance.ConstructTower(Square, Cannon, Global.Factions.Alpha);
        ActorTowerBehaviour first = ConstructionGrid.instance.GetTowerActorInGrid(Square).GetComponent<ActorTowerBehaviour>();

        // A dog enters row 1: +1 range there.
        ConstructionGrid.instance.UpdateModifiersInRow(1, 0, 1, 0, 0);
        Vector2 sameRow = new Vector2(3f, 1f);
        ConstructionGrid.instance.ConstructTower(sameRow, Cannon, Global.Factions.Alpha);
        ActorTowerBehaviour second = ConstructionGrid.instance.GetTowerActorInGrid(sameRow).GetComponent<ActorTowerBehaviour>();
        Assert.Equal(1, first.external_rangeModifier);
        Assert.Equal(1, second.external_rangeModifier);

        // It leaves: both go back.
        ConstructionGrid.instance.UpdateModifiersInRow(1, 0, -1, 0, 0);
        Assert.Equal(0, first.external_rangeModifier);
        Assert.Equal(0, second.external_rangeModifier);
    }

    // ---- traps ----------------------------------------------------------------------------------

    // A trap placed in the level on `square` (Alpha's), with its trigger and its hitbox (off until
    // it fires); it registers itself on the grid.
    static ActorTrapBehaviour PlaceTrap(Vector2 square, int reuseTimes)
    {
        GameObject go = Inactive("Trap");
        go.transform.position = GridSystem.instance.TrueCoords(square);
        Actor actor = go.AddComponent<Actor>();
        actor.faction = Global.Factions.Alpha;
        actor.MaxHP = 10f;
        TrapTrigger trigger = Scenes.Child<TrapTrigger>(go, "TrapTrigger");
        trigger.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        Hitbox hitbox = Scenes.Child<Hitbox>(go, "TrapHitbox");
        hitbox.gameObject.SetActive(false);
        ActorTrapBehaviour trap = go.AddComponent<ActorTrapBehaviour>();
        trap.id = (Towers)20;
        trap.prePlaced = true;
        trap.trapTrigger = trigger;
        trap.trapHitbox = hitbox;
        trap.reuseTimes = reuseTimes;
        trap.reloadTime = 0.1f;
        trap.chargeTime = 0.1f;
        trap.disapearTime = 0.1f;
        go.SetActive(true);
        Engine.Run(2);
        return trap;
    }

    // A trap with one reuse fires, reloads and charges, and is ready again; its second firing
    // uses it up and frees its square.
    [Fact]
    public void ATrapWithOneReuseFiresTwiceThenFreesItsSquare()
    {
        BuildLevel(scrap: 100);
        ActorTrapBehaviour trap = PlaceTrap(Square, reuseTimes: 1);
        Assert.True(trap.ready);
        Assert.Same(trap.actor, ConstructionGrid.instance.GetTowerActorInGrid(Square));

        trap.ActivateTrap();
        Engine.Run(3);
        Assert.False(trap.ready);
        Assert.False(trap.trapTrigger.gameObject.activeSelf);

        // Reload and charge (0.1 s each).
        Engine.Run(30);
        Assert.True(trap != null);
        Assert.True(trap.actor.HP > 0);
        Assert.True(trap.ready);
        Assert.True(trap.trapTrigger.gameObject.activeSelf);
        Assert.Same(trap.actor, ConstructionGrid.instance.GetTowerActorInGrid(Square));

        // It fires, disappears after 0.1 s and its body goes after the death frames.
        trap.ActivateTrap();
        Engine.Run(120);
        Assert.True(trap == null);
        Assert.True(ConstructionGrid.instance.CheckConstructionGridAvailability(Square));
    }

    // ---- build shortcuts ------------------------------------------------------------------------

    // The player's character standing on a square of the level (as CharacterStatesTests builds
    // it), with its game mode controller.
    Actor MakeCharacter(Vector2 square)
    {
        Scenes.Make<OptionsController>("OptionsController");
        Scenes.Make<TrackerCharacterBehaviour>("TrackerCharacterBehaviour");
        Scenes.Make<EffectsPool>("EffectsPool");
        Scenes.Make<BoxCollider>("Floor", f =>
        {
            f.gameObject.layer = FloorLayer;
            f.transform.position = new Vector3(6f, -0.5f, 3f);
            f.size = new Vector3(200f, 1f, 200f);
        });

        GameObject body = new GameObject("Alpha");
        body.SetActive(false);
        body.transform.position = GridSystem.instance.TrueCoords(square) + new Vector3(0f, 0.5f, 0f);
        body.AddComponent<Rigidbody>();
        body.AddComponent<BoxCollider>();
        Actor actor = body.AddComponent<Actor>();
        actor.faction = Global.Factions.Alpha;
        actor.MaxHP = 100f;
        actor.MaxSTA = 100f;
        body.AddComponent<ActorCharacterBehaviour>();
        body.AddComponent<ActorCharacterStateManager>().playerCharacter = true;
        body.AddComponent<CharacterGameModeController>();
        body.AddComponent<PlayerInput>();
        body.AddComponent<global::Player>();

        AddHurtbox(body);

        AddFloorCheck(body);

        body.SetActive(true);
        Engine.Run(10);
        return actor;
    }

    [Fact]
    public void AShortcutBuildsItsTowerOnTheCharactersSquareOnlyWhenAllowedAndPaidFor()
    {
        BuildLevel(scrap: 60);
        Scenes.Make<TowerDefShortcuts>("TowerDefShortcuts", s =>
        {
            s.shortcut1 = Cannon;
            s.shortcut2 = Towers.none;
        });
        Actor character = MakeCharacter(Square);
        Assert.Equal(Square, character.gridCoords);

        // Shortcut 2 is unused: nothing is built.
        Pad.Tap("Shortcut_2");
        Engine.Run(5);
        Assert.True(ConstructionGrid.instance.CheckConstructionGridAvailability(Square));

        Pad.Tap("Shortcut_1");
        Engine.Run(5);
        Assert.Equal(Cannon, ConstructionGrid.instance.GetTowerInGrid(Square));
        Assert.Equal(20, Scrap);

        // Again on the same square: it is in use, so nothing more is built or paid.
        Engine.Run(70);
        Pad.Tap("Shortcut_1");
        Engine.Run(5);
        Assert.Single(TowersStanding());
        Assert.Equal(20, Scrap);
    }

    // ---- terrain --------------------------------------------------------------------------------

    TerrainStateManager tile;
    Hitbox attack;

    void BuildTerrainLevel()
    {
        Scenes.Make<GeneralGameController>("GeneralGameController");
        MakeGrid();
        Scenes.Make<TrackerTerrain>("TrackerTerrain");
        Scenes.Make<TerrainSystem>("TerrainSystem", t =>
        {
            t.effect_burning = Inactive("Fire");
            t.postEffect_burning = Inactive("Scorch");
            t.effect_poison = Inactive("PoisonCloud");
            t.effect_explosion = Inactive("Explosion");
        });

        // A terrain tile on square (1, 1), with its hitbox (the burning pulses) and hurtbox.
        GameObject go = new GameObject("TerrainTile");
        go.SetActive(false);
        go.transform.position = GridSystem.instance.TrueCoords(Square);
        tile = go.AddComponent<TerrainStateManager>();
        GameObject hitbox = new GameObject("TerrainHitbox");
        hitbox.transform.SetParent(go.transform, false);
        tile.terrainHitbox = hitbox.AddComponent<Hitbox>();
        hitbox.SetActive(false);
        GameObject hurtbox = new GameObject("TerrainHurtbox");
        hurtbox.transform.SetParent(go.transform, false);
        hurtbox.AddComponent<TerrainHurtbox>();
        go.SetActive(true);

        attack = new GameObject("Attack").AddComponent<Hitbox>();
        Engine.Run(2);
        Assert.Equal(TerrainStates.normal, tile.terrainState);
        Assert.Contains(tile, TrackerTerrain.instance.terrains);
    }

    // What TerrainSystem holds on the grid, by name.
    static List<string> EffectsOnGrid()
    {
        List<string> names = new List<string>();
        Transform system = TerrainSystem.instance.transform;
        for (int i = 0; i < system.childCount; i++)
        {
            Transform effect = system.GetChild(i);
            Assert.Equal(GridSystem.instance.TrueCoords(Square), effect.position);
            names.Add(effect.name.Replace("(Clone)", ""));
        }
        return names;
    }

    void Hit(Global.DamageType type, AttackProperties properties)
    {
        tile.terrainHurtbox.TakeDamage(attack, Global.Factions.Alpha, type, properties);
    }

    [Fact]
    public void AFireHitSetsTheSquareBurningUntilItBurnsOutAndLeavesAScorch()
    {
        BuildTerrainLevel();

        Hit(Global.DamageType.fire, new AttackProperties { firePoints = 1 });
        Engine.Step();

        Assert.Equal(TerrainStates.burning, tile.terrainState);
        Assert.Same(tile.state_burning, tile.currentState);
        Assert.Equal(new List<string> { "Fire" }, EffectsOnGrid());
        Assert.Equal(Global.Factions.Alpha, tile.terrainHitbox.faction);

        // Burning lasts 5 seconds of fixed steps, then the square is normal with a scorch.
        Engine.Run(240);
        Assert.Equal(TerrainStates.burning, tile.terrainState);
        Engine.Run(70);
        Assert.Equal(TerrainStates.normal, tile.terrainState);
        Assert.Same(tile.state_normal, tile.currentState);
        Assert.False(tile.terrainHitbox.gameObject.activeSelf);
        Assert.Equal(new List<string> { "Scorch" }, EffectsOnGrid());
    }

    [Fact]
    public void PoisonOnABurningSquareExplodesAndLeavesItNormal()
    {
        BuildTerrainLevel();
        Hit(Global.DamageType.fire, new AttackProperties { firePoints = 1 });
        Engine.Step();
        Assert.Equal(new List<string> { "Fire" }, EffectsOnGrid());

        Hit(Global.DamageType.poison, new AttackProperties());
        Engine.Step();

        Assert.Equal(TerrainStates.normal, tile.terrainState);
        Assert.Equal(new List<string> { "Explosion" }, EffectsOnGrid());

        // Poison on the normal square now poisons it.
        Hit(Global.DamageType.poison, new AttackProperties());
        Engine.Step();
        Assert.Equal(TerrainStates.poison, tile.terrainState);
        Assert.Contains("PoisonCloud", EffectsOnGrid());
    }
}
