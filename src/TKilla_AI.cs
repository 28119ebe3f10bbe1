/*
 * Drives a boss that walks left until an opposing actor is in front of it. Once engaged, it rolls
 * a weighted random action every timeToChance seconds and performs it through
 * ActorCharacterBehaviour, while a laser attack is forced on its own timer. Update does nothing
 * while the game is paused in any of three ways or while the controller is stunned; once the actor
 * is dead it clears active for good. Engagement is recomputed at the end of each Update by
 * raycasting left from three lanes, so decisions use the previous frame's result. When turrets
 * cannot be recalled, the grenade and rocket weights are zeroed once the summoned turrets are all
 * gone.
 */
using UnityEngine;

public class TKilla_AI : MonoBehaviour
{
    public Actor actor;
    public ActorCharacterBehaviour characterBehaviour;
    public TKilla_Controller controller;
    public bool engage;
    public float engageDistance = 10;
    public LayerMask engageMask;
    public bool active = true;

    /// <summary>
    /// Probability from 0 to 1 that a timed choice keeps the current action; at 0.7, about seven in
    /// ten choices change nothing.
    /// </summary>
    [Range(0f,1f)]public float chanceToRepeat = 0.7f;
    [Header("Chances")]
    public float chanceToNothing;
    public float chanceToAdvance;
    public float chanceToGranade;
    public float changeToRocket;
    public float chanceToSpeaker;
    [Tooltip("Applied only after the first stun")]public float chanceToShield;

    [Header("Times")]
    public float timeToChance;
    private float timeToChanceCounter;
    public float timeToLaser;
    private float timeToLaserCounter;

    /// <summary>
    /// Set once the controller lists three turrets; turretsDisabled is set once that list is empty
    /// afterwards. Neither flag is cleared by this class.
    /// </summary>
    private bool turretsSummoned;
    private bool turretsDisabled;
    public bool canRecallTurrets;

    //states
    public enum tkilla_ai_actions
    {
        none,
        nothing,
        advance,
        granade,
        rocket,
        speaker,
        shield,
        laser
    }
    /// <summary>
    /// Current action; it is kept between timed choices and stays the same when the repeat roll
    /// succeeds.
    /// </summary>
    public tkilla_ai_actions actionToTake;

    /// <summary>
    /// Fills unassigned references from this GameObject; references assigned in the inspector are
    /// kept.
    /// </summary>
    private void Awake()
    {
        //refs
        if (actor == null)
        {
            actor = GetComponent<Actor>();
        }
        if (characterBehaviour == null)
        {
            characterBehaviour = GetComponent<ActorCharacterBehaviour>();
        }
        if (controller == null)
        {
            controller = GetComponent<TKilla_Controller>();
        }
    }

    private void Start()
    {
        // Starts in advance, so once engaged the boss keeps walking until the first timed choice.
        actionToTake = tkilla_ai_actions.advance;
    }

    private void Update()
    {
        // No counter advances during any pause, so the timers resume where they left off.
        if (GeneralGameController.instance.IsPaused() || GeneralGameController.instance.IsPseudoPaused() || GeneralGameController.instance.IsRealTimePause())
        {
            return;
        }

        //if turrerts are still not on, try to summon them back
        if (!canRecallTurrets)
        {
            // The list must hold exactly three turrets to count as summoned; a list that empties
            // before reaching three never triggers the disable.
            if (!turretsSummoned && controller.turretsAvailable.Count == 3)
            {
                turretsSummoned = true;
            }

            //if turretts are up, wait till turrets are gone to disable rocket and granade
            if (turretsSummoned && !turretsDisabled && controller.turretsAvailable.Count == 0)
            {
                // Zeroing these weights removes grenade and rocket from later rolls. An action
                // already chosen stays in actionToTake until a later roll replaces it.
                turretsDisabled = true;
                chanceToGranade = 0;
                changeToRocket = 0;
            }
        }

        //if activated (is the first boss)
        if (active)
        {
            //lose all AI and die if I Have no life or am dead
            if (actor.HP <= 0 || actor.state_dead)
            {
                // Returning here stops all later behaviour, since this class never sets active
                // back to true.
                active = false;
                return;
            }

            //if stunned, wait till stun is over
            if (controller.stunned)
            {
                // A stun pauses both timers as well as movement and choices.
                return;
            }

            //running counter for timed behaviour
            timeToLaserCounter += Time.deltaTime;

            //advance till engagement
            if (!engage)
            {
                // Before engagement the boss walks left every frame, whatever actionToTake holds.
                characterBehaviour.RunLeft(Time.deltaTime);
            }
            //if engaged, then decide what to do
            else
            {
                //running counter for timed behaviour
                timeToChanceCounter += Time.deltaTime;

                //if advancing, keep advancing till timed ch
                if (actionToTake == tkilla_ai_actions.advance)
                {
                    // Advance is the only action repeated every frame; the others are triggered
                    // once per timed choice.
                    TakeAction(actionToTake);
                }

                //if over timed chance, make a chance
                if (timeToChanceCounter >= timeToChance)
                {
                    //reset timer
                    timeToChanceCounter = 0;

                    //make a choice
                    MakeAChoice();
                    // The chosen action is fired once here; if the roll picked nothing, TakeAction
                    // reaches its default case and does nothing.
                    TakeAction(actionToTake);
                }
            }

            //check if player is engaged
            CheckEngagement();

            //if time for laser, do it no matter whete area he is at
            if (timeToLaserCounter >= timeToLaser)
            {
                // Called on every frame once the timer is due, until the controller reports
                // laserMode; only then is the timer reset, so the laser request is retried until
                // it takes.
                TakeAction(tkilla_ai_actions.laser);
                if (controller.laserMode)
                {
                    timeToLaserCounter = 0;
                }
            }
        }
    }

