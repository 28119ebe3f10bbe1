/*
 * Serializable data for enemy waves. Each EnemyWave holds its timing settings, the spawns it
 * releases and the GameObjects to switch on at each wave stage, and fields hidden from the
 * inspector carry runtime counters and flags. EnemySpawn pairs a character with a spawn point and
 * a list of spawn times.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class EnemyWave
{
    [HideInInspector]
    public float waveTimeCounter;
    [HideInInspector]
    public bool started;

    public float waveInitialTime;

    public float nextWavePreTime;
    public bool startTimerAtLastEnemy;
    public bool startUntilPressStart;
    public bool cannotBeCalledManually;
    [HideInInspector]
    public float nextWavePreTimeCounter;
    public int scrapAtNextWavePreTime = 50;

    public EnemySpawn[] enemiesSpawns;

    [Header("Activation objects")]
    public List<GameObject> objectsToActivateAtPreWait;
    public List<GameObject> objectsToActivateAtWaveStart;
    public List<GameObject> objectsToActivateAtWaveEnd;
    public List<GameObject> objectsToActivateOnWaveKilled;

    [HideInInspector]
    public bool done;
}

[System.Serializable]
public class EnemySpawn
{
    public ActorCharacterBehaviour character;
    public Transform spawnPoint;
    public float[] spawnTime;

    [HideInInspector]
    public List<bool> spawned;
}
