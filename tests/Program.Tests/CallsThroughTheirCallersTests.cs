/*
 * Builds small levels and screens from inactive objects and drives each through the call a
 * player's action leads to: an ice hit on an actor, a fire on a terrain square seen by a water
 * tower, a neutral tower firing at a neutral crate, the level-up window answered with its second
 * button, and a dog picked in the level preview. Helpers make objects inactive, fill their fields,
 * then activate them, so components start with their references set. Each test ends with NoErrors,
 * which fails on any exception text written to the test output.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// Calls that take an added argument, parameters with defaults, or the other names of the neutral
// faction, each seen through its caller doing what the player expects.
public class CallsThroughTheirCallersTests : EngineTest
{
    /// <summary>
    /// Adds T on a new object, under parent when one is given; with a null parent the object stays
    /// at the scene root.
    /// </summary>
    static T Child<T>(GameObject parent, string name) where T : Component
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform);
        return go.AddComponent<T>();
    }

    /// <summary>
    /// Inactive, so components added afterwards do not run Awake or OnEnable until something
    /// activates the object or a copy of it.
    /// </summary>
    static GameObject Prefab(string name)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// Any occurrence of the word fails the test, and the whole output is shown as the message.
    /// </summary>
    void NoErrors() => Assert.False(output.ToString().Contains("Exception"), output.ToString());

    // An actor as a level holds it: body, visuals and a hurtbox.
    static Actor Body(string name, Vector3 position, float hp, bool active = true)
    {
        // Built inactive so that Actor sees MaxHP, faction and visualObject already set when the
        // body is activated at the end.
        GameObject body = Prefab(name);
        body.transform.position = position;
        body.AddComponent<Rigidbody>().useGravity = false;
        // A 1 by 3 by 1 solid body; the hurtbox child below is a separate trigger with the Hurtbox
        // component.
        body.AddComponent<BoxCollider>().size = new Vector3(1f, 3f, 1f);
        Actor actor = body.AddComponent<Actor>();
        actor.faction = Global.Factions.StPetrol;
        actor.MaxHP = hp;
        actor.MaxSTA = 100f;
        actor.visualObject = new GameObject("Visual");
        actor.visualObject.transform.SetParent(body.transform, false);
        GameObject hurtbox = new GameObject("Hurtbox");
        hurtbox.transform.SetParent(body.transform, false);
        hurtbox.AddComponent<BoxCollider>().isTrigger = true;
        hurtbox.AddComponent<Hurtbox>();
        // With active false the body stays a template that only its copies bring into play, as the
        // ice block prefab is used.
        body.SetActive(active);
        return actor;
    }

    [Fact]
    public void AFrozenActorTakesTheIceDamageOfItsBlockAndThawsBackIntoView()
    {
        Scenes.Make<GeneralGameController>("GeneralGameController");
        Scenes.Make<TrackerActor>("TrackerActor");
        // The ice block template: an inactive 20 HP actor that EffectFrozen copies.
        Actor blockPrefab = Body("IceBlock", Vector3.zero, 20f, active: false);
        GameObject frozen = Prefab("FrozenEffect");
        frozen.AddComponent<EffectFrozen>().FrozenSolidPrefab = blockPrefab;
        // EffectsPool hands out the frozen effect, which in turn knows the block template.
        Scenes.Make<EffectsPool>("EffectsPool", e => e.frozenEffect = frozen);
        Actor enemy = Body("Enemy", new Vector3(3f, 0.5f, 2f), 50f);
        Engine.Run(2);

        // An ice hit that freezes.
        enemy.TakeDamage(0f, 0, 0f, 0f, 0f, 0f, new List<Global.StatusEffects> { Global.StatusEffects.Freeze }, Global.DamageType.ice, new AttackProperties());
        // The hit deals 0 damage, yet HP goes from 50 to 49, the ice damage of its block that the
        // test name refers to.
        Engine.Run(2);
        Assert.True(enemy.state_frozen);
        Assert.Equal(49f, enemy.HP);
        Assert.False(enemy.visualObject.activeSelf);
        Actor block = GameObject.Find("IceBlock(Clone)").GetComponent<Actor>();
        // The block sits at the enemy's x and z but at y 0, while the enemy stands at y 0.5.
        Assert.Equal(new Vector3(3f, 0f, 2f), block.transform.position);
        Assert.Equal(Global.Factions.StPetrol, block.faction);

        // After 240 more steps the enemy has thawed and the block is gone or dead.
        Engine.Run(240);
        Assert.False(enemy.state_frozen);
        Assert.True(enemy.visualObject.activeSelf);
        // The null check uses Unity's equality, which treats a destroyed object as null.
        Assert.True(block == null || block.HP <= 0);
        NoErrors();
    }

    // ---- a tower's shot without an actor target -------------------------------------------------

    // A terrain square as the level holds it, with its fire pulses (hitbox) and its hurtbox.
    static TerrainStateManager Square(Vector3 position, int layer)
    {
        // Inactive until its hitbox, hurtbox and position are set; the layer decides whether the
        // tower's mask sees it.
        GameObject square = Prefab("Square");
        square.layer = layer;
        square.AddComponent<BoxCollider>().size = new Vector3(2f, 4f, 2f);
        TerrainStateManager terrain = square.AddComponent<TerrainStateManager>();
        // The fire pulse hitbox starts off; the square switches it itself.
        terrain.terrainHitbox = Child<Hitbox>(square, "TerrainHitbox");
        terrain.terrainHitbox.gameObject.SetActive(false);
        // A 2 by 2 by 2 trigger carrying TerrainHurtbox, which the water test hits through
        // square.terrainHurtbox.
        BoxCollider hurt = Child<BoxCollider>(square, "TerrainHurtbox");
        hurt.isTrigger = true;
        hurt.size = new Vector3(2f, 2f, 2f);
        hurt.gameObject.AddComponent<TerrainHurtbox>();
        square.transform.position = position;
        square.SetActive(true);
        return terrain;
    }

    static GridSystem MakeGrid()
    {
        // GridSystem copies this template for each square, with its fill and rim sprites.
        GameObject squarePrefab = Prefab("GridSquare");
        GridSquare square = squarePrefab.AddComponent<GridSquare>();
        square.squareFill = Child<SpriteRenderer>(squarePrefab, "Fill");
        square.squareRim = Child<SpriteRenderer>(squarePrefab, "Rim");
        return Scenes.Make<GridSystem>("GridSystem", g =>
        {
            // A 6 by 3 grid of 2 by 2 squares, matching the three lanes at 1, 3 and 5.
            g.gridSize = new Vector2(6f, 3f);
            g.squareSize = new Vector2(2f, 2f);
            g.gridSquarePrefab = square;
            g.gridVerticalLinesPrefab = Prefab("GridLine");
            g.laneLinesContainer = new GameObject("LaneLines");
            g.gridLinesContainer = new GameObject("GridLines");
        });
    }

    /// <summary>
    /// The tower's mask is 1 &lt;&lt; 9, so only objects on layer 9 are aimed at.
    /// </summary>
    const int TargetLayer = 9;

    // A level's lanes with one tower on square (0, 1) facing right, which aims along its lane at
    // what is on TargetLayer.
    static ActorTowerBehaviour TowerLevel(Global.Factions faction, Global.DamageType damageType, bool shotHitsTerrain)
    {
        // The trackers are made before the grid and tower so the objects created below find them.
        Scenes.Make<GeneralGameController>("GeneralGameController");
        Scenes.Make<TrackerActor>("TrackerActor");
        Scenes.Make<TrackerTowerBehaviour>("TrackerTowerBehaviour");
        Scenes.Make<TrackerProjectile>("TrackerProjectile");
        Scenes.Make<TrackerTerrain>("TrackerTerrain");
        GridSystem grid = MakeGrid();
        Scenes.Make<LevelLaneCoords>("LevelLaneCoords", l => l.laneCoords = new[] { 1f, 3f, 5f });
        // The burning, scorch, poison and explosion effects are inactive templates.
        Scenes.Make<TerrainSystem>("TerrainSystem", t =>
        {
            t.effect_burning = Prefab("Fire");
            t.postEffect_burning = Prefab("Scorch");
            t.effect_poison = Prefab("PoisonCloud");
            t.effect_explosion = Prefab("Explosion");
        });

        // Prefab assets are active; an inactive holder keeps this one out of play.
        GameObject assets = Prefab("Assets");
        // The shot template lives under the inactive holder, so the tower fires copies of it and
        // the template itself never moves.
        GameObject shot = new GameObject("Shot");
        shot.transform.SetParent(assets.transform);
        shot.AddComponent<Rigidbody>().isKinematic = true;
        shot.AddComponent<Projectile>().unparentOnDisable = new GameObject[0];
        Hitbox shotHitbox = Child<Hitbox>(shot, "Hitbox");
        shotHitbox.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        // The water test needs true, or its shot could not reach the burning square; the neutral
        // test passes false and hits only the crate.
        shotHitbox.canAffectTerrain = shotHitsTerrain;

        GameObject towerObject = Prefab("Tower");
        // Square (0, 1) of the middle lane, converted to world coordinates by the grid.
        towerObject.transform.position = grid.TrueCoords(new Vector2(0f, 1f));
        Actor towerActor = towerObject.AddComponent<Actor>();
        towerActor.faction = faction;
        towerActor.MaxHP = 50f;
        ActorTowerBehaviour tower = towerObject.AddComponent<ActorTowerBehaviour>();
        tower.TowerObject = towerObject;
        tower.firingSource = towerObject.transform;
        tower.projectile = shot;
        tower.damageType = damageType;
        // Each shot does 3 damage and travels 6 units a second; detection and firing ranges are 3
        // squares.
        tower.damage = 3f;
        tower.projectileTravelSpeed = 6f;
        tower.detectionRange = 3;
        tower.firingRange = 3;
        tower.mask = 1 << TargetLayer;
        // Activated last, after projectile, mask and ranges are set.
        towerObject.SetActive(true);
        return tower;
    }

    /// <summary>
    /// World position of square x on row 1, the tower's lane.
    /// </summary>
    static Vector3 SquareAt(float x) => GridSystem.instance.TrueCoords(new Vector2(x, 1f));

    [Fact]
    public void AWaterTowerShootsItsOwnShotAtABurningSquareAndPutsItOut()
    {
        ActorTowerBehaviour tower = TowerLevel(Global.Factions.Alpha, Global.DamageType.water, shotHitsTerrain: true);
        // Square 2 lies on the tower's lane within its range of 3.
        TerrainStateManager square = Square(SquareAt(2f), TargetLayer);
        Engine.Run(2);
        // Nothing burns and no actor is on the lane yet, so no shot has been fired.
        Assert.Null(tower.GetComponentInChildren<Projectile>());

        // The square catches fire: the tower has no actor to aim at, only the burning square.
        square.terrainHurtbox.TakeDamage(null, Global.Factions.StPetrol, Global.DamageType.fire, new AttackProperties { firePoints = 1 });
        Engine.Run(4);
        Assert.Equal(TerrainStates.burning, square.terrainState);
        // The fired shot is found as a child of the tower.
        Projectile fired = tower.GetComponentInChildren<Projectile>();
        Assert.True(fired.gameObject.activeInHierarchy);
        Hitbox hitbox = fired.GetComponentInChildren<Hitbox>();
        // The shot's hitbox carries the tower's faction, damage and damage type.
        Assert.Equal(Global.Factions.Alpha, hitbox.faction);
        Assert.Equal(3f, hitbox.damage);
        Assert.Equal(Global.DamageType.water, hitbox.damageType);
        float x = fired.transform.position.x;
        Engine.Run(6);
        // 6 units a second for 6 steps at 60 steps a second moves it 0.6.
        Assert.Equal(x + 6f * 6f / 60f, fired.transform.position.x, 3);

        Engine.Run(40);
        // 40 steps later the water has put the fire out.
        Assert.Equal(TerrainStates.normal, square.terrainState);
        NoErrors();
    }

    // Factions.neutral (also NONE, FFA) is Factionless: the neutral faction hits and is hit by all.
    [Fact]
    public void ANeutralTowerShootsAndHurtsANeutralActor()
    {
        // Both tower and crate are Factionless; shotHitsTerrain false keeps the shot from acting
        // on terrain.
        TowerLevel(Global.Factions.Factionless, Global.DamageType.normal, shotHitsTerrain: false);
        Actor crate = Body("Crate", SquareAt(2f), 20f);
        crate.faction = Global.Factions.Factionless;
        // Layer 9 is the one the tower's mask looks at.
        crate.gameObject.layer = TargetLayer;
        Engine.Run(55);

        // The same faction is skipped by towers, except the neutral one: one shot of 3 damage.
        Assert.Equal(17f, crate.HP);
        NoErrors();
    }
    // ---- the dog screens ------------------------------------------------------------------------

    static UIIngameButtons HoldButton(string name)
    {
        // A hold button: Button, submit-on-input and fill image; the test checks interactable and
        // enabled on it.
        GameObject go = new GameObject(name);
        go.AddComponent<RectTransform>();
        UIIngameButtons button = go.AddComponent<UIIngameButtons>();
        button.button = go.AddComponent<Button>();
        button.inputButton = go.AddComponent<UIButtonSubmitOnInput>();
        button.fill_bg = Child<Image>(go, "fill");
        return button;
    }

    static UIDogListRecord RecordPrefab()
    {
        // An inactive dog list row template with empty frame arrays.
        GameObject go = Prefab("DogRecord");
        UIDogListRecord r = go.AddComponent<UIDogListRecord>();
        r.btn_record = go.AddComponent<Button>();
        r.img_dogIcon = Child<Image>(go, "icon");
        r.img_dogClassBG = Child<Image>(go, "classBg");
        r.img_newDog = Child<Image>(go, "new");
        r.img_locked = Child<Image>(go, "locked");
        r.img_assignedFrame = new Image[0];
        r.img_unassignedFrame = new Image[0];
        r.img_selectedFrame = new Image[0];
        r.selectedAnim = new GameObject("anim");
        r.selectedAnim.transform.SetParent(go.transform);
        r.scaleBeat = go.AddComponent<ContinuousScaleBeat>();
        return r;
    }

    static ModalWindow ModalPrefab()
    {
        // Inactive window template with a title, message, picture and two labelled buttons;
        // ModalHandler copies it.
        GameObject root = Prefab("ModalWindow");
        root.AddComponent<RectTransform>();
        ModalWindow window = root.AddComponent<ModalWindow>();
        window.img_bg = Child<Image>(root, "bg");
        window.container_modal = new GameObject("container");
        window.container_modal.transform.SetParent(root.transform);
        window.txt_title = Child<Text>(window.container_modal, "title");
        window.txt_secondTitle = Child<Text>(window.container_modal, "secondTitle");
        window.modalMsg = Child<Text>(window.container_modal, "message");
        window.img_modal = Child<Image>(window.container_modal, "picture");
        window.btn1 = Child<Button>(window.container_modal, "btn1");
        window.txt_btn1 = Child<Text>(window.btn1.gameObject, "label");
        window.btn2 = Child<Button>(window.container_modal, "btn2");
        window.txt_btn2 = Child<Text>(window.btn2.gameObject, "label");
        return window;
    }

    [Fact]
    public void TheLevelUpDetailsTurnTheirButtonsBackOnAfterTheWindowIsAnsweredNo()
    {
        Scenes.Make<GeneralGameController>("GeneralGameController");
        Scenes.Make<InputBuffer>("InputBuffer");
        Scenes.Make<EventSystem>("EventSystem");
        Scenes.Make<ButtonGraphicDatabase>("ButtonGraphicDatabase");
        ModalWindow modal = ModalPrefab();
        // The same template serves the plain modal and the tutorial.
        Scenes.Make<ModalHandler>("ModalHandler", m => { m.modalPrefab = modal; m.tutorialPrefab = modal; });
        // A Corgi named Biscuit is unlocked so the details have a dog to level up.
        Scenes.Make<DogDataSave>("DogDataSave").UnlockDog(DogRace.Corgi, "Biscuit");
        Scenes.Make<DogListPassive>("DogListPassive", l => l.passiveDogs = new List<DogRecord> { new DogRecord { dogRace = DogRace.Corgi, perk = Perk.HpIncrease } });
        Scenes.Make<DogListSuper>("DogListSuper", l => l.superDogs = new List<DogRecord>());
        // Upgrade costs for the corgi's HpIncrease skill.
        Scenes.Make<SkillDatabase>("SkillDatabase", d => d.skills = new List<SkillRecord> { new SkillRecord { perk = Perk.HpIncrease, skillLevelDetailDescription = new string[0], skillUpgradeCost = new[] { 10, 20, 30 } } });
        Scenes.Make<UIDogListHandler>("UIDogListHandler", h =>
        {
            h.record = RecordPrefab();
            h.container = new GameObject("dogs");
            h.containerSupers = new GameObject("supers");
            h.recordsPerRow = 4;
            h.dogOrder = new List<DogRace> { DogRace.Corgi };
        });
        UIDogLevelUpDetails details = Scenes.Make<UIDogLevelUpDetails>("UIDogLevelUpDetails", d =>
        {
            d.DetailsContainer = new GameObject("details");
            d.imageGoesHere = new GameObject("image");
            d.txt_treats = Child<Text>(d.gameObject, "treats");
            d.txt_type = Child<Text>(d.gameObject, "type");
            d.txt_name = Child<Text>(d.gameObject, "name");
            d.txt_skillName = Child<Text>(d.gameObject, "skillName");
            d.txt_skillDesc = Child<Text>(d.gameObject, "skillDesc");
            d.btn_lvlUp = HoldButton("btn_lvlUp");
            d.btn_back = HoldButton("btn_back");
            // The first text is the window's message, as asserted below.
            d.texts = new[] { "Train this dog?" };
            d.selectedDogRace = DogRace.Corgi;
        });
        // Three steps let the list and details start before the window is opened.
        Engine.Run(3);

        details.LevelUpModal();
        Engine.Step();
        // While the window is open, the details' own buttons are switched off.
        Assert.False(details.btn_lvlUp.button.interactable);
        Assert.False(details.btn_back.inputButton.enabled);

        ModalWindow window = Object.FindObjectOfType<ModalWindow>();
        Assert.Equal("Train this dog?", window.modalMsg.text);
        // The second button, the no answer.
        EventSystem.current.PointerClick(window.btn2.gameObject);
        // 30 steps later both buttons and navigation are back on.
        Engine.Run(30);
        foreach (UIIngameButtons button in new[] { details.btn_lvlUp, details.btn_back })
        {
            Assert.True(button.button.interactable);
            Assert.True(button.inputButton.enabled);
        }
        Assert.True(EventSystem.current.sendNavigationEvents);
        NoErrors();
    }

    [Fact]
    public void TheLevelPreviewFillsTheDogsBarsAtItsSavedLevel()
    {
        TextContent[] none = new TextContent[0];
        DescriptionTextContent[] noDescriptions = new DescriptionTextContent[0];
        // Only the commons entry matters: common_lvl gives the "Lvl" in "Lvl 2".
        Scenes.Make<TextDatabase>("TextDatabase", t => t.texts = new[]
        {
            new GameTextContent
            {
                language = Language.English, details = new WorldDetailsTextContent[0], worlds = new WorldDialogueTextContent[0],
                cutscenes = new WorldDialogueTextContent[0], dogs = noDescriptions, turrets = noDescriptions, van = noDescriptions,
                enemies = noDescriptions, humans = noDescriptions, guides = noDescriptions, tips = none, achievements = noDescriptions,
                screens = noDescriptions, commons = new[] { new TextContent { ID = "common_lvl", text = "Lvl" } },
            },
        });
        // Husky unlocked as Blizzard at level 2; the name shown is the saved one, not the list's
        // "Husky".
        Scenes.Make<DogDataSave>("DogDataSave").UnlockDog(DogRace.Husky, "Blizzard", 2);
        Scenes.Make<DogListPassive>("DogListPassive", l => l.passiveDogs = new List<DogRecord>());
        Scenes.Make<DogListSuper>("DogListSuper", l => l.superDogs = new List<DogRecord>
        {
            new DogRecord { dogRace = DogRace.Husky, dogName = "Husky", category = DogCategory.super, perk = Perk.Super1,
                img_skill_preview = new List<Sprite> { new Sprite(), new Sprite(), new Sprite() } },
        });
        // Three bar levels; at level 2 the preview shows the second, 0.5 and 0.4.
        Scenes.Make<SkillDatabase>("SkillDatabase", d => d.skills = new List<SkillRecord>
        {
            new SkillRecord { perk = Perk.Super1, skillName = "Snowstorm", skillGeneralDescription = "Freezes a lane",
                bars = new[]
                {
                    new SkillRecord.BarLevel { barValues = new[] { 0.2f, 0.1f } },
                    new SkillRecord.BarLevel { barValues = new[] { 0.5f, 0.4f } },
                    new SkillRecord.BarLevel { barValues = new[] { 0.9f, 0.8f } },
                } },
        });
        UI_OverworldLevelPreview_dogInfoPreview preview = Scenes.Make<UI_OverworldLevelPreview_dogInfoPreview>("DogInfoPreview", p =>
        {
            GameObject g = p.gameObject;
            p.videoPlayer = g.AddComponent<UnityEngine.Video.VideoPlayer>();
            p.img_preview = Child<Image>(g, "preview");
            p.txt_dogRace = Child<Text>(g, "race");
            p.txt_dogName = Child<Text>(g, "name");
            p.txt_dogLvl = Child<Text>(g, "lvl");
            p.priceContainer = new GameObject("price");
            p.txt_price = Child<Text>(g, "priceText");
            p.img_levelsPreviews = new Image[0];
            p.img_lvlBarFill = Child<Image>(g, "lvlBar");
            p.lbl_new = new GameObject("new");
            p.txt_skillName = Child<Text>(g, "skillName");
            p.txt_skillDesc = Child<Text>(g, "skillDesc");
            p.barsInfo = Child<UI_preview_dogBarsInfo>(g, "bars");
            // The super dogs' bar titles, one for each of the two bars.
            p.barsInfo.info_supers = new UI_preview_dogBarsInfo.DogBarsInfoType { titles = new[] { "Power", "Reach" } };
            p.barsInfo.color_txtUnlocked = Color.white;
            p.barsInfo.color_barUnlocked = Color.green;
            p.barsInfo.bars = new UI_preview_barInfo[2];
            for (int i = 0; i < 2; i++)
            {
                p.barsInfo.bars[i] = Child<UI_preview_barInfo>(g, "bar" + i);
                p.barsInfo.bars[i].txt_text = Child<Text>(p.barsInfo.bars[i].gameObject, "title");
                p.barsInfo.bars[i].img_barFill = Child<Image>(p.barsInfo.bars[i].gameObject, "fill");
            }
        });
        Engine.Step();

        // As the level preview's equip list does when a dog is pointed at.
        preview.SetDog(DogRace.Husky);
        Assert.Equal("Blizzard", preview.txt_dogName.text);
        Assert.Equal("Lvl 2", preview.txt_dogLvl.text);
        Assert.Equal("Snowstorm", preview.txt_skillName.text);
        Assert.Equal(0.5f, preview.img_lvlBarFill.fillAmount);
        Assert.Equal("Power", preview.barsInfo.bars[0].txt_text.text);
        Assert.Equal(0.5f, preview.barsInfo.bars[0].img_barFill.fillAmount);
        Assert.Equal(0.4f, preview.barsInfo.bars[1].img_barFill.fillAmount);
        // A filled bar takes color_barUnlocked, green here.
        Assert.Equal(Color.green, preview.barsInfo.bars[1].img_barFill.color);
        NoErrors();
    }
}
