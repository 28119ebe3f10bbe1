/*
 * Builds battle scenes in which a character's DogPassiveHandler loads dog skills. Skill objects
 * are made under an inactive Prefabs holder and wrapped in AssetReferences. BuildLevel makes the
 * equip data, the save and the databases before the character, so they are in place when the
 * handler starts. Each test then steps the engine and checks the character: extra health from a
 * levelled passive, a tower heal beam that is drawn again after walking out of reach and back, and
 * a super fired by both stick-click actions. Each test sets the prefabs field before any Prefab or
 * Skill call.
 */
using System.Collections.Generic;
using Rewired;
using UnityEngine;
using UnityEngine.AddressableAssets;
using Xunit;
using static Scenes;
using static PlayerScene;

// Dog companion skills in battle: the character's DogPassiveHandler loads each equipped dog's skill
// (DogEquipHandler -> DogListPassive/DogListSuper record -> SkillDatabase perk -> the addressable
// DogModifier -> the object for the dog's level in DogDataSave) onto the character, runs the
// passives' hooks, and runs the super when the player fires it with both stick clicks.
public class DogSkillsTests : EngineTest
{
    /// <summary>
    /// Holder under which every prefab object is parented, assigned at the start of each test.
    /// </summary>
    Transform prefabs;

    // A prefab: active itself, kept under an inactive holder so it does not run in the scene.
    T Prefab<T>(string name) where T : Component
    {
        GameObject go = new GameObject(name);
        // Parenting with worldPositionStays false keeps the object's local values. The object
        // stays active itself but inactive in the hierarchy, because its holder is inactive.
        go.transform.SetParent(prefabs, false);
        return go.AddComponent<T>();
    }

    // The addressable DogModifier for a perk, with one skill object per level.
    SkillRecord Skill(Perk perk, params GameObject[] levels)
    {
        DogModifier modifier = Prefab<DogModifier>(perk + " modifier");
        modifier.skillLevel1 = levels[0];
        // A single level object fills only level 1; a second object, when given, fills level 2.
        modifier.skillLevel2 = levels.Length > 1 ? levels[1] : null;
        // The AssetReference wraps the modifier's object directly rather than an address.
        return new SkillRecord { perk = perk, skillModifier = new AssetReference(modifier.gameObject) };
    }

    static DogRecord Dog(DogRace race, Perk perk) => new DogRecord { dogRace = race, perk = perk };

    // The persistent equip and dog data, the databases, and the level's character with its
    // DogPassiveHandler.
    Actor BuildLevel(DogRace passive, DogRace super, List<SkillRecord> skills, List<DogRecord> passiveDogs, List<DogRecord> superDogs)
    {
        Controllers();
        Scenes.Make<DogEquipHandler>("DogEquipHandler", e =>
        {
            // Two passive slots, with the second one empty.
            e.passives = new List<DogRace> { passive, DogRace.none };
            e.hiddenPassives = new List<DogRace>();
            e.super = super;
        });
        // Only the Golden Retriever has a saved entry, at level 2, so it is the level whose skill
        // object is expected to load.
        Scenes.Make<DogDataSave>("DogDataSave", d => d.dogs = new List<DogData> { new DogData { race = DogRace.GoldenRetriever, dogLevel = 2 } });
        Scenes.Make<DogListPassive>("DogListPassive", l => l.passiveDogs = passiveDogs);
        Scenes.Make<DogListSuper>("DogListSuper", l => l.superDogs = superDogs);
        Scenes.Make<SkillDatabase>("SkillDatabase", d => d.skills = skills);
        Floor();

        return Character(new Vector3(0f, 0.5f, 0f), more: b =>
        {
            // MaxSuper is 100 so that AddSuper(100) fills the meter in the super test.
            b.GetComponent<Actor>().MaxSuper = 100f;
            b.AddComponent<DogPassiveHandler>();
        }).GetComponent<Actor>();
    }

    [Fact]
    public void AnEquippedDogsPassiveAtItsLevelRaisesTheCharactersHealth()
    {
        prefabs = Inactive("Prefabs").transform;
        Passive_HpIncrease level1 = Prefab<Passive_HpIncrease>("HpIncrease 1");
        level1.HpIncrease = 10f;
        Passive_HpIncrease level2 = Prefab<Passive_HpIncrease>("HpIncrease 2");
        level2.HpIncrease = 25f;

        Actor actor = BuildLevel(DogRace.GoldenRetriever, DogRace.none,
            new List<SkillRecord> { Skill(Perk.HpIncrease, level1.gameObject, level2.gameObject) },
            new List<DogRecord> { Dog(DogRace.GoldenRetriever, Perk.HpIncrease) },
            new List<DogRecord>());
        Engine.Run(10);

        // The Golden Retriever is at level 2 in the save: its skill gives 25 more HP, filled.
        Assert.Equal(125f, actor.MaxHP);
        Assert.Equal(125f, actor.HP);
        DogPassiveHandler handler = actor.GetComponent<DogPassiveHandler>();
        Assert.IsType<Passive_HpIncrease>(Assert.Single(handler.passives));
        // The loaded passive is expected to be parented to the character.
        Assert.Same(actor.transform, ((Component)handler.passives[0]).transform.parent);
        Assert.Null(handler.super);
    }

