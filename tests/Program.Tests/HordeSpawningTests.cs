/*
 * Builds a two-wave horde level and plays it frame by frame, checking the HUD texts, the living
 * enemies and the exit object. BuildLevel must run first, because it sets the fields the tests
 * read. The wave timings it is given decide when each grunt appears. Grunts finds the living
 * enemies by faction and KillAll finishes them, so each check after a kill steps some frames
 * before counting.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Scenes;
using static PlayerScene;

// A horde level: HordeSpawner with its ordered waves of enemy prefabs at spawn points, the HUD's
// wave, enemy and next-wave texts (GeneralUI), GameController with the level's scrap, and the
// player's character (as in CharacterStatesTests) whose LB ("Start Wave") calls the next wave
// early through GeneralUI.ActivateNextWave. Enemies die through Actor damage and are removed by
// the frame loop.
public class HordeSpawningTests : EngineTest
{
    /// <summary>
    /// HUD objects that GeneralUI writes to; the tests read these.
    /// </summary>
    Text txtWave;
    Text txtEnemies;
    Text txtNextWaveScrap;
    GameObject nextWaveButton;
    GameObject exit;
    HordeSpawner horde;

    /// <summary>
    /// The prefab stays inactive as the spawner's template. Gravity is off, so a spawned grunt
    /// stays exactly at its spawn point, which the first test compares. Its 20 HP is well under
    /// KillAll's 100 damage.
    /// </summary>
    static ActorCharacterBehaviour EnemyPrefab()
    {
        GameObject go = new GameObject("Grunt");
        go.SetActive(false);
        go.AddComponent<Rigidbody>().useGravity = false;
        Actor actor = go.AddComponent<Actor>();
        actor.faction = Global.Factions.StPetrol;
        actor.MaxHP = 20f;
        actor.disapearOnDeath = true;
        return go.AddComponent<ActorCharacterBehaviour>();
    }

    /// <summary>
    /// Each entry of spawnTimes spawns one grunt at the one point, that many seconds into the wave.
    /// The object lists are empty but not null.
    /// </summary>
    static EnemyWave Wave(float initialTime, float preTime, Transform point, ActorCharacterBehaviour enemy, params float[] spawnTimes)
    {
        return new EnemyWave
        {
            waveInitialTime = initialTime,
            nextWavePreTime = preTime,
            scrapAtNextWavePreTime = 50,
            enemiesSpawns = new[] { new EnemySpawn { character = enemy, spawnPoint = point, spawnTime = spawnTimes } },
            objectsToActivateAtPreWait = new List<GameObject>(),
            objectsToActivateAtWaveStart = new List<GameObject>(),
            objectsToActivateAtWaveEnd = new List<GameObject>(),
            objectsToActivateOnWaveKilled = new List<GameObject>(),
        };
    }

    void BuildPlayer()
    {
        Floor();

        Character(new Vector3(0f, 0.5f, 0f), hurtbox: false);
    }

    /// <summary>
    /// With the defaults, wave one's grunts come at 0 s and 1 s and wave two's single grunt at 0 s.
    /// The second test shifts these to 8 s and 3 s.
    /// </summary>
    void BuildLevel(bool nextWaveAvailable, float lastOfFirstWave = 1f, float secondWaveGrunt = 0f)
    {
        Controllers(generalUI: false);

        txtWave = UI<Text>("Wave");
        txtEnemies = UI<Text>("Enemies");
        txtNextWaveScrap = UI<Text>("NextWaveScrap");
        nextWaveButton = new GameObject("NextWaveButton");
        Text hudScrap = UI<Text>("Scrap");
        Scenes.Make<GeneralUI>("GeneralUI", u =>
        {
            u.txt_wave = txtWave;
            u.txt_enemies = txtEnemies;
            u.txt_nextWaveScrap = txtNextWaveScrap;
            u.nextWaveButton = nextWaveButton;
            u.txt_scrap = hudScrap;
        });
        Scenes.Make<GameController>("GameController", g => g.initialScrap = 100);

        Transform point = new GameObject("SpawnPoint").transform;
        point.position = new Vector3(8f, 0.5f, 0f);
        ActorCharacterBehaviour grunt = EnemyPrefab();
        exit = new GameObject("Exit");
        exit.SetActive(false);

        horde = Scenes.Make<HordeSpawner>("HordeSpawner", h =>
        {
            h.nextWaveAvailable = nextWaveAvailable;
            // Wave one is due at 3 s and wave two at 10 s. Wave two's 4 s pre-time is the window
            // in which it can be called early.
            h.waves = new[]
            {
                Wave(3f, 3f, point, grunt, 0f, lastOfFirstWave),
                Wave(10f, 4f, point, grunt, secondWaveGrunt),
            };
            h.activateOnAllEnemiesKilled = new List<GameObject> { exit };
        });

        BuildPlayer();
        Engine.Run(5);
    }

    /// <summary>
    /// Only StPetrol actors with HP above zero are counted, so a grunt drops out as soon as it
    /// dies, even before it is removed. The player is another faction.
    /// </summary>
    static List<Actor> Grunts()
    {
        List<Actor> grunts = new List<Actor>();
        foreach (Actor a in Object.FindObjectsOfType<Actor>())
        {
            if (a.faction == Global.Factions.StPetrol && a.HP > 0) grunts.Add(a);
        }
        return grunts;
    }

    static void KillAll()
    {
        foreach (Actor a in Grunts())
        {
            // 100 damage with ignoreInvulnerable is enough to kill every 20-HP grunt, whatever its
            // invulnerability.
            a.TakeDamage(100f, 0, 0f, 0f, 0f, 0f, null, Global.DamageType.neutral, new AttackProperties { ignoreInvulnerable = true });
        }
    }

    [Fact]
    public void LBCallsTheWavesEarlyTheHudCountsTheirEnemiesAndTheLastKilledOpensTheExit()
    {
        BuildLevel(nextWaveAvailable: true);
        Assert.Equal("0 / 2", txtWave.text);
        Assert.Empty(Grunts());

        // LB calls wave one at once instead of after 3 s. Its first grunt spawns immediately,
        // while the enemy count already shows both of the wave's enemies.
        Pad.Tap("Start Wave");
        Engine.Run(3);

        Assert.Equal("1 / 2", txtWave.text);
        Assert.Equal("2 / 2", txtEnemies.text);
        Assert.Single(Grunts());
        Assert.Equal(new Vector3(8f, 0.5f, 0f), Grunts()[0].transform.position);
        Assert.False(nextWaveButton.activeSelf);

        // The second enemy of the wave comes a second later; killing both counts them down.
        Engine.Run(60);
        Assert.Equal(2, Grunts().Count);
        KillAll();
        Engine.Run(10);
        Assert.Empty(Grunts());
        Assert.Equal("0 / 2", txtEnemies.text);
        Assert.False(exit.activeSelf);

        // In the four seconds before the second wave is due (at 10 s), its button shows what an
        // early call pays, less as the time runs out.
        Engine.Run(60 * 5 + 30);
        Assert.True(nextWaveButton.activeSelf);
        Assert.True(horde.nextWaveAvailable);
        // The text is '+' followed by the amount. Any multiple of 5 from 5 up to the wave's 50 is
        // accepted, because the amount shrinks as the window runs out.
        int pay = int.Parse(txtNextWaveScrap.text.TrimStart('+'));
        Assert.InRange(pay, 5, 50);
        Assert.Equal(0, pay % 5);

        Pad.Tap("Start Wave");
        Engine.Run(3);
        // The early call adds the shown amount to the 100 starting scrap.
        Assert.Equal(100 + pay, GameController.instance.GetScrap());
        Assert.Equal("2 / 2", txtWave.text);
        Assert.Single(Grunts());

        // The last wave killed opens the level's exit.
        KillAll();
        Engine.Run(10);
        Assert.True(exit.activeSelf);
    }

    [Fact]
    public void AWaveCalledWhileTheFirstIsStillSpawningKeepsTheExitClosedUntilItsOwnEnemyIsKilled()
    {
        // Wave one's second grunt comes at 8 s; wave two's only grunt comes 3 s into its wave.
        // Wave two is called at 7 s. After 1.5 s more, the two living grunts are both wave one's
        // (8 s has passed, 3 s has not). Killing them leaves the exit shut, and the 2 s wait
        // brings wave two's grunt.
        BuildLevel(nextWaveAvailable: true, lastOfFirstWave: 8f, secondWaveGrunt: 3f);
        Pad.Tap("Start Wave");
        Engine.Run(60 * 7);
        Assert.True(nextWaveButton.activeSelf);

        Pad.Tap("Start Wave");
        Engine.Run(60 + 30);
        Assert.Equal("2 / 2", txtWave.text);
        Assert.Equal(2, Grunts().Count);
        KillAll();
        Engine.Run(10);
        Assert.Empty(Grunts());
        Assert.False(exit.activeSelf);

        Engine.Run(60 * 2);
        Assert.Single(Grunts());
        KillAll();
        Engine.Run(10);
        Assert.True(exit.activeSelf);
    }
}
