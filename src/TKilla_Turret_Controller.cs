/*
 * Runs a turret's four firing modes (grenade, rocket, speaker, laser) by turning mode requests
 * into timed calls on an ActorCharacterBehaviour. Two one-shot timers, frameCounter with playAnim
 * and frameCounter2 with playAnim2, count down once per unpaused FixedUpdate tick and run their
 * stored callback when they reach zero. Most public methods only choose the next callback and its
 * delay. The state field records which mode is deployed, and switching from one mode to another
 * first plays the old mode's collapse. Update keeps the object's x and y on the anchor transform.
 */
using UnityEngine;

public class TKilla_Turret_Controller : MonoBehaviour {
    public Actor actor;
    public ActorCharacterBehaviour characterBehaviour;
    public Transform anchor;
    public Transform newAnchor;
    /// <summary>
    /// Counts down in seconds by Time.deltaTime, which inside FixedUpdate is the fixed step, unlike
    /// the frames fields that count ticks; it is never clamped, so it can end slightly below zero.
    /// </summary>
    public float actionCooldown;
    /// <summary>
    /// All frames values are FixedUpdate ticks, not rendered frames: the default 30 at Unity's
    /// default 0.02 s fixed step is 0.6 s.
    /// </summary>
    public int framesToGeneralCollapse = 30;
    public int framesPreGranadeModeShot = 30;
    public int framesPostGranadeModeShot = 30;
    public int framesPreRocketModeShot = 30;
    public int framesPostRocketModeShot = 30;
    public int framesPreSpeakerModeShot = 30;
    public int framesPostSpeakerModeShot = 30;

    public int framesToLaserCharge = 90;
    public int framesToLaserShoot = 180;
    public int framesToLaserCooldown = 240;
    public int framesPostLaserMode = 30;


    public int framesStunned = 300;

    /// <summary>
    /// Assigning a new value replaces the pending delay instead of queuing a second one, so each
    /// new request overrides the last unfired animation.
    /// </summary>
    private int frameCounter;
    private int frameCounter2;
    public TKillaTurretStates state;
    private delegate void PlayAnim();
    private PlayAnim playAnim;
    /// <summary>
    /// Second timer, independent of the first, used by the speaker auto-sequence and by Recover.
    /// </summary>
    private PlayAnim playAnim2;

    public enum TKillaTurretStates {
        none,
        turret_granade_mode,
        turret_rocket_mode,
        turret_speaker_mode,
        turret_laser_mode,
        /// <summary>
        /// Shares value 0 with none, so the two names compare equal and one switch case covers
        /// both.
        /// </summary>
        turret_idle = none
    }

    void Awake() {
        if (actor == null) {
            actor = GetComponent<Actor>();
        }
        if (characterBehaviour == null) {
            characterBehaviour = GetComponent<ActorCharacterBehaviour>();
        }
    }
    void FixedUpdate() {
        // While any pause is active, both timers and the cooldown freeze.
        if (GeneralGameController.instance.IsPaused() || GeneralGameController.instance.IsPseudoPaused() || GeneralGameController.instance.IsRealTimePause()) {
            return;
        }

        if (frameCounter > 0) {
            frameCounter--;
            // playAnim can be null here because ExitAnyMode clears it while leaving a delay
            // running.
            if (frameCounter <= 0 && playAnim != null){      
                playAnim();
            }
            
        }

        // Runs after the first timer in the same tick, so when both expire together the playAnim
        // callback fires first.
        if (frameCounter2 > 0) {
            frameCounter2--;
            if (frameCounter2 <= 0) {
                playAnim2();
            }
        }

        if (actionCooldown > 0) {
            actionCooldown -= Time.deltaTime;
        }
    }
    void Update() {
        if (GeneralGameController.instance.IsPaused() || GeneralGameController.instance.IsPseudoPaused() || GeneralGameController.instance.IsRealTimePause()) {
            return;
        }

        // Only x and y follow the anchor; z is kept so the draw depth stays fixed.
        transform.position = new Vector3(anchor.position.x, anchor.position.y, transform.position.z);
    }

