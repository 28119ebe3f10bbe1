using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Scenes;

// A boss fight's HUD: BossUI with its bar prefab (BossUIContainer: name, life bar, trailing bar,
// flash) under the HUD's container. An Actor marked boss registers its bar when it comes into
// the level, each hit moves the bar, and the bar leaves a while after the boss dies.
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

}
