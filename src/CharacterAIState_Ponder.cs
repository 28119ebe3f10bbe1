/*
 * The idle decision state. After a random wait, it attacks a target in range, chases or retreats
 * from an interesting target, or charges, runs away or walks when it has no target; otherwise it
 * wanders, alternating between walking and idling. Every transition method here re-rolls
 * ponderFramesCounter, so the wait is drawn when ponder hands off and is consumed the next time
 * ponder runs. While the actor cannot act, it may trigger natural attacks through the attack state
 * instead. Non-player enemy hunting runs in FixedUpdateState.
 */
using UnityEngine;

public class CharacterAIState_Ponder : MonoBehaviour, ICharacterAiState
{
    //This is managed by the state manager
    CharacterAiStateManager manager;
    /// <summary>
    /// Set to true at the start of each UpdateState. The branches that keep the character in ponder
    /// set it to false, which makes it wander that frame.
    /// </summary>
    bool iveMadeMyChoice;

    /// <summary>
    /// Per-call chance, once the minimum idle frames have passed, of starting to walk.
    /// </summary>
    public float wonderChance = 0.05f;
    /// <summary>
    /// Per-call chance, once the minimum walking frames have passed, of stopping.
    /// </summary>
    public float stopWonderingChance = 0.03f;

    /// <summary>
    /// Despite its name, this is the minimum number of walking calls before a stop may be rolled.
    /// </summary>
    public int minFramesToWonder = 10;
    /// <summary>
    /// The minimum number of idle calls before a start may be rolled.
    /// </summary>
    public int minFramesToStopWondering = 10;

    bool wondering;
    int frameCounter;

    /// <summary>
    /// The int Random.Range excludes y, so (10, 30) gives a wait of 10 to 29 UpdateState calls.
    /// </summary>
    public Vector2Int ponderFrames;
    int ponderFramesCounter;
    bool checkForEnemy;

    public CharacterAIState_Ponder(CharacterAiStateManager manager)
    {
        this.manager = manager;
    }

    public void Build(CharacterAiStateManager manager)
    {
        this.manager = manager;
    }

    //------------------------STANDARD STATE SHIFTS-------------------
    public void ToAttackState()
    {
        manager.currentState = manager.state_attack;
        ponderFramesCounter = UnityEngine.Random.Range(ponderFrames.x, ponderFrames.y);
    }

    public void ToChargeState()
    {
        manager.currentState = manager.state_charge;
        ponderFramesCounter = UnityEngine.Random.Range(ponderFrames.x, ponderFrames.y);
    }

    public void ToChaseState()
    {
        manager.currentState = manager.state_chase;
        ponderFramesCounter = UnityEngine.Random.Range(ponderFrames.x, ponderFrames.y);
    }

    public void ToDefendState()
    {
        manager.currentState = manager.state_defend;
        ponderFramesCounter = UnityEngine.Random.Range(ponderFrames.x, ponderFrames.y);
    }

    public void ToPonderState()
    {
        manager.currentState = manager.state_ponder;
        ponderFramesCounter = UnityEngine.Random.Range(ponderFrames.x, ponderFrames.y);
    }

    public void ToRetreatState()
    {
        manager.currentState = manager.state_retreat;
        ponderFramesCounter = UnityEngine.Random.Range(ponderFrames.x, ponderFrames.y);
    }

    //-----------------------------------------------------------------

