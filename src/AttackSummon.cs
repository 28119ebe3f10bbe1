/*
 * Spawns summoned characters and plain objects at listed physics frames while the attack is
 * active. FixedUpdate counts steps and gives each spawn point a countdown for its pre-spawn
 * effect. On a listed frame it instantiates the character through SpawnEnemy, or the object
 * directly, then advances that entry's index. SpawnEnemy mirrors the spawn point's projection
 * angle to the summoner's facing, sets the new character's facing and aerial state, and passes it
 * to SpawnPoint.
 */
using System.Collections.Generic;
using UnityEngine;

public class AttackSummon : MonoBehaviour
{
    ActorCharacterBehaviour character;
    public SummoningPowers[] spawns;
    public bool loop;
    int frameCounter;
    // Each spawn point's own angle. SpawnPoint reads the angle at the end of the frame, so the
    // mirrored angle stays set until the next spawn, which starts again from this one.
    Dictionary<SpawnPoint, float> originalAngles = new Dictionary<SpawnPoint, float>();

    void Awake()
    {
        character = GetComponentInParent<ActorCharacterBehaviour>();

    }

    void FixedUpdate()
    {
        frameCounter++;
        for (int i = 0; i < spawns.Length; i++)
        {
            // Starting at the entry's index skips frames already spawned. The index only grows, so
            // each listed frame spawns once.
            for (int j = spawns[i].index; j < spawns[i].spawningFrames.Length; j++)
            {
                SpawnPoint sp = spawns[i].spawnPoint.GetComponent<SpawnPoint>();
                if (sp != null)
                {
                    // Frames left until each pending spawn. With spawningFrames 10 and 20 at
                    // counter 4, the effect receives 6, then 16.
                    sp.PreSpawnEffect(spawns[i].spawningFrames[j] - frameCounter);
                }

                if (frameCounter == spawns[i].spawningFrames[j])
                {
                    if (spawns[i].character != null)
                    {
                        ActorCharacterBehaviour enemy = SpawnEnemy(spawns[i].character, spawns[i].spawnPoint).GetComponent<ActorCharacterBehaviour>();

                        if (HordeSpawner.instance != null)
                        {
                            HordeSpawner.instance.AddToEnemyList(enemy);
                        }
                    }
                    if (spawns[i].gameObjectToSpawn != null)
                    {
                        // Plain objects bypass SpawnPoint and appear at the point's position with
                        // no rotation and no facing change.
                        Instantiate(spawns[i].gameObjectToSpawn, spawns[i].spawnPoint.position, Quaternion.identity);
                    }

                    spawns[i].index++;
                }
            }
        }

    }

    /// <summary>
    /// Unity calls Reset in the editor when the component is added or reset from the inspector.
    /// </summary>
    private void Reset()
    {
        frameCounter = 0;
    }


    public GameObject SpawnEnemy(ActorCharacterBehaviour acb, Transform spawnPoint)
    {
        ActorCharacterBehaviour instancedEnemy;
        instancedEnemy = Instantiate(acb, spawnPoint.position, Quaternion.identity);
        instancedEnemy.gameObject.SetActive(true);

        SpawnPoint sp = spawnPoint.GetComponent<SpawnPoint>();
        if (sp != null)
        {
            if (!originalAngles.TryGetValue(sp, out float originalAngle))
            {
                originalAngles[sp] = originalAngle = sp.proyectionAngle;
            }
            sp.proyectionAngle = originalAngle;
            if (instancedEnemy != null)
            {
                // When the summoner faces left, the spawn angle is mirrored: 0 and 180 swap, and
                // other angles shift by 90. Each spawn mirrors from the spawn point's own angle.
                if (character.facingLeft && sp.proyectionAngle == 0)
                {
                    sp.proyectionAngle = 180;
                    instancedEnemy.FaceLeft();
                    instancedEnemy.actor.SetState(Global.ActorStates.state_aerial);
                }
                else if (character.facingLeft && sp.proyectionAngle == 180)
                {
                    sp.proyectionAngle = 0;
                    instancedEnemy.FaceRight();
                    instancedEnemy.actor.SetState(Global.ActorStates.state_aerial);
                }
                else if (character.facingLeft && sp.proyectionAngle < 90)
                {
                    sp.proyectionAngle += 90;
                    instancedEnemy.FaceLeft();
                    instancedEnemy.actor.SetState(Global.ActorStates.state_aerial);
                }
                else if (character.facingLeft && sp.proyectionAngle > 90)
                {
                    sp.proyectionAngle -= 90;
                    instancedEnemy.FaceRight();
                    instancedEnemy.actor.SetState(Global.ActorStates.state_aerial);
                }
                else if (character.facingRight && sp.proyectionAngle < 90)
                {
                    instancedEnemy.FaceRight();
                    instancedEnemy.actor.SetState(Global.ActorStates.state_aerial);
                }
                else
                {
                    instancedEnemy.FaceLeft();
                    instancedEnemy.actor.SetState(Global.ActorStates.state_aerial);
                }
            }
            // Without a SpawnPoint component, the character is still created, activated and
            // returned, but it is not mirrored or handed on.
            sp.Spawn(instancedEnemy);
        }

        return instancedEnemy.gameObject;
    }
}

[System.Serializable]
public class SummoningPowers
{
    public Transform spawnPoint;
    public ActorCharacterBehaviour character;
    public GameObject gameObjectToSpawn;
    public int[] spawningFrames;
    public int index { get; set; }
}
