using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Scenes;

// Loot of a level: LootController pools the scrap, big scrap and treat pickups (Loot prefabs with
// a body that falls back to the floor), an enemy's LootDrop drops its loot when its HP reaches
// zero, and the player's LootPicker (a trigger around the character) collects what lands in it
// into GameController, whose scrap the HUD shows.
public class LootTests : EngineTest
{
    Text hudScrap;

    static Loot LootPrefab(string name, bool treat, float timeForPickup)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        go.AddComponent<Rigidbody>();
        go.AddComponent<BoxCollider>().size = new Vector3(0.3f, 0.3f, 0.3f);
        Loot loot = go.AddComponent<Loot>();
        loot.scrap = !treat;
        loot.treat = treat;
        loot.timeForPickup = timeForPickup;
        loot.minTimeToPick = 0.2f;
        loot.canBeQueuedToPickUp = true;
        return loot;
    }

    void BuildLevel(float timeForPickup = 10f)
    {
        Scenes.Make<GeneralGameController>("GeneralGameController");
        Scenes.Make<TrackerActor>("TrackerActor");
        hudScrap = UI<Text>("Scrap");
        Scenes.Make<GeneralUI>("GeneralUI", u => u.txt_scrap = hudScrap);
        Scenes.Make<GameController>("GameController");
        Scenes.Make<LootController>("LootController", l =>
        {
            l.scrap = LootPrefab("Scrap", false, timeForPickup);
            l.scrapX10 = LootPrefab("BigScrap", false, timeForPickup);
            l.treat = LootPrefab("Treat", true, timeForPickup);
        });
        Scenes.Make<BoxCollider>("Floor", f =>
        {
            f.transform.position = new Vector3(0f, -0.5f, 0f);
            f.size = new Vector3(200f, 1f, 200f);
        });
        // The level starts a second after it loads; loot only drops from then on.
        Engine.Run(65);
        Assert.True(GameController.instance.gameStarted);
    }

    static Actor Enemy(Vector3 position, int scrap, int treats)
    {
        GameObject go = new GameObject("Enemy");
        go.SetActive(false);
        go.transform.position = position;
        go.AddComponent<Rigidbody>().useGravity = false;
        Actor actor = go.AddComponent<Actor>();
        actor.faction = Global.Factions.StPetrol;
        actor.MaxHP = 30f;
        LootDrop drop = go.AddComponent<LootDrop>();
        drop.scrapAmount = scrap;
        drop.treatAmount = treats;
        drop.treatChance = 1f;
        go.SetActive(true);
        return actor;
    }

    // The picker reaches high enough to catch the pickups in flight.
    static void Picker(Vector3 position)
    {
        GameObject go = new GameObject("LootPicker");
        go.transform.position = position;
        go.AddComponent<BoxCollider>();
        go.GetComponent<BoxCollider>().isTrigger = true;
        go.GetComponent<BoxCollider>().size = new Vector3(8f, 30f, 8f);
        go.AddComponent<LootPicker>();
    }

    static void Kill(Actor actor)
    {
        actor.TakeDamage(actor.MaxHP, 0, 0f, 0f, 0f, 0f, null, Global.DamageType.neutral, new AttackProperties());
    }

    static int Active<T>() where T : Component
    {
        int n = 0;
        foreach (Loot l in Object.FindObjectsOfType<Loot>())
        {
            if (l.gameObject.activeInHierarchy) n++;
        }
        return n;
    }

    [Fact]
    public void AKilledEnemyDropsScrapAndTreatsThatThePlayerPicksUp()
    {
        BuildLevel();
        Actor enemy = Enemy(new Vector3(1f, 0.5f, 0f), scrap: 25, treats: 2);
        Picker(new Vector3(0f, 0.5f, 0f));
        Engine.Run(2);
        Assert.Equal("0", hudScrap.text);

        Kill(enemy);
        Engine.Run(120);

        // Scrap drops in bunches of 10: the 5 left over is not dropped.
        Assert.Equal(20, GameController.instance.GetScrap());
        Assert.Equal("20", hudScrap.text);
        Assert.Equal(2, GameController.instance.dogTreatsCollected);
        Assert.Equal(0, Active<Loot>());
    }

    [Fact]
    public void UnpickedLootVanishesAndAThresholdDropperPaysEachStepOfHpLost()
    {
        BuildLevel(timeForPickup: 1f);
        Actor enemy = Enemy(new Vector3(20f, 0.5f, 0f), scrap: 0, treats: 0);
        LootDropHpThreshold dropper = enemy.gameObject.AddComponent<LootDropHpThreshold>();
        dropper.HpDifferencePerDrop = 10f;
        dropper.scrapPerDrop = 10;
        Engine.Run(2);

        // 30 HP with steps of 10: a hit of 12 crosses one step, another of 12 a second one.
        enemy.TakeDamage(12f, 0, 0f, 0f, 0f, 0f, null, Global.DamageType.neutral, new AttackProperties());
        Engine.Run(10);
        Assert.Equal(1, Active<Loot>());
        enemy.TakeDamage(12f, 0, 0f, 0f, 0f, 0f, null, Global.DamageType.neutral, new AttackProperties());
        Engine.Run(10);
        Assert.Equal(2, Active<Loot>());

        // Nobody picks them up: after their second they are gone and the level's scrap is untouched.
        Engine.Run(70);
        Assert.Equal(0, Active<Loot>());
        Assert.Equal(0, GameController.instance.GetScrap());
    }
}