    public void UpdateState()
    {
        iveMadeMyChoice = true;
        //if I am active and available to make a decision
        if (manager.actor.state_normal && manager.actor.activable_frame)
        {
            // The countdown only advances on frames when the actor can act, so hitstun does not
            // use up the wait.
            if (ponderFramesCounter > 0)
            {
                ponderFramesCounter--;
            }
            else
            {
                //First we hunt for a enemy
                if (manager.AI_hunter)
                {
                    if (manager.AI_huntForPlayer)
                    {
                        manager.HuntForPlayer();
                    }
                }

                // The ranged check is reached only for characters that are not melee. A melee
                // character out of range falls through to the target logic below.
                if (manager.AI_melee || manager.AI_advanced_melee)
                {

                    //Check to see if that enemy is in melee range
                    if (manager.checkForTargetDistance <= manager.minHuntDistance)
                    {

                        ToAttackState();
                        return;
                    }
                }
                else
                if (manager.Ai_ranged)
                {
                    //Check to see if that enemy is in attack range

                    if (manager.checkForTargetDistance <= manager.minHuntDistance)
                    {
                        ToAttackState();
                        return;
                    }
                }

                //then we check for a target and if there is one
                if (manager.targetCharacter != null)
                {
                    //I'm set on the enemy im considering
                    if (!manager.AI_NonCombatant)
                    {
                        // If the target fails the interest check, interests are cleared and the
                        // character wanders this frame instead.
                        if (manager.CheckTargetInterest() == true)
                        {
                            // A character that is neither a hunter nor an evasor falls through and
                            // wanders even when the target is interesting.
                            if (manager.AI_hunter || manager.AI_evasor)
                            {
                                //If i'm a AI hunter I transition into chase
                                if (manager.AI_hunter)
                                {
                                    ToChaseState();
                                    return;
                                }
                                else
                                //If i'm a AI Evasor I transition into Retreat
                                if (manager.AI_evasor)
                                {
                                    ToRetreatState();
                                    return;
                                }
                            }
                        }
                        else
                        {
                            manager.ClearInterests();
                        }
                    }
                    else
                    {

                        // Non-combatants never attack or chase; they only turn toward an
                        // interesting target and then wander.
                        if (manager.CheckTargetInterest() == true)
                        {
                            manager.DetermineEnemyForward();
                        }
                    }
                    iveMadeMyChoice = false;
                }
                else
                //if no target then I become an aggressive roamer
                {
                    // Priority is charge, then run away, then straight run. A straight runner
                    // still reaches WonderAround afterwards, which also issues a walk or idle in
                    // the same call.
                    if (manager.AI_charge)
                    {
                        ToChargeState();
                        return;
                    }
                    else
                    if (manager.AI_runAway)
                    {
                        ToRetreatState();
                        return;
                    }
                    else
                    if (manager.AI_straightRun)
                    {
                        manager.characterBehaviour.GoForward();
                    }

                    iveMadeMyChoice = false;
                }

                if (!iveMadeMyChoice)
                {
                    WonderAround();
                }
            }
        }
        else
        {
            // When the actor cannot act but has a current attack and any positive natural chance,
            // the natural attacks run instead of the state. Otherwise wandering is cleared, so the
            // next wander starts from idle.
            if(manager.characterBehaviour.currentAttack != null)
            if(manager.state_attack.chanceToNaturalBasic > 0 || manager.state_attack.chanceToNaturalStrong > 0 || manager.state_attack.chanceToNaturalSpecial > 0)
            {
                manager.state_attack.ExecuteNaturals();
                return;
            }
            wondering = false;
        }
    }

    public void FixedUpdateState()
    {
        if (manager.AI_hunter && !manager.AI_huntForPlayer)
        {
            //First we hunt for a enemy
            manager.HuntForEnemy();

        }
    }

    /// <summary>
    /// Alternates between walking and idling. frameCounter is shared by both phases and reset at
    /// each switch. For example, with minFramesToWonder at 10, a walk lasts 10 calls before each
    /// later call rolls stopWonderingChance.
    /// </summary>
    void WonderAround()
    {
        if (wondering)
        {
            manager.characterBehaviour.GoForward();
            if (frameCounter >= minFramesToWonder)
            {
                if (Util.RandomChance(stopWonderingChance))
                {
                    frameCounter = 0;
                    wondering = false;
                }
            }
            else
            {
                frameCounter++;
            }
        }
        else
        {
            manager.characterBehaviour.ExecuteIdle();
            if (frameCounter >= minFramesToStopWondering)
            {
                if (Util.RandomChance(wonderChance))
                {
                    // A coin flip picks left if the character can move left; otherwise it tries
                    // right. If neither side is possible, it stays idle without resetting
                    // frameCounter, so it rolls again on the next call.
                    if (Util.RandomChance(0.5f) && manager.characterBehaviour.canMoveLeft)
                    {
                        manager.characterBehaviour.FaceLeft();
                        frameCounter = 0;
                        wondering = true;
                    }
                    else
                    {
                        if (manager.characterBehaviour.canMoveRight)
                        {
                            manager.characterBehaviour.FaceRight();
                            frameCounter = 0;
                            wondering = true;
                        }
                    }
                }
            }
            else
            {
                frameCounter++;
            }
        }
    }
}