    [Fact]
    public void WalkingAwayFromALinkedTowerAndBackDrawsItsHealBeamAgain()
    {
        prefabs = Inactive("Prefabs").transform;
        Passive_TurretHealConstantBeam heal = Prefab<Passive_TurretHealConstantBeam>("TurretHeal");
        heal.healMultiplier = 1f;
        heal.healTurretEffect = Prefab<Transform>("Repair").gameObject;
        heal.healBeam = Prefab<LineRendererLightningOnPoints>("Beam");
        heal.healBeam.lineRenderer = Child<LineRenderer>(heal.healBeam.gameObject, "Line");
        GridSquare square = Prefab<GridSquare>("GridSquare");
        square.squareFill = Child<SpriteRenderer>(square.gameObject, "Fill");
        square.squareRim = Child<SpriteRenderer>(square.gameObject, "Rim");
        GridSystem grid = Scenes.Make<GridSystem>("GridSystem", g =>
        {
            g.gridSize = new Vector2(6f, 3f);
            g.squareSize = new Vector2(2f, 2f);
            g.gridSquarePrefab = square;
            g.gridVerticalLinesPrefab = Prefab<Transform>("GridLine").gameObject;
            g.laneLinesContainer = new GameObject("LaneLines");
            g.gridLinesContainer = new GameObject("GridLines");
        });
        Scenes.Make<ConstructionGrid>("ConstructionGrid");
        Scenes.Make<TrackerTowerBehaviour>("TrackerTowerBehaviour");
        GameObject tower = Inactive("Tower");
        // The tower is placed at the world position of grid cell (1, 1) and is activated only
        // after its components are set.
        tower.transform.position = grid.TrueCoords(new Vector2(1f, 1f));
        tower.AddComponent<Actor>().faction = Global.Factions.Alpha;
        tower.AddComponent<ActorTowerBehaviour>().prePlaced = true;
        tower.SetActive(true);

        Actor actor = BuildLevel(DogRace.GoldenRetriever, DogRace.none,
            new List<SkillRecord> { Skill(Perk.TurretHealAtHp5, heal.gameObject, heal.gameObject) },
            new List<DogRecord> { Dog(DogRace.GoldenRetriever, Perk.TurretHealAtHp5) },
            new List<DogRecord>());
        Engine.Run(10);
        // Exactly one beam exists, ending at the tower.
        LineRendererLightningOnPoints beam = Assert.Single(Object.FindObjectsOfType<LineRendererLightningOnPoints>());
        Assert.Same(tower.transform, beam.endTransform);

        // The character walks four squares away, out of the dog's reach, and comes back.
        actor.transform.position = new Vector3(9f, 0.5f, 1f);
        Engine.Run(10);
        actor.transform.position = new Vector3(1f, 0.5f, 1f);
        Engine.Run(10);

        Assert.False(output.ToString().Contains("Exception"), output.ToString());
        // Still a single beam after coming back, pointing at the tower with its line shown.
        beam = Assert.Single(Object.FindObjectsOfType<LineRendererLightningOnPoints>());
        Assert.Same(tower.transform, beam.endTransform);
        Assert.True(beam.lineRenderer.gameObject.activeInHierarchy);
    }

    [Fact]
    public void BothStickClicksWithAFullMeterFireTheSuperDogsSkillUntilItsTimeIsOver()
    {
        prefabs = Inactive("Prefabs").transform;
        Super_Berserker berserker = Prefab<Super_Berserker>("Berserker");
        berserker.duration = 1f;
        GameObject pose = new GameObject("Super pose");
        pose.transform.SetParent(prefabs, false);
        berserker.activationAnim = new[] { pose };
        GameObject aura = new GameObject("Aura");
        aura.AddComponent<SpriteRenderer>();
        // The aura starts inactive as a child of the Berserker object.
        aura.SetActive(false);
        aura.transform.SetParent(berserker.transform, false);
        berserker.effectDuringSuper = aura;

        Actor actor = BuildLevel(DogRace.none, DogRace.Boxer,
            new List<SkillRecord> { Skill(Perk.Super2, berserker.gameObject) },
            new List<DogRecord>(),
            new List<DogRecord> { Dog(DogRace.Boxer, Perk.Super2) });
        Engine.Run(10);
        DogPassiveHandler handler = actor.GetComponent<DogPassiveHandler>();
        Assert.NotNull(handler.super);
        Assert.False(handler.super.IsActive());

        // Without a full meter the clicks do nothing.
        Rewired.Player pad = ReInput.players.GetPlayer(0);
        // Both actions are pressed together while the meter is empty.
        pad.Press("Super Confirm 1");
        pad.Press("Super Confirm 2");
        Engine.Run(5);
        Assert.False(handler.super.IsActive());
        pad.Release("Super Confirm 1");
        pad.Release("Super Confirm 2");
        Engine.Run(5);

        // The meter is filled (100 of MaxSuper 100) and stamina is set to 10. The assertions below
        // expect the super to empty the meter and raise stamina to 100.
        actor.AddSuper(100f);
        actor.STA = 10f;
        pad.Press("Super Confirm 1");
        pad.Press("Super Confirm 2");
        Engine.Run(5);
        pad.Release("Super Confirm 1");
        pad.Release("Super Confirm 2");
        Assert.True(handler.super.IsActive());
        Assert.True(actor.inSuper);
        Assert.Equal(0f, actor.SuperBuildup);
        Assert.Equal(100f, actor.STA);
        // The aura is read from the copy under the actor, not from the prefab.
        GameObject shownAura = actor.GetComponentInChildren<Super_Berserker>().effectDuringSuper;
        Assert.True(shownAura.activeInHierarchy);

        // The 60-frame run is expected to outlast the Berserker's 1-second duration.
        Engine.Run(60);
        Assert.False(handler.super.IsActive());
        Assert.False(actor.inSuper);
        Assert.False(shownAura.activeSelf);
    }
}
