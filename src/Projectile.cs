/*
 * Moves a projectile for one faction, deals damage through a child Hitbox and spawns pooled
 * effects when it starts, hits, reaches its range or lands. A spawner calls SetValues to set
 * damage, range, speed and aim, and SetValues can also create up to four copies offset by lane.
 * OnEnable resets the flight state, restarts those copies at the origin and registers with
 * TrackerProjectile, whose Update calls UpdateMe every frame. UpdateMe hands hits to ProjectileHit
 * for chaining or piercing and otherwise calls MoveProjectile. DisableProjectile ends a flight by
 * deactivating the object so it can be enabled again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Projectile : MonoBehaviour
{
    public Global.Factions faction;
    public GameObject graphic;
    public SpriteRenderer sprite;
    public Vector3 direction;

    [Header("Projectile properties")]
    public float damage;
    public float range;

    public float speed;
    public int piercingCount;

    public int chaining;

    public float chainingDistance;

    [Header("Projectile effects")]
    [Tooltip("Object created when the projectile appears")]
    public GameObject effectOnStart;

    /// <summary>
    /// Set once effectOnStart has been spawned during the current flight; OnEnable clears it so
    /// each enable gets one start effect.
    /// </summary>
    private bool startEffectOn;
    [Tooltip("Object created when the projectile hits a target")]
    public GameObject effectOnHit;

    public GameObject extraEffectOnHit;

    [Tooltip("Object created when the projectile reaches maximum distance")]
    public GameObject effectOnRange;

    [Tooltip("Object created when the projectile touches the ground, only works with parabolic movement")]
    public GameObject effectOnTerrainImpact;

    [Header("Movement properties")]
    public projectileMovement movementType;

    [Serializable]
    public enum projectileMovement
    {
        linear, parabolic, bouncing
    };

    public float maxHeight;
    public bool forceMaxHeight;
    public float bounceFrequency;

    public bool compensateForTargetMovement;
    private Vector3 prevPos;
    [Tooltip("Forces an aiming error, measured in tiles")]
    public Vector2Int minAimError;

    public Vector2Int maxAimError;
    public bool aimAtChest;

    [Header("Extra projectiles")]
    public Projectile sideProjectiles;
    public Projectile sideSideProjectiles;
    /// <summary>
    /// Copies created in SetValues: 1 and 2 sit one lane to either side (sideProjectiles), and 3
    /// and 4 sit two lanes to either side (sideSideProjectiles). Each stays null when the current
    /// lane leaves no room on that side.
    /// </summary>
    private Projectile side1Projectile;
    private Projectile side2Projectile;
    private Projectile side3Projectile;
    private Projectile side4Projectile;
    /// <summary>
    /// Remaining sideways z shift for a copy. MoveProjectile slides toward it and then sets it to 0
    /// so the slide happens once.
    /// </summary>
    private float zPosOffset;
    /// <summary>
    /// Spawn position captured in OnEnable. It is the base for the z slide and for the progress
    /// toward a targeted point.
    /// </summary>
    private Vector3 pointOfOrigin;

    /// <summary>
    /// Range as it was before SetValues compensated for target movement. The unforced parabolic arc
    /// scales its height by range / maxRange, so shorter compensated shots fly lower.
    /// </summary>
    public float maxRange { get; set; }
    /// <summary>
    /// Running total for the z slide. MoveProjectile divides it by zPosOffset to get the lerp
    /// fraction.
    /// </summary>
    private float zMovement;

    [Header("Other properties and effects")]
    public GameObject[] unparentOnDisable;

    public bool destroyOnDisable;

    /// <summary>
    /// Chain hits left in this flight. OnEnable resets it from chaining, and ProjectileHit counts
    /// it down.
    /// </summary>
    private int chainCount;
    private Hitbox hitbox;

    /// <summary>
    /// Caches the child Hitbox and copies piercingCount onto it. enemiesHit is allocated only when
    /// chaining is positive, which is the only case where UpdateMe and ChainProjectile read it.
    /// </summary>
    private void Awake()
    {
        hitbox = GetComponentInChildren<Hitbox>();

        if (chaining > 0)
        {
            enemiesHit = new List<GameObject>();
        }

        hitbox.piercing = piercingCount;
    }

    /// <summary>
    /// Distance covered since enable or since the last chain jump, compared against range.
    /// ChainProjectile resets it so range applies to each leg separately.
    /// </summary>
    private float distanceTravelled;
    private List<GameObject> enemiesHit;

    public LayerMask mask;
    private float chainAngle;
    private Vector3 dir;
    private RaycastHit rayHit;
    /// <summary>
    /// (-1,-1) means no grid target. MoveProjectile then flies along direction; any other value
    /// switches it to targeted movement toward trueTargetGridCoords.
    /// </summary>
    public Vector2 targetCoords = Vector2.one * -1;
    private Actor possibleTarget;

    private int RaysToShoot = 32;

    /// <summary>
    /// World position of targetCoords plus a random x jitter, written at the end of SetValues and
    /// read in OnEnable and MoveProjectile.
    /// </summary>
    private Vector3 trueTargetGridCoords;
    public float xVariance;

    /// <summary>
    /// Resets all per-flight state so an instance deactivated by DisableProjectile can fly again.
    /// It must also re-register with TrackerProjectile, because the tracker drops inactive
    /// projectiles.
    /// </summary>
    private void OnEnable()
    {
        grounded = false;
        groundedEffectSpawned = false;
        chainCount = chaining;
        distanceTravelled = 0f;
        if (chaining > 0)
        {
            enemiesHit.Clear();
        }

        hitbox.hit = false;
        hitbox.durationFrames = 99999;
        hitbox.gameObject.SetActive(true);
        pointOfOrigin = transform.position;
        // With a grid target, range and targetDirection are derived from trueTargetGridCoords.
        // These values come from the last SetValues, so they apply only on an enable that follows
        // that call.
        if (targetCoords != Vector2.one * -1)
        {
            range = Vector3.Distance(trueTargetGridCoords, pointOfOrigin);
            targetDirection = (trueTargetGridCoords - pointOfOrigin).normalized;
        }
        if (sprite != null)
        {
            // The draw order is taken from the grid row (y) under the current position, so
            // projectiles in nearer rows draw over farther ones.
            sprite.sortingOrder = LevelLaneCoords.instance.UpdateSpriteOrder((int) GridSystem.instance.CheckGridCoords(transform.position).y);
        }
        startEffectOn = false;
        prevPos = transform.position;
        
        
        // The copies were created in SetValues; here they are moved back to the new origin and
        // enabled alongside this projectile.
        if (side1Projectile != null)
        {
            side1Projectile.transform.position = pointOfOrigin;
            side1Projectile.gameObject.SetActive(true);
        }
        if (side2Projectile != null)
        {
            side2Projectile.transform.position = pointOfOrigin;
            side2Projectile.gameObject.SetActive(true);
        }
        if (side3Projectile != null)
        {
            side3Projectile.transform.position = pointOfOrigin;
            side3Projectile.gameObject.SetActive(true);
        }
        if (side4Projectile != null)
        {
            side4Projectile.transform.position = pointOfOrigin;
            side4Projectile.gameObject.SetActive(true);
        }
        TrackerProjectile.instance.AddProjectile(this);
    }
    
    /// <summary>
    /// A dmg of 0 keeps the damage already set on the projectile and its hitbox. A null
    /// possibleTarget leaves direction unchanged, which is how the copies keep the direction
    /// assigned just before their own call.
    /// </summary>
    public void SetValues(Global.Factions faction, float dmg, Global.DamageType dmgType, float range, float speed,
        Actor possibleTarget = null, float zPosOffset = 0f)
    {
        // Repeats Awake's setup for a call that arrives before Awake has run on this object.
        if (hitbox == null)
        {
            hitbox = GetComponentInChildren<Hitbox>();

            if (chaining > 0)
            {
                enemiesHit = new List<GameObject>();
            }

            hitbox.piercing = piercingCount;
        }
        this.faction = faction;
        if (dmg != 0)
        {
            damage = dmg;
        }

        this.range = range;
        this.speed = speed;

        hitbox.faction = faction;
        if (dmg != 0)
        {
            hitbox.damage = dmg;
        }

        hitbox.damageType = dmgType;
        hitbox.piercing = piercingCount;

        this.possibleTarget = possibleTarget;
        // chaining is compared with >= 0, so any non-negative chaining value lets a given target
        // set a straight direction from this position to the target.
        if (chaining >= 0 && possibleTarget != null)
        {
            direction = new Vector3(possibleTarget.transform.position.x - transform.position.x,
                possibleTarget.transform.position.y - transform.position.y,
                possibleTarget.transform.position.z - transform.position.z).normalized;
        }

        if (compensateForTargetMovement)
        {
            if (possibleTarget != null)
            {
                maxRange = range;
                // Only the x gap counts. Example with a character target: gap 10, speed 8 and
                // runSpeed 2 give 10 / (8 + 2) * 8 = 8, which is how far this projectile travels
                // before meeting a target closing at runSpeed.
                this.range = Mathf.Abs(possibleTarget.transform.position.x - transform.position.x);
                var character = possibleTarget.gameObject.GetComponent<ActorCharacterBehaviour>();
                if (character != null)
                {
                    this.range = (this.range / (speed + character.runSpeed)) * speed;
                    targetCoords = character.actor.gridCoords;
                }
                else
                {
                    // A target without ActorCharacterBehaviour has no runSpeed to use, so the
                    // flight is simply lengthened by 2 past its x gap.
                    this.range += 2;
                }

                if (minAimError != Vector2Int.zero || maxAimError != Vector2Int.zero)
                {
                    // The integer Random.Range excludes its upper bound, so the + 1 makes
                    // maxAimError reachable. Example: min (-1,0) and max (1,0) shift x by -1, 0 or
                    // 1 tiles.
                    Vector2Int aimError = new Vector2Int(UnityEngine.Random.Range(minAimError.x, maxAimError.x + 1),
                        UnityEngine.Random.Range(minAimError.y, maxAimError.y + 1));
                    targetCoords = new Vector2(targetCoords.x + aimError.x, targetCoords.y + aimError.y);
                }

            }
            else
            {
                // Without a target actor, range comes from the x gap to the preset targetCoords.
                this.range = Mathf.Abs(GridSystem.instance.TrueCoords(targetCoords).x - transform.position.x);
            }
        }

        this.zPosOffset = zPosOffset;
        int currentLane = LevelLaneCoords.instance.CheckWhatLane(transform.position.z);
        // This is the highest lane index. Example with five lanes: indices 0 to 4 give maxLanes 4,
        // so a shot from lane 4 gets no + offset copy and a shot from lane 0 gets no − offset
        // copy.
        int maxLanes = LevelLaneCoords.instance.laneCoords.Length - 1;


        if (sideProjectiles != null)
        {
            if (currentLane < maxLanes)
            {
                // Copies receive the range parameter, not the compensated this.range, and null as
                // their target, so their direction stays the one copied here.
                side1Projectile = Instantiate(sideProjectiles);
                side1Projectile.pointOfOrigin = transform.position;
                side1Projectile.transform.position = transform.position;
                Projectile side1Comp = side1Projectile.GetComponent<Projectile>();
                side1Comp.direction = direction;
                side1Comp.SetValues(faction, damage, hitbox.damageType, range, speed, null,
                    GridSystem.instance.squareSize.y);
            }

            if (currentLane > 0)
            {
                side2Projectile = Instantiate(sideProjectiles);
                side2Projectile.pointOfOrigin = transform.position;
                side2Projectile.transform.position = transform.position;
                Projectile side2Comp = side2Projectile.GetComponent<Projectile>();
                side2Comp.direction = direction;
                side2Comp.SetValues(faction, damage, hitbox.damageType, range, speed, null,
                    -GridSystem.instance.squareSize.y);
            }
        }
        if (sideSideProjectiles != null)
        {
            // Copies two lanes away need two lanes of room, so the index must be below maxLanes −
            // 1 or above 1.
            if (currentLane < maxLanes - 1)
            {
                side3Projectile = Instantiate(sideSideProjectiles);
                side3Projectile.pointOfOrigin = transform.position;
                side3Projectile.transform.position = transform.position;
                Projectile side3Comp = side3Projectile.GetComponent<Projectile>();
                side3Comp.direction = direction;
                side3Comp.SetValues(faction, damage, hitbox.damageType, range, speed, null,
                    GridSystem.instance.squareSize.y * 2f);
            }
            if (currentLane > 1)
            {
                side4Projectile = Instantiate(sideSideProjectiles);
                side4Projectile.pointOfOrigin = transform.position;
                side4Projectile.transform.position = transform.position;
                Projectile side4Comp = side4Projectile.GetComponent<Projectile>();
                side4Comp.direction = direction;
                side4Comp.SetValues(faction, damage, hitbox.damageType, range, speed, null,
                    -GridSystem.instance.squareSize.y * 2f);
            }
        }

        trueTargetGridCoords = GridSystem.instance.TrueCoords(targetCoords);
        // xVariance scatters the landing point evenly within ±xVariance on x only.
        trueTargetGridCoords = new Vector3(trueTargetGridCoords.x + UnityEngine.Random.Range(-xVariance, xVariance), trueTargetGridCoords.y, trueTargetGridCoords.z);
    }

    /// <summary>
    /// Mirrors just the graphic child; the movement direction is not changed.
    /// </summary>
    public void FaceLeft()
    {
        if (graphic != null)
        {
            graphic.transform.localScale = new Vector3(-1f, 1f, 1f);
        }
    }

    public void FaceRight()
    {
        if (graphic != null)
        {
            graphic.transform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Runs the flight in order: pause gate, one start effect, landing from the previous frame, hit
    /// handling, then movement. Movement is skipped once something in this frame has disabled the
    /// object.
    /// </summary>
    public void UpdateMe()
    {
        if (GeneralGameController.instance.IsPaused() || GeneralGameController.instance.IsPseudoPaused() || GeneralGameController.instance.IsRealTimePause())
        {
            return;
        }

        if (effectOnStart != null && !startEffectOn)
        {
            CreateEffect(effectOnStart);
            startEffectOn = true;
        }
        
        // Landing is noticed one frame after y drops below 0: that frame spawns the impact effect
        // and sets this flag, and the next call destroys the object.
        if (grounded)
        {
            grounded = false;
            Destroy(gameObject);
            return;
        }

        if (transform.position.y < 0f)
        {
            if (effectOnTerrainImpact != null)
            {
                transform.rotation = Quaternion.identity;
                var obj = CreateEffect(effectOnTerrainImpact);
                var objHitbox = obj.GetComponentInChildren<Hitbox>();
                if (objHitbox != null)
                {
                    objHitbox.faction = faction;
                }
            }

            // Keeps DisableProjectile from spawning effectOnTerrainImpact a second time.
            groundedEffectSpawned = true;
            grounded = true;
        }
        
        if (hitbox.hit)
        {
            if (chainCount > 0)
            {
                // A hit on an enemy this chain has already struck is discarded by clearing the
                // hitbox flags, so the projectile flies on.
                if (!enemiesHit.Contains(hitbox.hittedObject))
                {
                    ProjectileHit();
                }
                else
                {
                    hitbox.hit = false;
                    hitbox.hittedObject = null;
                }
            }
            else
            {
                ProjectileHit();
            }
        }
        else
        {
            // If the hitbox object has been deactivated without a hit being reported, the flight
            // ends with the hit effects as if it had struck.
            if (!hitbox.gameObject.activeInHierarchy)
            {
                if (effectOnHit != null)
                {
                    CreateEffect(effectOnHit);
                }

                if (extraEffectOnHit != null)
                {
                    CreateHitboxEffect(extraEffectOnHit);
                }

                DisableProjectile();
                return;
            }
        }

        if (gameObject.activeInHierarchy)
        {
            // The step is speed * deltaTime; for example, speed 10 at 0.02 s per frame moves 0.2
            // units.
            float distance = speed * Time.deltaTime;
            MoveProjectile(distance);
            prevPos = transform.position;
        }
    }

    /// <summary>
    /// Spawns the hit effects, then decides whether the flight goes on. With chaining 3, the first
    /// and second hits chain onward and the third disables the projectile, so there are exactly
    /// chaining hits in all.
    /// </summary>
    private void ProjectileHit()
    {
        if (effectOnHit != null)
        {
            CreateEffect(effectOnHit);
        }

        if (extraEffectOnHit != null)
        {
            CreateHitboxEffect(extraEffectOnHit);
        }

        if (chainCount > 0)
        {
            chainCount--;
            if (chainCount <= 0)
            {
                DisableProjectile();
            }
            else
            {
                ChainProjectile();
            }
        }
        else
        {
            // A piercingCount of 0 ends the flight on the first hit. A positive piercingCount
            // rearms the hitbox until hitbox.hitCount exceeds it. A negative piercingCount skips
            // that check, so hits alone do not end the flight here.
            if (piercingCount == 0)
            {
                DisableProjectile();
            }
            else
            {
                hitbox.hit = false;
                hitbox.hittedObject = null;
                if (hitbox.hitCount > piercingCount && piercingCount >= 0)
                {
                    DisableProjectile();
                }
            }
        }
    }

    /// <summary>
    /// Adds dist to distanceTravelled, then moves either along direction (no target) or along
    /// targetDirection (grid target). It ends by overriding y for parabolic or bouncing movement.
    /// </summary>
    private void MoveProjectile(float dist)
    {
        distanceTravelled += dist;

        if (targetCoords == Vector2.one * -1)
        {
            //normal movement
            if (aimAtChest)
            {
                // Translate works in local space, so direction is read relative to the current
                // rotation. Without aimAtChest the y part is dropped and the shot stays level.
                transform.Translate(new Vector3(direction.x, direction.y, direction.z) * dist);
            }
            else
            {
                transform.Translate(new Vector3(direction.x, 0, direction.z) * dist);
            }
            // Parabolic shots ignore range here; they end when they reach the ground or hit
            // something.
            if (distanceTravelled >= range && movementType != projectileMovement.parabolic)
            {
                if (effectOnRange != null)
                {
                    CreateEffect(effectOnRange);
                }

                DisableProjectile();
            }

            //projectile offset for ship like attacks
            if (zPosOffset != 0)
            {
                // Because zMovement grows by |zPosOffset| per unit of speed·time, the fraction a
                // grows by speed * deltaTime whatever the offset size. Example: speed 4 at 0.1 s
                // per frame gives a = 0.4, 0.8, 1.2, so the snap happens on the third frame.
                zMovement += speed * Time.deltaTime * Mathf.Abs(zPosOffset);
                float a = Mathf.Abs(zMovement / zPosOffset);
                transform.position = Vector3.Lerp(new Vector3(transform.position.x, transform.position.y, pointOfOrigin.z), new Vector3(transform.position.x, transform.position.y, pointOfOrigin.z + zPosOffset), a);
                if (a > 1f)
                {
                    transform.position = new Vector3(transform.position.x, transform.position.y,
                        pointOfOrigin.z + zPosOffset);
                    zPosOffset = 0f;
                }
            }
        }
        else
        {
            //targeted movement
            float perc = (distanceTravelled / Vector3.Distance(pointOfOrigin, new Vector3(trueTargetGridCoords.x, pointOfOrigin.y, trueTargetGridCoords.z)));
            // perc measures progress against the horizontal distance to the target, because the
            // target's y is replaced by the origin's y. targetDirection moves the projectile in
            // world space.
            transform.position += targetDirection * dist;
            if (movementType == projectileMovement.parabolic)
            {
                // A targeted arc ends where it comes down to y 0, so it plays its hit effects
                // there even when nothing was struck.
                if (transform.position.y <= 0)
                {
                    if (effectOnHit != null)
                    {
                        CreateEffect(effectOnHit);
                    }

                    if (extraEffectOnHit != null)
                    {
                        CreateHitboxEffect(extraEffectOnHit);
                    }

                    DisableProjectile();
                    return;
                }
            }
            else
            {
                if (perc >= 1)
                {
                    DisableProjectile();
                }
            }
        }

        if (movementType == projectileMovement.parabolic)
        {
            {
                // The height is 1 + sin(d / range · π) · h, which peaks at half the range.
                // Example: maxHeight 3, range 5 and maxRange 10 give h = 1.5, so the unforced arc
                // reaches y 2.5 at d 2.5.
                if (distanceTravelled < range)
                {
                    if (forceMaxHeight)
                    {
                        transform.position = new Vector3(transform.position.x,
                            1f + Mathf.Sin(distanceTravelled / range * Mathf.PI) * maxHeight, transform.position.z);
                    }
                    else
                    {
                        transform.position = new Vector3(transform.position.x,
                            1f + Mathf.Sin(distanceTravelled / range * Mathf.PI) * (maxHeight * (range / maxRange)),
                            transform.position.z);
                    }

                    // yTerminal keeps the last per-step drop (positive while descending), so past
                    // range the projectile keeps falling at that rate until it reaches the ground.
                    yTerminal = prevYPos - transform.position.y;
                    prevYPos = transform.position.y;
                }
                else
                {
                    transform.position = new Vector3(transform.position.x, transform.position.y-yTerminal, transform.position.z);
                }
            }
        }

        if (movementType == projectileMovement.bouncing)
        {
            // |cos| touches 0 every 1/bounceFrequency units and starts at maxHeight. Example: a
            // frequency of 0.5 lands at d 1, 3 and 5. With a non-negative maxHeight, y stays at or
            // above 0, so the y < 0 landing check does not fire.
            transform.position = new Vector3(transform.position.x, Mathf.Abs(Mathf.Cos(distanceTravelled * bounceFrequency * Mathf.PI) * maxHeight), transform.position.z);
        }
        
    }

    /// <summary>
    /// Records the struck object and jumps the projectile to it. It then aims at the nearest
    /// hostile collider within chainingDistance that has not been hit yet, or disables the
    /// projectile if there is none.
    /// </summary>
    private void ChainProjectile()
    {
        bool chained = false;
        enemiesHit.Add(hitbox.hittedObject);
        if (hitbox.hittedObject != null)
        {
            transform.position = hitbox.hittedObject.transform.position;
        }

        float minDist = 1000f;
        int curRay = -1;

        // The near-zero cast length makes this an overlap test within the radius. Colliders
        // already inside the sphere report distance 0, so among those the first one in the array
        // wins under the strict < below.
        var hits = Physics.SphereCastAll(transform.position, chainingDistance, Vector3.right, 0.01f, mask, QueryTriggerInteraction.Collide);

        for (int i = 0; i < hits.Length; i++)
        {
            Hurtbox hurtbox = hits[i].collider.gameObject.GetComponent<Hurtbox>();
            BlockBox block = hits[i].collider.gameObject.GetComponent<BlockBox>();

            // A collider qualifies when its faction differs from this projectile's faction or when
            // either side is neutral.
            if (hurtbox != null && (hurtbox.faction != faction || faction == Global.Factions.neutral || hurtbox.faction == Global.Factions.neutral) ||
                block != null && (block.faction != faction || faction == Global.Factions.neutral || block.faction == Global.Factions.neutral))
            {
                if (!enemiesHit.Contains(hits[i].collider.gameObject))

                    if (hits[i].distance < minDist)
                    {
                        curRay = i;
                        minDist = hits[i].distance;
                    }
            }
        }

        if (curRay != -1)
        {
            direction = new Vector3(
                hits[curRay].collider.gameObject.transform.position.x - transform.position.x,
                hits[curRay].collider.gameObject.transform.position.y - transform.position.y,
                hits[curRay].collider.gameObject.transform.position.z - transform.position.z).normalized;

            // Resetting distance and the hit flag gives the new leg a full range and lets the
            // hitbox report again.
            distanceTravelled = 0f;
            hitbox.hit = false;
            chained = true;
        }

        if (!chained)
        {
            DisableProjectile();
        }
    }


    /// <summary>
    /// Places a pooled effect at the projectile's position and rotation and returns it, so callers
    /// can set the faction on its hitbox.
    /// </summary>
    private GameObject CreateEffect(GameObject effect)
    {
        GameObject effectObj = EffectsPool.instance.GetEffect(effect);
        effectObj.transform.position = transform.position;
        effectObj.transform.rotation = transform.rotation;
        effectObj.SetActive(true);
        return effectObj;
    }

    /// <summary>
    /// Copies only the position, not the rotation, and gives every child Hitbox this projectile's
    /// faction.
    /// </summary>
    public void CreateHitboxEffect(GameObject effect)
    {
        GameObject effectObj = EffectsPool.instance.GetEffect(effect);
        effectObj.transform.position = transform.position;

        Hitbox[] e = effectObj.GetComponentsInChildren<Hitbox>();

        if (e != null && e.Length > 0)
        {
            for (int i = 0; i < e.Length; i++)
            {
                e[i].faction = faction;
            }
        }

        effectObj.SetActive(true);
    }

    /// <summary>
    /// grounded defers destruction by one UpdateMe call; groundedEffectSpawned stops a second
    /// terrain-impact effect from DisableProjectile.
    /// </summary>
    private bool grounded;
    private bool groundedEffectSpawned;

    /// <summary>
    /// Previous arc height and the last per-step drop, used to keep the descent going past range.
    /// </summary>
    private float prevYPos;
    private float yTerminal;

    /// <summary>
    /// Ends the flight. Destroy takes effect at the end of the frame, so the reset and
    /// SetActive(false) below still run.
    /// </summary>
    private void DisableProjectile()
    {
        // Spawns the impact effect for endings that were not a landing, unless UpdateMe already
        // spawned it.
        if (!groundedEffectSpawned && effectOnTerrainImpact != null)
        {
            transform.rotation = Quaternion.identity;
            var obj = CreateEffect(effectOnTerrainImpact);
            var objHitbox = obj.GetComponentInChildren<Hitbox>();
            if (objHitbox != null)
            {
                objHitbox.faction = faction;
            }
        }

        // Detached objects are not hidden when this object is deactivated.
        for (int i = 0; i < unparentOnDisable.Length; i++)
        {
            if (unparentOnDisable[i] != null)
            {
                unparentOnDisable[i].transform.SetParent(null);
            }
        }

        if (destroyOnDisable)
        {
            Destroy(gameObject);
        }

        // Deactivation makes TrackerProjectile drop the projectile on its next Update.
        transform.localPosition = Vector3.zero;
        transform.rotation = Quaternion.identity;

        gameObject.SetActive(false);
    }

    /// <summary>
    /// Unit vector from the origin to trueTargetGridCoords, set in OnEnable and used only for
    /// targeted movement.
    /// </summary>
    private Vector3 targetDirection;
}