    private void CheckEngagement()
    {
        // Tries its own lane first, then one squareSize.y toward +z, then one toward -z, stopping
        // at the first hit; each source is raised one unit.
        engage = false;

        //raycast from self up
        Vector3 source = transform.position + Vector3.up;
        engage = CheckRaycast(source);

        //if nothing found, raycast from self up and forward
        if (!engage)
        {
            source = transform.position + Vector3.forward * GridSystem.instance.squareSize.y + Vector3.up;
            engage = CheckRaycast(source);
        }

        //if nothing found, raycast from self up and back
        if (!engage)
        {
            source = transform.position + Vector3.back * GridSystem.instance.squareSize.y + Vector3.up;
            engage = CheckRaycast(source);
        }
    }

    private bool CheckRaycast(Vector3 source)
    {
        //confirm there are not enemies in x axis ahead
        bool foundEnemy = false;

        //raycast for all actors found ahead
        RaycastHit[] rayTargets = Physics.RaycastAll(source, Vector3.left, engageDistance, engageMask, QueryTriggerInteraction.Collide);
        // Casts left only, up to engageDistance on engageMask with triggers included; with
        // engageDistance 10, an actor 12 units ahead is not seen. RaycastAll returns hits
        // unsorted, so any qualifying hit ends the search.
        for (int x = 0; x < rayTargets.Length; x++)
        {
            //found actor?
            Actor enemyActor = rayTargets[x].transform.GetComponentInParent<Actor>();
            if (enemyActor != null)
            {
                // Intangible actors are skipped, such as the actor CEO_supermove hides during its
                // move.
                if (!enemyActor.intangible)
                {
                    //found engageable
                    if (enemyActor.faction != actor.faction || enemyActor.faction == Global.Factions.Alpha || actor.faction == Global.Factions.Alpha)
                    {
                        // An actor counts as opposing when the factions differ or when either side
                        // is Alpha, so Alpha is hostile to everyone, including other Alpha actors.
                        foundEnemy = true;
                        break;
                    }
                }
            }
        }
        return foundEnemy;
    }