    public void EnterGranadeMode()
    {
        if (state != TKillaTurretStates.turret_granade_mode)
        {
            // Leaving another mode plays its collapse now and delays the expand by
            // framesToGeneralCollapse ticks, but state is left at none, so the grenade state is
            // only set by a later call made from none.
            switch (state)
            {
                case TKillaTurretStates.turret_rocket_mode:
                    frameCounter = framesToGeneralCollapse;
                    PlayRocketCollapse();
                    state = TKillaTurretStates.none;
                    break;
                case TKillaTurretStates.turret_speaker_mode:
                    frameCounter = framesToGeneralCollapse;
                    PlaySpeakerCollapse();
                    state = TKillaTurretStates.none;
                    break;
                case TKillaTurretStates.turret_laser_mode:
                    frameCounter = framesToGeneralCollapse;
                    PlayLaserCollapse();
                    state = TKillaTurretStates.none;
                    break;
                // From none the mode is entered at once and the expand plays on the next tick
                // (counter 1).
                default:
                    frameCounter = 1;
                    state = TKillaTurretStates.turret_granade_mode;
                    break;

            }
            playAnim = PlayGranadeExpand;
        }
    }

    /// <summary>
    /// If the mode is not deployed the request only enters it and no shot is scheduled; the caller
    /// must shoot again after the expand.
    /// </summary>
    public void ShootGranade() {
        if (state != TKillaTurretStates.turret_granade_mode) {
            EnterGranadeMode();
            return;
        }
        playAnim = PlayGranadeShoot;
        frameCounter = framesPreGranadeModeShot;
    }

    /// <summary>
    /// State is cleared at once while the collapse is delayed, so an Enter call during the delay
    /// takes the default path and replaces the pending collapse with an expand.
    /// </summary>
    public void ExitGranade() {
        if(state == TKillaTurretStates.turret_granade_mode) {
            playAnim = PlayGranadeCollapse;
            frameCounter = framesPostGranadeModeShot;
            state = TKillaTurretStates.none;
        }
        
    }

    /// <summary>
    /// Same switching rules as EnterGranadeMode, applied to the rocket mode.
    /// </summary>
    public void EnterRocketMode() {
        if (state != TKillaTurretStates.turret_rocket_mode) {
            switch (state) {
                case TKillaTurretStates.turret_granade_mode:
                    frameCounter = framesToGeneralCollapse;
                    PlayGranadeCollapse();
                    state = TKillaTurretStates.none;
                    break;
                case TKillaTurretStates.turret_speaker_mode:
                    frameCounter = framesToGeneralCollapse;
                    PlaySpeakerCollapse();
                    state = TKillaTurretStates.none;
                    break;
                case TKillaTurretStates.turret_laser_mode:
                    frameCounter = framesToGeneralCollapse;
                    PlayLaserCollapse();
                    state = TKillaTurretStates.none;
                    break;
                default:
                    frameCounter = 1;
                    state = TKillaTurretStates.turret_rocket_mode;
                    break;

            }
            playAnim = PlayRocketExpand;
        }
    }

    public void ShootRocket() {
        if (state != TKillaTurretStates.turret_rocket_mode) {
            EnterRocketMode();
            return;
        }
        playAnim = PlayRocketShoot;
        frameCounter = framesPreRocketModeShot;
    }

    public void ExitRocket() {
        if (state == TKillaTurretStates.turret_rocket_mode) {
            playAnim = PlayRocketCollapse;
            frameCounter = framesPostRocketModeShot;
            state = TKillaTurretStates.none;
        }
    }

    public void EnterSpeakerMode() {
        if (state != TKillaTurretStates.turret_speaker_mode) {
            switch (state) {
                case TKillaTurretStates.turret_granade_mode:
                    frameCounter = framesToGeneralCollapse;
                    PlayGranadeCollapse();
                    state = TKillaTurretStates.none;
                    break;
                case TKillaTurretStates.turret_rocket_mode:
                    frameCounter = framesToGeneralCollapse;
                    PlayRocketCollapse();
                    state = TKillaTurretStates.none;
                    break;
                case TKillaTurretStates.turret_laser_mode:
                    frameCounter = framesToGeneralCollapse;
                    PlayLaserCollapse();
                    state = TKillaTurretStates.none;
                    break;
                // Entering from none also starts an automatic shot: with defaults, expand at tick
                // 1, ShootSpeaker at tick 60 (30 × 2), shot at tick 90, then ExitSpeaker at tick
                // 90, which schedules the collapse for tick 120.
                default:
                    frameCounter = 1;
                    state = TKillaTurretStates.turret_speaker_mode;
                    frameCounter2 = framesPreSpeakerModeShot*2;
                    playAnim2 = ShootSpeaker;
                    break;

            }
            playAnim = PlaySpeakerExpand;
        }
    }

    /// <summary>
    /// Chains ExitSpeaker on the second timer, so one shot is followed by the collapse without
    /// another call.
    /// </summary>
    public void ShootSpeaker() {
        if (state != TKillaTurretStates.turret_speaker_mode) {
            EnterSpeakerMode();
            return;
        }
        playAnim = PlaySpeakerShoot;
        frameCounter = framesPreSpeakerModeShot;
        playAnim2 = ExitSpeaker;
        frameCounter2 = framesPostSpeakerModeShot;
    }

