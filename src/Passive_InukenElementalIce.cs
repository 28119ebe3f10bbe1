/*
 * Turns skill 1 into a cast that lays a row of ice walls in front of the actor and removes them
 * after a set time. PreModifySkill_1 makes the skill's own hitbox deal ice damage. ModifySkill_1
 * kills any walls still standing, fixes the start point and arms the sequence. ConstantPassive
 * then spawns one wall per delay through SpawnIceWall until the prefab list is used up.
 * PostConstantPassive ages each wall and, once no tracked wall is still inside its lifetime,
 * clears the three parallel lists and drops the active flag.
 */
using System.Collections.Generic;
using UnityEngine;

public class Passive_InukenElementalIce : MonoBehaviour, IDogPassive
{
    public int icePointsInflicted = 5;
    public List<Actor> iceWallPrefab;
    public Transform leftSpawn;
    public Transform rightSpawn;
    public float iceWallHP;
    public float timeToLive;
    /// <summary>
    /// Parallel to iceWallTracker: entry i holds the seconds wall i has lived, or -1 once it has
    /// been sent its kill.
    /// </summary>
    List<float> timeToLiveCounter;
    public float spawnDelay;
    public float inbetweenSpawnDelay;
    float currentSpawnDelay;
    public float xSeparation;
    /// <summary>
    /// Index of the next prefab to spawn and also the wall's place in the row; ModifySkill_1 resets
    /// it to 0 before any spawn uses it.
    /// </summary>
    int spawnIndex = -1;
    float spawnDelayCounter;
    bool spawn;

    Actor actor;
    ActorCharacterBehaviour characterBehaviour;
    DogPassiveHandler dph;

    private List<Actor> iceWallTracker;
    /// <summary>
    /// Filled and cleared in step with iceWallTracker, one entry per spawned wall.
    /// </summary>
    private List<Hitbox> iceWallHitboxes;

    bool active;

    Vector3 originalPoint;

    /// <summary>
    /// The skill-1 attack that each wall's hitbox takes its damage, hit stun and knockback from.
    /// </summary>
    Attack atk;

    void OnEnable()
    {
        dph = GetComponentInParent<DogPassiveHandler>();
    }

    public void Construct(Actor actor, ActorCharacterBehaviour characterBehaviour)
    {
        this.actor = actor;
        this.characterBehaviour = characterBehaviour;

        iceWallTracker = new List<Actor>();
        timeToLiveCounter = new List<float>();
        iceWallHitboxes = new List<Hitbox>();
    }

    public void OneTimePassive()
    {

    }

    public void ConditionalPassive()
    {

    }

    public void ConstantPassive()
    {
        // The first wall waits spawnDelay and later ones wait inbetweenSpawnDelay, since
        // SpawnIceWall swaps currentSpawnDelay after each spawn.
        if (spawn)
        {
            spawnDelayCounter += Time.deltaTime;

            if (spawnDelayCounter >= currentSpawnDelay)
            {
                SpawnIceWall();
            }
        }
    }

    void SpawnIceWall()
    {
        Actor iceWall = Instantiate(iceWallPrefab[spawnIndex]);
        iceWall.MaxHP = iceWallHP;
        iceWall.MaxOutHP();
        iceWall.faction = actor.faction;

        // The two facing flags are checked separately. The one that is set moves the wall away
        // from originalPoint by xSeparation per index, so with xSeparation 2 the walls sit 0, 2
        // and 4 units out. Y is fixed at 0 and Z comes from the matching spawn point.
        if (characterBehaviour.facingLeft)
        {
            iceWall.transform.position = new Vector3(originalPoint.x - (xSeparation * spawnIndex), 0, leftSpawn.position.z);
            // Only the visual child is mirrored, so left-facing walls face the other way.
            iceWall.visualObject.transform.localScale = new Vector3(-1f, 1f, 1f);
        }

        if (characterBehaviour.facingRight)
        {
            iceWall.transform.position = new Vector3(originalPoint.x + (xSeparation * spawnIndex), 0, rightSpawn.position.z);
        }

        iceWallTracker.Add(iceWall);
        timeToLiveCounter.Add(0f);

        Hitbox iceWallHB = iceWall.GetComponentInChildren<Hitbox>();
        iceWallHB.signature = actor;
        iceWallHB.faction = actor.faction;

        // The divisor 3 - spawnIndex is 3, 2 and 1 for indexes 0, 1 and 2, so later walls hit
        // harder: with atk.damage 60 the walls deal 10, 15 and 30. The ice points use integer
        // division, so the default 5 gives 1, 2 and 5.
        iceWallHB.damage = atk.damage / (3 - spawnIndex) / 2f;
        iceWallHB.hitStun = atk.hitStun;
        iceWallHB.knockback = atk.knockback / (3 - spawnIndex);
        iceWallHB.attackProperties.icePoints = icePointsInflicted / (3 - spawnIndex);

        iceWallHitboxes.Add(iceWallHB);

        // The index advances before the count check, so the sequence stops right after the last
        // prefab is spawned.
        spawnIndex++;
        spawnDelayCounter = 0f;
        currentSpawnDelay = inbetweenSpawnDelay;

        if (spawnIndex >= iceWallPrefab.Count)
        {
            spawn = false;
        }

        // Set on the first spawn so that PostConstantPassive starts aging the walls.
        active = true;
    }

