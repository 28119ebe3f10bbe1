/*
 * Runs a tracked boss built from a body, spawned turrets and shields. Start builds the turret and
 * shield instances. Update, once per frame while the game is not paused and the boss is alive,
 * advances summoning, cooldowns, loss checks, the stun timer, track scrolling and turret rotation,
 * in that order. Each turret moves between three lists: turretsInControl holds inactive turrets
 * waiting to be summoned, turretsAvailable holds deployed turrets ready to act, and
 * turretsUnavaiable holds deployed turrets cooling down after an action. Outside callers use the
 * public attack methods, and each of them does nothing while the boss is stunned.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TKilla_Controller : MonoBehaviour
{
    /// <summary>
    /// The boss's own Actor. Its HP or dead flag ends Update, and each spawned turret gets it as
    /// parentActor.
    /// </summary>
    public Actor actor;
    public ActorCharacterBehaviour characterBehaviour;


    //Turrets
    //-------------------------------------------------------------------------------------------------
    [Header("Turrets")]
    public TKilla_Turret_Controller turretPrefab;
    /// <summary>
    /// Optional pooled effect played where a turret is lost. Null skips the effect.
    /// </summary>
    public GameObject turretExplosionEffect;
    /// <summary>
    /// Anchor transforms for the turrets. RotateTurret and availableRotation address indices 0 to
    /// 2, so the rotation logic expects three anchors.
    /// </summary>
    public Transform[] turretPositions;

    /// <summary>
    /// Seconds between placing consecutive turrets or shields. Both summoning paths share
    /// summonTimeIntervalsCounter.
    /// </summary>
    public float summonTimeIntervals = 0.5f;
    /// <summary>
    /// Number of grenade or rocket shots since the last forced reset that must pass before turrets
    /// in a mismatched mode are sent back to idle.
    /// </summary>
    public int minShotsPerChange;

    /// <summary>
    /// Grenade and rocket cooldowns are divided by summonCount, so later turret sets act faster.
    /// For example, 1 second on the third summon gives about 0.33 s. The reinforcement cooldown is
    /// not scaled.
    /// </summary>
    public float fireGranadesCooldown = 1;
    public float fireRocketsCooldown = 2;
    public float reinforcementsCooldown = 5;
    /// <summary>
    /// Reinforcement calls allowed between grenade or rocket shots. Each grenade or rocket shot
    /// resets summoningCountPerSession to 0.
    /// </summary>
    public int maxSummonsPerSession = 2;

    int shotsPerChangeCounter;
    int summoningCountPerSession;
    /// <summary>
    /// Incremented by every SummonTurretSet call and used as the cooldown divisor.
    /// </summary>
    int summonCount;
    /// <summary>
    /// True while no turret is deployed. It stops CheckTurretRotation.
    /// </summary>
    bool noTurrets = true;

    bool summoningTurrets;
    /// <summary>
    /// Index of the next anchor SummonTurrets fills. SummonTurretSet resets it to 0.
    /// </summary>
    int summoningTurretsIndex;
    float summonTimeIntervalsCounter;

    /// <summary>
    /// Turrets indexed by anchor slot at creation time. GetTurretInAnchor searches this array.
    /// </summary>
    TKilla_Turret_Controller[] turrets;
    public List<TKilla_Turret_Controller> turretsInControl;
    public List<TKilla_Turret_Controller> turretsAvailable;
    public List<TKilla_Turret_Controller> turretsUnavaiable;

    /// <summary>
    /// Set by the matching attack. Each flag blocks the other attack kinds until every turret has
    /// left turretsUnavaiable.
    /// </summary>
    bool shotGranade;
    bool shotRocket;
    bool shotReinforcement;

    /// <summary>
    /// Range for the random number of actions between rotations. Random.Range with ints excludes y,
    /// so (3, 6) yields 3, 4 or 5.
    /// </summary>
    public Vector2Int shotsBeforeRotations;
    int shotsForNextRotation;
    int shotsBeforeRotationsCounter;
    public float rotationTransitionTime;
    float rotationTransitionTimeCounter;
    bool rotatingTurret;

    // Turret rotation anchor points
    // 0 1 2
    int rotatingIndex;
    /// <summary>
    /// Entry i is true while turretPositions[i] holds no turret, so a turret can be moved there.
    /// </summary>
    bool[] availableRotation;
    // Rotate anchor points
    // One turret stays in place while the other two switch to it's sides
    bool oneRemaining;


    //Shields
    //-------------------------------------------------------------------------------------------------
    [Header("Shields")]
    public TKilla_Shield_Controller shieldPrefab;
    public Transform[] shieldPositions;
    /// <summary>
    /// Slot i of shieldsDisabled and shieldsAvailable refer to the same shield position, and only
    /// one of the two arrays holds a given shield at a time.
    /// </summary>
    public TKilla_Shield_Controller[] shieldsDisabled;
    public TKilla_Shield_Controller[] shieldsAvailable;
    public bool noShields = true;

    bool summoningShields;


    //Movement
    //-------------------------------------------------------------------------------------------------
    [Header("Movement")]
    public MeshRenderer meshRenderer;
    /// <summary>
    /// Index into the renderer's materials of the material whose texture offset is scrolled to
    /// animate the tracks.
    /// </summary>
    public int tracksMaterialIndex;
    public float movementMultiplier;
    private Material material;
    private float tracksOffset;


    /// <summary>
    /// Track actors. When any of them reaches 0 HP, the boss is stunned.
    /// </summary>
    public Actor[] tracks;
    public Hitbox[] tracksHitboxes;
    /// <summary>
    /// Added to a track's MaxHP on every stun it causes, so each later stun needs more damage. For
    /// example, 40 becomes 60, then 80.
    /// </summary>
    public float tracksIncreaseStunThreshold = 20;

    /// <summary>
    /// Enabled only while the boss moves, together with the track hitboxes.
    /// </summary>
    public ContinuousEnableDisable tracksActivator;
    bool tracksOn;


    //Misc
    //-------------------------------------------------------------------------------------------------
    public float stunTime = 5;
    private float stunTimeCounter;

    /// <summary>
    /// Set by TransformToLaser and cleared by LaserEnd. Stun reads it to decide how to play the
    /// tired reaction.
    /// </summary>
    public bool laserMode { get; set; }
    public bool stunned;
    public int stunCount { get; set; }
    /// <summary>
    /// Latched on the first frame the boss is dead so that DestroyAll runs only once.
    /// </summary>
    bool death;

    void Awake()
    {
        // Renderer.materials returns per-renderer instances, so scrolling this offset does not
        // affect other objects that share the material.
        material = meshRenderer.materials[tracksMaterialIndex];
    }

    /// <summary>
    /// Turrets are loaded before shields. Neither is deployed until a summon method is called.
    /// </summary>
    void Start()
    {
        LoadTurrets();
        LoadShields();
    }

    /// <summary>
    /// Creates one turret per anchor, parented to the boss, and puts each in turretsInControl.
    /// Every anchor starts free, and the first rotation threshold is rolled here.
    /// </summary>
    void LoadTurrets()
    {
        turrets = new TKilla_Turret_Controller[turretPositions.Length];

        turretsInControl = new List<TKilla_Turret_Controller>();
        turretsAvailable = new List<TKilla_Turret_Controller>();
        turretsUnavaiable = new List<TKilla_Turret_Controller>();

        for (int i = 0; i < turretPositions.Length; i++)
        {
            TKilla_Turret_Controller turret = Instantiate(turretPrefab);
            turret.actor.parentActor = actor;

            turret.transform.position = turretPositions[i].position;
            turret.transform.parent = transform;

            turret.anchor = turretPositions[i];

            turrets[i] = turret;

            turretsInControl.Add(turret);
        }

        availableRotation = new bool[] { true, true, true };

        shotsForNextRotation = Random.Range(shotsBeforeRotations.x, shotsBeforeRotations.y);
    }

    /// <summary>
    /// Runs from CheckTurretStatus when the last deployed turret is lost. It fills turretsInControl
    /// with a fresh set so that the next summon has turrets to place. availableRotation is left as
    /// is, because ClearForRotation has already freed each lost turret's anchor.
    /// </summary>
    void ReLoadTurrets()
    {
        for (int i = 0; i < turrets.Length; i++)
        {
            Destroy(turrets[i]);
        }

        turretsInControl.Clear();

        turrets = new TKilla_Turret_Controller[turretPositions.Length];

        for (int i = 0; i < turretPositions.Length; i++)
        {
            TKilla_Turret_Controller turret = Instantiate(turretPrefab);
            turret.actor.parentActor = actor;

            turret.transform.position = turretPositions[i].position;
            turret.transform.parent = transform;

            turret.anchor = turretPositions[i];

            turrets[i] = turret;

            turretsInControl.Add(turret);
        }

        shotsForNextRotation = Random.Range(shotsBeforeRotations.x, shotsBeforeRotations.y);
    }

    /// <summary>
    /// Scripted sequence that summons a turret set and then fires four grenade calls one second
    /// apart.
    /// </summary>
    IEnumerator test()
    {
        yield return new WaitForSeconds(3);

        SummonTurretSet();

        yield return new WaitForSeconds(3);

        FireGranades(1);

        yield return new WaitForSeconds(1);

        FireGranades(1);

        yield return new WaitForSeconds(1);

        FireGranades(1);

        yield return new WaitForSeconds(1);

        FireGranades(1);
    }

    /// <summary>
    /// Deals 100000 final damage to every turret in all three lists. It then runs CheckTurretStatus
    /// to explode and retire the deployed turrets that no longer count as alive.
    /// </summary>
    void DestroyAll()
    {
        for (int i = 0; i < turretsInControl.Count; i++)
        {
            turretsInControl[i].actor.TakeFinalDamage(100000, false, null);
        }

        for (int i = 0; i < turretsUnavaiable.Count; i++)
        {
            turretsUnavaiable[i].actor.TakeFinalDamage(100000, false, null);
        }

        for (int i = 0; i < turretsAvailable.Count; i++)
        {
            turretsAvailable[i].actor.TakeFinalDamage(100000, false, null);
        }

        CheckTurretStatus();
    }

    void Update()
    {
        // Any of the three pause modes freezes the boss entirely, including its timers.
        if (GeneralGameController.instance.IsPaused() || GeneralGameController.instance.IsPseudoPaused() || GeneralGameController.instance.IsRealTimePause())
        {
            return;
        }


        if (death)
        {
            return;
        }

        if (actor.HP <= 0 || actor.state_dead)
        {
            death = true;
            DestroyAll();
            return;
        }

        // While turrets are being placed, cooldowns and loss checks wait, so a turret is not
        // retired halfway through a summon.
        if (summoningTurrets)
        {
            SummonTurrets();
        }
        else
        {
            CheckTurretsCooldowns();
            CheckTurretStatus();
        }
        if (summoningShields) SummonShields(); else CheckShieldsStatus();

        // While stunned, the early return skips track checks, movement and rotation. Broken tracks
        // therefore cannot stun again until Recover runs.
        if (stunned)
        {
            stunTimeCounter += Time.deltaTime;

            if (stunTimeCounter >= stunTime)
            {
                Recover();
            }

            return;
        }

        CheckTracksStatus();

        //Movement
        ManageTracks();

        CheckTurretRotation();
    }

    /// <summary>
    /// Scrolls the track texture by momentum times movementMultiplier each frame the boss moves.
    /// For example, momentum 2 with a multiplier of 0.01 lowers the offset by 0.02 per frame. Both
    /// directions subtract.
    /// </summary>
    void ManageTracks()
    {
        if (characterBehaviour.movingLeft)
        {
            tracksOffset -= characterBehaviour.currentMomentum * movementMultiplier;

            material.SetTextureOffset("_MainTex", new Vector2(tracksOffset, 0));


            SetTracks(true);

            return;
        }

        if (characterBehaviour.movingRight)
        {
            tracksOffset -= characterBehaviour.currentMomentum * movementMultiplier;


            material.SetTextureOffset("_MainTex", new Vector2(tracksOffset, 0));


            SetTracks(true);

            return;
        }

        SetTracks(false);
    }

    /// <summary>
    /// Acts only when the requested state differs from tracksOn, so the activator and hitboxes are
    /// not toggled every frame.
    /// </summary>
    void SetTracks(bool activate)
    {
        if (activate)
        {
            if (!tracksOn)
            {
                tracksOn = true;
                tracksActivator.enabled = true;
                for (int i = 0; i < tracksHitboxes.Length; i++)
                {
                    tracksHitboxes[i].gameObject.SetActive(true);
                }
            }
        }
        else
        {
            if (tracksOn)
            {
                tracksOn = false;
                tracksActivator.enabled = false;
                for (int i = 0; i < tracksHitboxes.Length; i++)
                {
                    tracksHitboxes[i].gameObject.SetActive(false);
                }
            }
        }

    }

    /// <summary>
    /// The first broken track triggers Stun. Its HP is then refilled at a higher maximum, and the
    /// return limits this to one stun per frame.
    /// </summary>
    void CheckTracksStatus()
    {
        for (int i = 0; i < tracks.Length; i++)
        {
            if (tracks[i].HP <= 0)
            {
                Stun();
                tracks[i].MaxHP += tracksIncreaseStunThreshold;
                tracks[i].MaxOutHP();

                return;
            }
        }
    }

    /// <summary>
    /// Places one turret per summonTimeIntervals. The first placement happens at once because the
    /// counter starts at 0. The front of turretsInControl goes to the next anchor, is activated,
    /// joins turretsAvailable and marks that anchor occupied. Summoning ends on the first call that
    /// finds turretsInControl empty.
    /// </summary>
    void SummonTurrets()
    {
        if (stunned)
        {
            return;
        }

        if (turretsInControl.Count > 0)
        {
            if (summonTimeIntervalsCounter > 0)
            {
                summonTimeIntervalsCounter -= Time.deltaTime;
                return;
            }

            summonTimeIntervalsCounter = summonTimeIntervals;

            turretsInControl[0].transform.position = turretPositions[summoningTurretsIndex].position;
            turretsInControl[0].anchor = turretPositions[summoningTurretsIndex];
            turretsInControl[0].newAnchor = null;
            turretsInControl[0].gameObject.SetActive(true);
            turretsAvailable.Add(turretsInControl[0]);
            turretsInControl.RemoveAt(0);

            availableRotation[summoningTurretsIndex] = false;

            summoningTurretsIndex++;
        }
        else
        {
            summoningTurrets = false;
        }
    }

    /// <summary>
    /// Walks backwards so that RemoveAt does not skip entries. A turret returns to turretsAvailable
    /// once its actionCooldown has reached 0.
    /// </summary>
    void CheckTurretsCooldowns()
    {
        if (stunned)
        {
            return;
        }

        for (int i = turretsUnavaiable.Count - 1; i >= 0; i--)
        {
            if (turretsUnavaiable[i].actionCooldown <= 0)
            {
                turretsAvailable.Add(turretsUnavaiable[i]);
                turretsUnavaiable.RemoveAt(i);

                // Makes it so that when a turret returns, it is possible to shoot granade again
                if (turretsUnavaiable.Count == 0)
                {
                    shotGranade = false;
                    shotRocket = false;
                    shotReinforcement = false;
                }
            }
        }
    }

    /// <summary>
    /// A deployed turret counts as lost when its HP is 0 or less or when it has been deactivated.
    /// It explodes, frees its anchor, is deactivated and goes back to turretsInControl. Both lists
    /// are walked backwards because entries are removed.
    /// </summary>
    void CheckTurretStatus()
    {
        bool turretsDestroyed = false;
        for (int i = turretsAvailable.Count - 1; i >= 0; i--)
        {
            if (turretsAvailable[i].actor.HP <= 0 || !turretsAvailable[i].gameObject.activeInHierarchy)
            {
                ExplodeTurret(turretsAvailable[i].transform.position);

                // Must run before the anchors are nulled, because it reads them to find the slot
                // to free.
                ClearForRotation(turretsAvailable[i]);

                turretsAvailable[i].anchor = null;
                turretsAvailable[i].newAnchor = null;
                turretsAvailable[i].gameObject.SetActive(false);
                turretsInControl.Add(turretsAvailable[i]);
                turretsAvailable.RemoveAt(i);

                turretsDestroyed = true;
            }
        }

        for (int i = turretsUnavaiable.Count - 1; i >= 0; i--)
        {
            if (turretsUnavaiable[i].actor.HP <= 0 || !turretsUnavaiable[i].gameObject.activeInHierarchy)
            {
                ExplodeTurret(turretsUnavaiable[i].transform.position);

                ClearForRotation(turretsUnavaiable[i]);

                turretsUnavaiable[i].anchor = null;
                turretsUnavaiable[i].newAnchor = null;
                turretsUnavaiable[i].gameObject.SetActive(false);
                turretsInControl.Add(turretsUnavaiable[i]);
                turretsUnavaiable.RemoveAt(i);

                turretsDestroyed = true;
            }
        }

        // A fresh set is loaded only when the last turret was lost in this same call, so an empty
        // state that was not caused by a loss does not reload.
        if (turretsAvailable.Count == 0 && turretsUnavaiable.Count == 0)
        {
            noTurrets = true;
            if (turretsDestroyed)
            {
                ReLoadTurrets();
            }
        }
        else
        {
            noTurrets = false;
        }

    }

    /// <summary>
    /// Frees the anchor the turret occupies. For a turret that is moving, RotateTurret has already
    /// freed the origin, so the destination in newAnchor is freed instead.
    /// </summary>
    void ClearForRotation(TKilla_Turret_Controller turret)
    {
        if (turret.newAnchor == null)
        {
            for (int i = 0; i < turretPositions.Length; i++)
            {
                if (turret.anchor == turretPositions[i])
                {
                    availableRotation[i] = true;
                }
            }
        }
        else
        {
            for (int i = 0; i < turretPositions.Length; i++)
            {
                if (turret.newAnchor == turretPositions[i])
                {
                    availableRotation[i] = true;
                }
            }
        }
    }

    void ExplodeTurret(Vector3 pos)
    {
        if (turretExplosionEffect != null)
        {
            GameObject effect = EffectsPool.instance.GetEffect(turretExplosionEffect);
            effect.transform.position = pos;
            effect.SetActive(true);
        }
    }

    /// <summary>
    /// Once enough actions have been counted, the counter resets and a new threshold is rolled. A
    /// rotation starts only if at least one anchor is free.
    /// </summary>
    void CheckTurretRotation()
    {
        if (noTurrets)
        {
            return;
        }
        if (rotatingTurret)
        {
            RotatingTurret();
        }
        else
        {
            if (shotsBeforeRotationsCounter >= shotsForNextRotation)
            {
                shotsBeforeRotationsCounter = 0;
                shotsForNextRotation = Random.Range(shotsBeforeRotations.x, shotsBeforeRotations.y);

                bool rotationIsPossible = false;
                for (int i = 0; i < availableRotation.Length; i++)
                {
                    if (availableRotation[i])
                    {
                        rotationIsPossible = true;
                        break;
                    }
                }

                if (rotationIsPossible)
                {
                    RotateTurret();
                    rotatingTurret = true;
                }
            }
        }

    }

    /// <summary>
    /// Picks a move from the free-anchor pattern, where T means free. [T,F,F] moves the turret at 1
    /// to 0. [F,T,F] moves 0 or 2 at random into 1. [F,F,T] moves 1 to 2. In the last three cases
    /// only one turret is deployed and oneRemaining is set. The new pattern is written immediately,
    /// marking the origin free and the destination taken. If no case matches, nothing moves, but
    /// the caller still sets rotatingTurret.
    /// </summary>
    void RotateTurret()
    {
        rotationTransitionTimeCounter = 0;
        TKilla_Turret_Controller turret = null;

        oneRemaining = false;

        if (availableRotation[0] && !availableRotation[1] && !availableRotation[2])
        {
            turret = GetTurretInAnchor(turretPositions[1]);

            availableRotation = new bool[] { false, true, false };
            turret.newAnchor = turretPositions[0];
        }
        else if (!availableRotation[0] && availableRotation[1] && !availableRotation[2])
        {
            if (Random.Range(0, 2) == 0)
            {
                turret = GetTurretInAnchor(turretPositions[0]);

                availableRotation = new bool[] { true, false, false };
            }
            else
            {
                turret = GetTurretInAnchor(turretPositions[2]);

                availableRotation = new bool[] { false, false, true };
            }

            turret.newAnchor = turretPositions[1];
        }
        else if (!availableRotation[0] && !availableRotation[1] && availableRotation[2])
        {
            turret = GetTurretInAnchor(turretPositions[1]);

            availableRotation = new bool[] { false, true, false };
            turret.newAnchor = turretPositions[2];
        }
        else if (availableRotation[0] && availableRotation[1] && !availableRotation[2])
        {
            turret = GetTurretInAnchor(turretPositions[2]);

            availableRotation = new bool[] { true, false, true };
            turret.newAnchor = turretPositions[1];

            oneRemaining = true;
        }
        else if (availableRotation[0] && !availableRotation[1] && availableRotation[2])
        {
            turret = GetTurretInAnchor(turretPositions[1]);

            if (Random.Range(0, 2) == 0)
            {
                turret.newAnchor = turretPositions[0];

                availableRotation = new bool[] { false, true, true };
            }
            else
            {
                turret.newAnchor = turretPositions[2];

                availableRotation = new bool[] { true, true, false };
            }

            oneRemaining = true;
        }
        else if (!availableRotation[0] && availableRotation[1] && availableRotation[2])
        {
            turret = GetTurretInAnchor(turretPositions[0]);

            availableRotation = new bool[] { true, false, true };
            turret.newAnchor = turretPositions[1];

            oneRemaining = true;
        }
    }

    /// <summary>
    /// Linear search of turrets for the one whose anchor is this transform. rotatingIndex records
    /// the matching index, or -1 with a null result.
    /// </summary>
    TKilla_Turret_Controller GetTurretInAnchor(Transform anchor)
    {
        TKilla_Turret_Controller turret = null;
        rotatingIndex = -1;
        for (int i = 0; i < turrets.Length; i++)
        {
            if (turrets[i].anchor != null)
            {
                if (turrets[i].anchor == anchor)
                {
                    turret = turrets[i];
                    rotatingIndex = i;
                    break;
                }
            }
        }
        return turret;
    }

    /// <summary>
    /// Moves each turret that has a newAnchor along z only, interpolating from its anchor to its
    /// destination. Halving the duration for a lone turret means that with rotationTransitionTime
    /// 1, 0.25 s gives a percentage of 0.5.
    /// </summary>
    void RotatingTurret()
    {
        rotationTransitionTimeCounter += Time.deltaTime;

        float percentage = rotationTransitionTimeCounter / ( oneRemaining ? rotationTransitionTime/2 : rotationTransitionTime );

        // The clamp makes the percentage exactly 1 at the end, which the equality checks below
        // rely on to commit anchors and end the rotation.
        percentage = percentage > 1 ? 1 : percentage;

        for (int i = 0; i < turretsAvailable.Count; i++)
        {
            if (turretsAvailable[i].newAnchor != null)
            {
                turretsAvailable[i].transform.position = new Vector3(turretsAvailable[i].transform.position.x, turretsAvailable[i].transform.position.y, Mathf.Lerp(turretsAvailable[i].anchor.position.z, turretsAvailable[i].newAnchor.position.z, percentage));

                if (percentage == 1)
                {
                    turretsAvailable[i].anchor = turretsAvailable[i].newAnchor;
                    turretsAvailable[i].newAnchor = null;
                }
            }
        }

        for (int i = 0; i < turretsUnavaiable.Count; i++)
        {
            if (turretsUnavaiable[i].newAnchor != null)
            {
                turretsUnavaiable[i].transform.position = new Vector3(turretsUnavaiable[i].transform.position.x, turretsUnavaiable[i].transform.position.y, Mathf.Lerp(turretsUnavaiable[i].anchor.position.z, turretsUnavaiable[i].newAnchor.position.z, percentage));

                if (percentage == 1)
                {
                    turretsUnavaiable[i].anchor = turretsUnavaiable[i].newAnchor;
                    turretsUnavaiable[i].newAnchor = null;
                }
            }
        }

        if (percentage == 1)
        {
            rotationTransitionTimeCounter = 0;
            rotatingTurret = false;
        }
    }

    //Public controller methods
    //-------------------------------------------------------------------------------------------------
    public void SummonTurretSet()
    {
        if (stunned)
        {
            return;
        }

        summoningTurretsIndex = 0;
        summoningTurrets = true;

        summonCount++;
    }

    /// <summary>
    /// When no turret is deployed, this summons a set instead of firing. When every turret is
    /// cooling down, it waits. Switching modes can take several calls, because the shot happens
    /// only once every available turret is in grenade mode. A random available turret then fires
    /// and moves to turretsUnavaiable.
    /// </summary>
    public void FireGranades(int amount)
    {
        if (stunned)
        {
            return;
        }

        if (shotRocket || shotReinforcement || summoningTurrets)
        {
            return;
        }

        if (turretsAvailable.Count == 0 && turretsUnavaiable.Count == 0)
        {
            SummonTurretSet();
            return;
        }

        if (turretsAvailable.Count == 0)
        {
            return;
        }

        if (!TransformAllToGranadeMode())
        {
            return;
        }

        int index = Random.Range(0, turretsAvailable.Count);
        turretsAvailable[index].ShootGranade();
        turretsAvailable[index].actionCooldown = fireGranadesCooldown/(float)(summonCount);
        turretsUnavaiable.Add(turretsAvailable[index]);
        turretsAvailable.RemoveAt(index);

        shotGranade = true;

        shotsBeforeRotationsCounter++;

        // A grenade shot gives reinforcements their full per-session allowance again.
        summoningCountPerSession = 0;

        shotsPerChangeCounter++;
    }

    /// <summary>
    /// Returns true only when every available turret is already in grenade mode. If all are idle or
    /// in grenade mode, all are told to enter grenade mode and the shot waits for a later call. If
    /// some are in another mode, all are sent to idle, but only after minShotsPerChange shots.
    /// </summary>
    bool TransformAllToGranadeMode()
    {
        if (stunned)
        {
            return false;
        }

        bool allInGranadeMode = true;
        bool noneInOtherMode = true;
        for (int i = 0; i < turretsAvailable.Count; i++)
        {
            if (turretsAvailable[i].state != TKilla_Turret_Controller.TKillaTurretStates.turret_granade_mode)
            {
                if (turretsAvailable[i].state != TKilla_Turret_Controller.TKillaTurretStates.turret_idle)
                {
                    noneInOtherMode = false;
                }

                allInGranadeMode = false;
            }
        }

        if (noneInOtherMode)
        {
            for (int i = 0; i < turretsAvailable.Count; i++)
            {
                turretsAvailable[i].EnterGranadeMode();
            }
        }
        else if (!allInGranadeMode)
        {
            if (shotsPerChangeCounter >= minShotsPerChange)
            {
                TransformAllToIdle();
                shotsPerChangeCounter = 0;
            }
        }

        return allInGranadeMode;
    }

    /// <summary>
    /// Mirrors FireGranades with rocket mode and fireRocketsCooldown. shotRocket then blocks
    /// grenades and reinforcements until all cooldowns finish.
    /// </summary>
    public void FireRockets(int amount)
    {
        if (stunned)
        {
            return;
        }

        if (shotGranade || shotReinforcement || summoningTurrets)
        {
            return;
        }

        if (turretsAvailable.Count == 0 && turretsUnavaiable.Count == 0)
        {
            SummonTurretSet();
            return;
        }

        if (turretsAvailable.Count == 0)
        {
            return;
        }

        if (!TransformAllToRocketMode())
        {
            return;
        }

        int index = Random.Range(0, turretsAvailable.Count);
        turretsAvailable[index].ShootRocket();
        turretsAvailable[index].actionCooldown = fireRocketsCooldown / (float)(summonCount);
        turretsUnavaiable.Add(turretsAvailable[index]);
        turretsAvailable.RemoveAt(index);

        shotRocket = true;

        shotsBeforeRotationsCounter++;

        summoningCountPerSession = 0;

        shotsPerChangeCounter++;
    }

    /// <summary>
    /// Same decision as TransformAllToGranadeMode, using rocket mode.
    /// </summary>
    bool TransformAllToRocketMode()
    {
        if (stunned)
        {
            return false;
        }

        bool allInRocketMode = true;
        bool noneInOtherMode = true;
        for (int i = 0; i < turretsAvailable.Count; i++)
        {
            if (turretsAvailable[i].state != TKilla_Turret_Controller.TKillaTurretStates.turret_rocket_mode)
            {
                if (turretsAvailable[i].state != TKilla_Turret_Controller.TKillaTurretStates.turret_idle)
                {
                    noneInOtherMode = false;
                }

                allInRocketMode = false;
            }
        }

        if (noneInOtherMode)
        {
            for (int i = 0; i < turretsAvailable.Count; i++)
            {
                turretsAvailable[i].EnterRocketMode();
            }
        }
        else if (!allInRocketMode)
        {
            if (shotsPerChangeCounter >= minShotsPerChange)
            {
                TransformAllToIdle();
                shotsPerChangeCounter = 0;
            }
        }

        return allInRocketMode;
    }

    /// <summary>
    /// Requires every available turret to be idle. If they are not, TransformAllToIdle has just
    /// started exiting modes and the shot counter resets. Calls are limited to maxSummonsPerSession
    /// between grenade or rocket shots.
    /// </summary>
    public void CallReinforcements(int amount)
    {
        if (stunned)
        {
            return;
        }

        if (shotGranade || shotRocket || summoningTurrets)
        {
            return;
        }

        if (turretsAvailable.Count == 0 && turretsUnavaiable.Count == 0)
        {
            SummonTurretSet();
            return;
        }

        if (turretsAvailable.Count == 0)
        {
            return;
        }

        if (!TransformAllToIdle())
        {
            shotsPerChangeCounter = 0;
            return;
        }

        if (summoningCountPerSession >= maxSummonsPerSession)
        {
            return;
        }

        int index = Random.Range(0, turretsAvailable.Count);
        turretsAvailable[index].ShootSpeaker();
        turretsAvailable[index].actionCooldown = reinforcementsCooldown;
        turretsUnavaiable.Add(turretsAvailable[index]);
        turretsAvailable.RemoveAt(index);

        shotReinforcement = true;

        shotsBeforeRotationsCounter++;

        summoningCountPerSession++;
    }

    /// <summary>
    /// Tells each non-idle available turret to exit its mode. Returns true only when all were
    /// already idle.
    /// </summary>
    bool TransformAllToIdle()
    {
        if (stunned)
        {
            return false;
        }

        bool someInOtherMode = false;
        for (int i = 0; i < turretsAvailable.Count; i++)
        {
            if (turretsAvailable[i].state != TKilla_Turret_Controller.TKillaTurretStates.turret_idle)
            {
                turretsAvailable[i].ExitAnyMode();
                someInOtherMode = true;
            }
        }

        return !someInOtherMode;
    }

    /// <summary>
    /// Reports whether any turret waiting in turretsInControl is active in the hierarchy.
    /// </summary>
    bool CheckOnTurrets()
    {
        bool somethingOn = false;
        for (int i = 0; i < turretsInControl.Count; i++)
        {
            if (turretsInControl[i].gameObject.activeInHierarchy)
            {
                somethingOn = true;
                break;
            }
        }

        return somethingOn;
    }

    /// <summary>
    /// Refused while a grenade or rocket is cooling down or turrets are being summoned. Turrets
    /// still cooling down are not switched to laser mode.
    /// </summary>
    public void TransformToLaser()
    {
        if (stunned)
        {
            return;
        }

        if (shotGranade || shotRocket || summoningTurrets)
        {
            return;
        }

        for (int i = 0; i < turretsAvailable.Count; i++)
        {
            turretsAvailable[i].EnterLaserMode();
        }

        laserMode = true;
    }

    /// <summary>
    /// This and the following laser steps touch only turretsAvailable and are meant to follow
    /// TransformToLaser.
    /// </summary>
    public void LaserCharge()
    {
        if (stunned)
        {
            return;
        }

        for (int i = 0; i < turretsAvailable.Count; i++)
        {
            turretsAvailable[i].ChargeLaser();
        }
    }

    public void LaserFire()
    {
        if (stunned)
        {
            return;
        }

        for (int i = 0; i < turretsAvailable.Count; i++)
        {
            turretsAvailable[i].ShootLaser();
        }
    }

    public void LaserCooldown()
    {
        if (stunned)
        {
            return;
        }

        for (int i = 0; i < turretsAvailable.Count; i++)
        {
            turretsAvailable[i].CooldownLaser();
        }
    }

    public void LaserEnd()
    {
        if (stunned)
        {
            return;
        }

        for (int i = 0; i < turretsAvailable.Count; i++)
        {
            turretsAvailable[i].ExitLaserMode();
        }

        laserMode = false;
    }

    /// <summary>
    /// Reaches only deployed turrets. Turrets waiting in turretsInControl are left alone.
    /// </summary>
    public void TurretStunned()
    {
        for (int i = 0; i < turretsAvailable.Count; i++)
        {
            turretsAvailable[i].Stunned();
        }
        for (int i = 0; i < turretsUnavaiable.Count; i++)
        {
            turretsUnavaiable[i].Stunned();
        }
    }

    public void TurretRecover()
    {
        for (int i = 0; i < turretsAvailable.Count; i++)
        {
            turretsAvailable[i].Recover();
        }
        for (int i = 0; i < turretsUnavaiable.Count; i++)
        {
            turretsUnavaiable[i].Recover();
        }
    }

    /// <summary>
    /// Creates each shield inactive in shieldsDisabled, at its position and parented to the boss.
    /// Nothing is shown until SummonShields runs.
    /// </summary>
    public void LoadShields()
    {
        shieldsDisabled = new TKilla_Shield_Controller[2];
        shieldsAvailable = new TKilla_Shield_Controller[2];

        for (int i = 0; i < shieldPositions.Length; i++)
        {
            TKilla_Shield_Controller shield = Instantiate(shieldPrefab);

            shield.transform.position = shieldPositions[i].position;
            shield.transform.parent = transform;  

            shield.gameObject.SetActive(false);

            if (i == 2)
            {
                shield.transform.localScale = new Vector3(-1, 1, 1);
            }

            shieldsDisabled[i] = shield;
            shieldsAvailable[i] = null;
        }
    }

    /// <summary>
    /// Moves each listed shield that has been deactivated back to its disabled slot. noShields
    /// becomes true only when every slot held a listed shield that is now inactive. This method
    /// never sets it back to false.
    /// </summary>
    public void CheckShieldsStatus()
    {
        bool someAreDisabled = true;
        for (int i = shieldsAvailable.Length - 1; i >= 0; i--)
        {
            if (shieldsAvailable[i] != null && !shieldsAvailable[i].gameObject.activeInHierarchy)
            {
                shieldsDisabled[i] = shieldsAvailable[i];
                shieldsAvailable[i] = null;
            }
            else
            {
                someAreDisabled = false;
            }
        }

        if (someAreDisabled)
        {
            noShields = true;
        }
    }

    /// <summary>
    /// Activates one waiting shield per summonTimeIntervals, using the counter shared with turret
    /// summoning. The counter is decremented once per waiting slot in a frame. shieldsLoaded ends
    /// up reflecting only the last slot, so summoning stops once that slot is empty.
    /// </summary>
    public void SummonShields()
    {
        if (stunned)
        {
            return;
        }

        bool shieldsLoaded = false;

        for (int i = 0; i < shieldsDisabled.Length; i++)
        {
            if (shieldsDisabled[i] != null)
            {
                shieldsLoaded = false;

                if (summonTimeIntervalsCounter > 0)
                {
                    summonTimeIntervalsCounter -= Time.deltaTime;
                }
                else
                {
                    summonTimeIntervalsCounter = summonTimeIntervals;

                    shieldsDisabled[i].gameObject.SetActive(true);
                    shieldsAvailable[i] = shieldsDisabled[i];
                    shieldsDisabled[i] = null;
                }
            }
            else
            {
                shieldsLoaded = true;
            }
        }

        if (shieldsLoaded)
        {
            summoningShields = false;
        }
    }

    public void SummonShieldSet()
    {
        summoningShields = true;
    }

    /// <summary>
    /// Applies to listed shields only. Disabled ones are skipped.
    /// </summary>
    public void ShieldStun()
    {
        for (int i = shieldsAvailable.Length - 1; i >= 0; i--)
        {
            if (shieldsAvailable[i] != null)
            {
                shieldsAvailable[i].Stun();
            }
        }
    }

    public void ShieldRecover()
    {
        for (int i = shieldsAvailable.Length - 1; i >= 0; i--)
        {
            if (shieldsAvailable[i] != null)
            {
                shieldsAvailable[i].Recover();
            }
        }
    }

    public void Advance()
    {
    }

    /// <summary>
    /// Freezes turrets and shields and restarts the stun timer that Update counts toward stunTime.
    /// If a laser is active, it is shut down first and the tired reaction is delayed so the laser
    /// can finish.
    /// </summary>
    public void Stun()
    {
        TurretStunned();
        ShieldStun();

        if (laserMode)
        {
            LaserEnd();

            StartCoroutine(WaitForLaserEnd());
        }
        else
        {
            characterBehaviour.ExecuteTired();
        }

        stunTimeCounter = 0;
        stunned = true;
        stunCount++;
    }

    /// <summary>
    /// Waits half a second so that the tired reaction starts after the laser ends.
    /// </summary>
    IEnumerator WaitForLaserEnd()
    {
        yield return new WaitForSeconds(0.5f);
        characterBehaviour.ExecuteTired();
    }

    

    /// <summary>
    /// Called by Update once stunTime has elapsed. The stun counter is not reset here, because Stun
    /// resets it.
    /// </summary>
    public void Recover()
    {
        characterBehaviour.ExecuteSurprise();
        TurretRecover();
        ShieldRecover();
        stunned = false;
    }
}