    public void ExitSpeaker() {
        if (state == TKillaTurretStates.turret_speaker_mode) {
            playAnim = PlaySpeakerCollapse;
            frameCounter = framesPostSpeakerModeShot;
            state = TKillaTurretStates.none;
        }
    }

    /// <summary>
    /// Unlike the other modes, no collapse is played for a mode already deployed; state jumps
    /// straight to laser.
    /// </summary>
    public void EnterLaserMode() {
        if (state != TKillaTurretStates.turret_laser_mode) {
            state = TKillaTurretStates.turret_laser_mode;
            frameCounter = 1;
            playAnim = PlayLaserExpand;
        }
    }

    /// <summary>
    /// The laser steps play immediately, with no state check and no timer.
    /// </summary>
    public void ChargeLaser() {
        PlayLaserCharge();
    }

    public void ShootLaser() {
        PlayLaserShoot();
    }

    public void CooldownLaser() {
        PlayLaserCooldown();
    }
    /// <summary>
    /// Collapses at once and leaves both timers untouched, so a pending callback can still fire
    /// afterwards.
    /// </summary>
    public void ExitLaserMode() {
        PlayLaserCollapse();
        state = TKillaTurretStates.none;
    }


    /// <summary>
    /// Plays the current mode's collapse now and clears playAnim, so the delay set here expires
    /// with nothing to run and any pending expand or shot is cancelled. The second timer is not
    /// cleared.
    /// </summary>
    public void ExitAnyMode() {
        switch (state) {
            case TKillaTurretStates.turret_granade_mode:
                frameCounter = framesToGeneralCollapse;
                PlayGranadeCollapse();
                break;
            case TKillaTurretStates.turret_rocket_mode:
                frameCounter = framesToGeneralCollapse;
                PlayRocketCollapse();
                break;
            case TKillaTurretStates.turret_speaker_mode:
                frameCounter = framesToGeneralCollapse;
                PlaySpeakerCollapse();
                break;
            case TKillaTurretStates.turret_laser_mode:
                frameCounter = framesPostLaserMode;
                PlayLaserCollapse();
                break;
            default:
                frameCounter = 1;
                break;

        }
        playAnim = null;
        state = TKillaTurretStates.none;
    }

    public void Stunned() {
        PlayStunned();
    }

    /// <summary>
    /// Plays the recover animation now and again after framesStunned ticks (300 by default).
    /// </summary>
    public void Recover() {
        PlayStunnedRecover();
        frameCounter2 = framesStunned;
        playAnim2 = PlayStunnedRecover;
    }
    #region Interface with behaviour script
    private void PlayGranadeExpand() {
        characterBehaviour.ExecuteTiltUpAttack();
    }
    private void PlayGranadeShoot() {
        characterBehaviour.ExecuteTiltSideAttack(false, false);
    }
    private void PlayGranadeCollapse() {
        characterBehaviour.ExecuteTiltDownAttack();
    }

    private void PlayRocketExpand() {
        characterBehaviour.ExecuteTiltUpStrong();
    }
    private void PlayRocketShoot() {
        characterBehaviour.ExecuteTiltSideStrong(false, false);
    }
    private void PlayRocketCollapse() {
        characterBehaviour.ExecuteTiltDownStrong();
    }

    private void PlaySpeakerExpand() {
        characterBehaviour.ExecuteSpecial1(false, false);
    }
    private void PlaySpeakerShoot() {
        characterBehaviour.ExecuteSpecial3(false, false);
    }
    private void PlaySpeakerCollapse() {
        characterBehaviour.ExecuteSpecial2(false, false);
    }

    private void PlayLaserExpand() {
        characterBehaviour.ExecuteConstructionModeEnter();
    }
    private void PlayLaserCharge() {
        characterBehaviour.ExecuteConstructionModeStay();
    }
    private void PlayLaserShoot() {
        characterBehaviour.ExecuteSurprise();
    }
    private void PlayLaserCooldown() {
        characterBehaviour.ExecuteTaunt();
    }
    private void PlayLaserStunned(){
        characterBehaviour.ExecuteTired();
    }
    private void PlayLaserCollapse() {
        characterBehaviour.ExecuteConstructionModeExit();
    }

    private void PlayStunned() {
        characterBehaviour.ExecuteTired();
    }
    private void PlayStunnedRecover() {
        characterBehaviour.ExecuteCelebrate();
    }
    #endregion
}