    public void PostConstantPassive(float deltaTime)
    {
        if (active)
        {
            // Stays true only if no tracked wall is still inside its lifetime this frame.
            bool finish = true;


            if (iceWallTracker != null)
            {
                // A timeToLive of -1 means walls never expire here; the lists are then kept while
                // any wall lives, so a new cast can still kill them.
                if (timeToLive != -1)
                {
                    for (int i = 0; i < iceWallTracker.Count; i++)
                    {
                        // A destroyed wall compares equal to null under Unity's object equality,
                        // so it neither ages nor keeps the lists open.
                        if (iceWallTracker[i] != null)
                        {
                            timeToLiveCounter[i] += deltaTime;
                            if (timeToLiveCounter[i] >= timeToLive)
                            {
                                // The very large final damage is how the wall is removed.
                                // Resetting the counter to -1 means a wall that still exists
                                // afterwards needs 1 + timeToLive more seconds before it is hit
                                // again.
                                iceWallTracker[i].TakeFinalDamage(100000f, false, null);
                                timeToLiveCounter[i] = -1;
                            }
                            else
                            {
                                finish = false;
                            }
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < iceWallTracker.Count; i++)
                    {
                        if (iceWallTracker[i] != null)
                        {
                            finish = false;
                        }
                    }
                }
            }


            // Clearing all three lists together keeps their indexes aligned for the next cast.
            if (finish)
            {
                iceWallTracker.Clear();
                timeToLiveCounter.Clear();
                iceWallHitboxes.Clear();

                active = false;
            }
        }
    }

    public void ConstantFixedPassive()
    {

    }

    public void PostConstantFixedPassive()
    {

    }

    public void ConstantLatePassive()
    {

    }

    public void PostConstantLatePassive()
    {

    }

    public void AtBuild(TowerDefTowerDatabase.Towers towerId)
    {

    }

    public void EnterRow()
    {

    }

    public void ExitRow()
    {

    }

    public void AtHP5()
    {

    }

    public void AtSP1()
    {

    }

    public void AtTakeDamage(float dmg, AttackProperties attackProperties)
    {

    }

    public void PreModifySkill_1(Attack attack)
    {
        // The cast's own hitbox becomes ice-typed and carries the full icePointsInflicted, while
        // the walls get only a share of it.
        attack.hitbox.damageType = Global.DamageType.ice;
        attack.hitbox.attackProperties.icePoints = icePointsInflicted;
    }

    public void PreModifySkill_2(Attack attack)
    {

    }

    public void PreModifySkill_3(Attack attack)
    {

    }

    public void PreModifySkill_4(Attack attack)
    {

    }

    public void PreModifySkill_4Stance(Counter counter)
    {

    }

    public void ModifySkill_1(Attack attack)
    {
        // A new cast first removes every wall left from the last one. The null check covers a call
        // made before Construct has built the lists.
        if (iceWallTracker != null)
        {
            for (int i = 0; i < iceWallTracker.Count; i++)
            {
                if (iceWallTracker[i] != null)
                {
                    iceWallTracker[i].TakeFinalDamage(100000f, false, null);
                }
            }

            iceWallTracker.Clear();
            timeToLiveCounter.Clear();
            iceWallHitboxes.Clear();
        }

        // originalPoint is fixed here, so walls spawned later still line up from where the cast
        // began, even if the actor moves.
        if (characterBehaviour.facingLeft)
        {
            originalPoint = leftSpawn.position;
        }

        if (characterBehaviour.facingRight)
        {
            originalPoint = rightSpawn.position;
        }

        spawn = true;
        spawnIndex = 0;
        spawnDelayCounter = 0f;
        currentSpawnDelay = spawnDelay;


        // Kept so that SpawnIceWall can scale each wall's hitbox from this attack's values.
        atk = attack;
    }

    public void ModifySkill_2(Attack attack)
    {

    }

    public void ModifySkill_3(Attack attack)
    {

    }

    public void ModifySkill_4(Attack attack)
    {

    }

    public void ModifySkill_4Stance(Counter counter)
    {

    }

    public void ModifyBasicAttack(Attack attack)
    {

    }

    public void ModifyBlock()
    {

    }

    public void ModifyThrow()
    {

    }

    public bool IsActive()
    {
        return active;
    }

    public void ClearPassive()
    {

    }
}
