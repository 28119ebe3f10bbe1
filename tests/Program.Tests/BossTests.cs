using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Scenes;

// A boss fight's HUD: BossUI with its bar prefab (BossUIContainer: name, life bar, trailing bar,
// flash) under the HUD's container. An Actor marked boss registers its bar when it comes into
// the level, each hit moves the bar, and the bar leaves a while after the boss dies. And the
// fight with T-Killa, the tank: its tracks and its shields.
public class BossTests : EngineTest
{
    GameObject container;

    static BossUIContainer BarPrefab()
    {
        // A prefab: kept under an inactive holder, so that only its copies run.
        GameObject holder = new GameObject("Prefabs");
        holder.SetActive(false);
        GameObject go = new GameObject("BossBar");
        go.transform.SetParent(holder.transform, false);
        go.AddComponent<RectTransform>();
        BossUIContainer bar = go.AddComponent<BossUIContainer>();
        bar.txt_bossName = UI<Text>("Name", go.transform);
        bar.img_lifebar = UI<Image>("Life", go.transform);
        bar.img_prevLifeBar = UI<Image>("PrevLife", go.transform);
        bar.colorFlash = bar.img_lifebar.gameObject.AddComponent<UIImageColorFlash>();
        bar.delayToExit = 1f;
        bar.exitTime = 0.2f;
        return bar;
    }

    void BuildLevel()
    {
        Scenes.Make<GeneralGameController>("GeneralGameController");
        Scenes.Make<TrackerActor>("TrackerActor");
        container = new GameObject("BossBars");
        container.AddComponent<RectTransform>();
        Scenes.Make<BossUI>("BossUI", b =>
        {
            b.bossUIContainer = BarPrefab();
            b.container = container;
        });
    }

    // The boss waits inactive in the level until its fight starts.
    static Actor Boss(string name, float hp)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        go.AddComponent<Rigidbody>().useGravity = false;
        Actor boss = go.AddComponent<Actor>();
        boss.faction = Global.Factions.StPetrol;
        boss.MaxHP = hp;
        boss.boss = true;
        return boss;
    }

    static void Hit(Actor actor, float damage)
    {
        actor.TakeDamage(damage, 0, 0f, 0f, 0f, 0f, null, Global.DamageType.neutral, new AttackProperties());
    }

    // The boss comes in during the fight, or is placed in the level active as it loads, when it
    // wakes before BossUI has started.
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void ABossComingInShowsItsBarWhichFollowsItsHpAndLeavesAfterItsDeath(bool activeAsTheLevelWakes)
    {
        BuildLevel();
        if (!activeAsTheLevelWakes) Engine.Run(2);
        Actor boss = Boss("T-Killa", 200f);
        Assert.Equal(0, container.transform.childCount);

        boss.gameObject.SetActive(true);
        Engine.Run(2);
        BossUIContainer bar = container.GetComponentInChildren<BossUIContainer>();
        Assert.NotNull(bar);
        Assert.Equal("T-Killa", bar.txt_bossName.text);
        Assert.Equal(1f, bar.img_lifebar.fillAmount);

        Hit(boss, 50f);
        Engine.Run(2);
        Assert.Equal(0.75f, bar.img_lifebar.fillAmount, 3);
        // The trailing bar catches up slowly.
        Assert.True(bar.img_prevLifeBar.fillAmount > 0.75f);

        // A heal moves it back up.
        boss.HealHP(20f);
        Engine.Run(2);
        Assert.Equal(0.85f, bar.img_lifebar.fillAmount, 3);

        Hit(boss, 500f);
        Engine.Run(30);
        Assert.Equal(0f, bar.img_lifebar.fillAmount);
        Assert.True(bar.gameObject.activeSelf);
        Engine.Run(90);
        Assert.False(bar.gameObject.activeSelf);
    }

    // T-Killa as its level holds it: the tank (actor, behaviour, hurtbox, TKilla_Controller with
    // its tracks' material), two tracks (actors whose hits go on to the tank, kept when broken), two
    // shield anchors and the shield prefab; no turret anchors, as no turret plays a part here.
    static TKilla_Controller TKilla()
    {
        Scenes.Make<GeneralGameController>("GeneralGameController");
        Scenes.Make<TrackerActor>("TrackerActor");
        TKilla_Shield_Controller shield = Child<TKilla_Shield_Controller>(Inactive("Prefabs"), "Shield");
        return Scenes.Make<TKilla_Controller>("T-Killa", t =>
        {
            GameObject go = t.gameObject;
            go.AddComponent<Rigidbody>().useGravity = false;
            t.actor = go.AddComponent<Actor>();
            t.actor.MaxHP = 1000f;
            t.characterBehaviour = go.AddComponent<ActorCharacterBehaviour>();
            PlayerScene.AddHurtbox(go);
            t.meshRenderer = go.AddComponent<MeshRenderer>();
            t.meshRenderer.materials = new[] { new Material() };
            t.tracks = Many<Actor>(go, "Track", 2);
            foreach (Actor track in t.tracks)
            {
                track.MaxHP = 50f;
                track.parentActor = t.actor;
                track.biological = false;
                track.mechanical = true;
                track.doNotDisappearOnDeath = true;
            }
            t.tracksHitboxes = new Hitbox[0];
            t.shieldPrefab = shield;
            t.shieldPositions = new[] { Child<Transform>(go, "ShieldTop"), Child<Transform>(go, "ShieldBottom") };
            t.summonTimeIntervals = 0.5f;
            t.stunTime = 2f;
        });
    }

    [Fact]
    public void BreakingATrackStunsTKillaAndTheTrackComesBackStronger()
    {
        TKilla_Controller tank = TKilla();
        Engine.Run(2);
        Actor track = tank.tracks[0];

        Hit(track, 50f);
        Engine.Step();
        Assert.True(tank.stunned);
        Assert.Equal(70f, track.MaxHP);
        Assert.Equal(70f, track.HP);

        // The stun wears off; the old damage no longer breaks the track.
        Engine.Run(130);
        Assert.False(tank.stunned);
        Hit(track, 50f);
        Engine.Step();
        Assert.Equal(20f, track.HP);
        Assert.False(tank.stunned);
        Assert.Equal(1, tank.stunCount);
    }

    // The shield move: an attack marker under the tank, switched on by its attack.
    [Fact]
    public void TKillasShieldMovePutsItsShieldsUpOneByOne()
    {
        TKilla_Controller tank = TKilla();
        Engine.Run(2);
        TKilla_Shield_Controller[] shields = tank.GetComponentsInChildren<TKilla_Shield_Controller>(true);
        Assert.Equal(2, shields.Length);
        Assert.False(shields[0].gameObject.activeSelf);

        GameObject marker = Inactive("ShieldMove", tank.transform);
        marker.AddComponent<TKilla_attackChoice>().choice = tKillaAttackChoices.shield;
        marker.SetActive(true);
        Engine.Step();
        Assert.True(shields[0].gameObject.activeSelf);
        Assert.False(shields[1].gameObject.activeSelf);

        Engine.Run(31);
        Assert.True(shields[1].gameObject.activeSelf);
    }
}