    private void TakeAction(tkilla_ai_actions forcedAction = tkilla_ai_actions.none)
    {
        // A forced action runs and returns. Only none falls through to the second switch, which
        // runs the stored actionToTake; any other value, such as nothing, hits the default and
        // does nothing.
        switch (forcedAction)
        {
            case tkilla_ai_actions.advance:
                {
                    characterBehaviour.RunLeft(Time.deltaTime);
                }
                return;

            case tkilla_ai_actions.granade:
                {
                    characterBehaviour.ExecuteSpecial1(false, false);
                }
                return;

            case tkilla_ai_actions.rocket:
                {
                    characterBehaviour.ExecuteSpecial2(false, false);
                }
                return;

            case tkilla_ai_actions.speaker:
                {
                    characterBehaviour.ExecuteSpecial3(false, false);
                }
                return;

            case tkilla_ai_actions.shield:
                {
                    // The shield action is carried out through the basic attack.
                    characterBehaviour.ExecuteBasicAttack();
                }
                return;

            case tkilla_ai_actions.laser:
                {
                    characterBehaviour.ExecuteStrongAttack(false, false);
                }
                return;

            case tkilla_ai_actions.none:
                break;

            default:
                return;
        }

        switch (actionToTake)
        {
            case tkilla_ai_actions.advance:
                {
                    characterBehaviour.RunLeft(Time.deltaTime);
                }
                break;

            case tkilla_ai_actions.granade:
                {
                    characterBehaviour.ExecuteSpecial1(false, false);
                }
                break;

            case tkilla_ai_actions.rocket:
                {
                    characterBehaviour.ExecuteSpecial2(false, false);
                }
                break;

            case tkilla_ai_actions.speaker:
                {
                    characterBehaviour.ExecuteSpecial3(false, false);
                }
                break;

            case tkilla_ai_actions.shield:
                {
                    characterBehaviour.ExecuteBasicAttack();
                }
                break;

            case tkilla_ai_actions.laser:
                {
                    characterBehaviour.ExecuteStrongAttack(false, false);
                }
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Shield can be chosen only when the controller has been stunned at least once and its
    /// noShields flag is set; otherwise the roll leaves out chanceToShield.
    /// </summary>
    private void MakeAChoice()
    {
        //shielded version
        if (controller.stunCount >= 1 && controller.noShields)
        {
            MakeAChoiceWithShields();
        }
        //non shielded version
        else
        {
            MakeAChoiceWithoutShields();
        }
    }

    private void MakeAChoiceWithShields()
    {
        //chance to repeat last choice instead
        float perc = Random.Range(0f, 1f);
        if (perc < chanceToRepeat)
        {
            //repeat same choice
            return;
        }

        //get total chance
        float totalChance = chanceToNothing + chanceToAdvance + chanceToGranade + changeToRocket + chanceToSpeaker + chanceToShield;
        // Float Random.Range includes its maximum. Weights nothing 1, advance 2, grenade 1, rocket
        // 1, speaker 1 and shield 1 give a total of 7: perc 2.5 falls in (1, 3] and picks advance,
        // and perc 6.5 falls in (6, 7] and picks shield.
        perc = Random.Range(0f, totalChance);

        //do nothing
        if (perc <= chanceToNothing)
        {
            actionToTake = tkilla_ai_actions.nothing;
        }
        //advance
        else if (perc > chanceToNothing && perc <= chanceToNothing + chanceToAdvance)
        {
            actionToTake = tkilla_ai_actions.advance;
        }
        //toss grenade
        else if (perc > chanceToNothing + chanceToAdvance && perc <= chanceToNothing + chanceToAdvance + chanceToGranade)
        {
            // A zero weight makes its band empty, so that action can never be picked; when every
            // weight is zero, perc is 0 and nothing is chosen.
            actionToTake = tkilla_ai_actions.granade;
        }
        //rocket
        else if (perc > chanceToNothing + chanceToAdvance + chanceToGranade && perc <= chanceToNothing + chanceToAdvance + chanceToGranade + changeToRocket)
        {
            actionToTake = tkilla_ai_actions.rocket;
        }
        //speaker
        else if (perc > chanceToNothing + chanceToAdvance + chanceToGranade + changeToRocket && perc <= chanceToNothing + chanceToAdvance + chanceToGranade + changeToRocket + chanceToSpeaker)
        {
            actionToTake = tkilla_ai_actions.speaker;
        }
        //shield
        else if (perc > chanceToNothing + chanceToAdvance + chanceToGranade + changeToRocket + chanceToSpeaker && perc <= chanceToNothing + chanceToAdvance + chanceToGranade + changeToRocket + chanceToSpeaker + chanceToShield)
        {
            actionToTake = tkilla_ai_actions.shield;
        }
    }

    private void MakeAChoiceWithoutShields()
    {
        //chance to repeat last choice instead
        float perc = Random.Range(0f, 1f);
        if (perc < chanceToRepeat)
        {
            //repeat same choice
            return;
        }

        //get total chance
        float totalChance = chanceToNothing + chanceToAdvance + chanceToGranade + changeToRocket + chanceToSpeaker;
        // Uses the same bands without the shield weight. With nothing 1, advance 2, grenade 0,
        // rocket 0 and speaker 1 the total is 4, and perc 3.5 skips the empty grenade and rocket
        // bands to pick speaker.
        perc = Random.Range(0f, totalChance);

        //do nothing
        if (perc <= chanceToNothing)
        {
            actionToTake = tkilla_ai_actions.nothing;
        }
        //advance
        else if (perc > chanceToNothing && perc <= chanceToNothing + chanceToAdvance)
        {
            actionToTake = tkilla_ai_actions.advance;
        }
        //granade
        else if (perc > chanceToNothing + chanceToAdvance && perc <= chanceToNothing + chanceToAdvance + chanceToGranade)
        {
            actionToTake = tkilla_ai_actions.granade;
        }
        //rocket
        else if (perc > chanceToNothing + chanceToAdvance + chanceToGranade && perc <= chanceToNothing + chanceToAdvance + chanceToGranade + changeToRocket)
        {
            actionToTake = tkilla_ai_actions.rocket;
        }
        //speaker
        else if (perc > chanceToNothing + chanceToAdvance + chanceToGranade + changeToRocket && perc <= chanceToNothing + chanceToAdvance + chanceToGranade + changeToRocket + chanceToSpeaker)
        {
            actionToTake = tkilla_ai_actions.speaker;
        }
    }

    private void OnDisable()
    {
        //immediately disable turrets
        for(int x = 0; x < controller.turretsAvailable.Count; x++)
        {
            // Sets the HP of every listed turret to 0 when this component is disabled, including
            // when the boss object is destroyed.
            controller.turretsAvailable[x].actor.HP = 0;
        }
    }
}
