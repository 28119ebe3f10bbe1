/*
 * Drives a character toward its current target. It attacks when the target is close or a special
 * attack has a target, and it returns to ponder under hitstun or when the target is lost or leaves
 * the interest range. Otherwise it turns toward the target, sometimes shifts one row toward the
 * target's row, and walks forward. Facing changes are rate-limited: a successful turn sets
 * faceOtherwayFramesCounter and FixedUpdateState counts it down, so the character cannot flip back
 * and forth every frame.
 */
using UnityEngine;

public class CharacterAIState_Chase : MonoBehaviour, ICharacterAiState
{
    CharacterAiStateManager manager;
    /// <summary>
    /// Gate passed to Util.RandomChance on each chase step before a lane change is even considered.
    /// A second roll against manager.canChangeLane follows.
    /// </summary>
    public float changeLaneChance = 0.1f;
    /// <summary>
    /// Number of fixed steps the character must wait after a successful turn before it may turn
    /// again.
    /// </summary>
    public int faceOtherWayFrames = 20;
    /// <summary>
    /// Turning is allowed only when this is zero or below. It is reset after a turn and decremented
    /// in FixedUpdateState.
    /// </summary>
    public int faceOtherwayFramesCounter;

    public CharacterAIState_Chase(CharacterAiStateManager manager)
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
    }

    public void ToChargeState()
    {
        manager.currentState = manager.state_charge;
    }

    public void ToChaseState()
    {
        manager.currentState = manager.state_chase;
    }

    public void ToDefendState()
    {
        manager.currentState = manager.state_defend;
    }

    public void ToPonderState()
    {
        manager.currentState = manager.state_ponder;
    }

    public void ToRetreatState()
    {
        manager.currentState = manager.state_retreat;
    }

    public void UpdateState()
    {
        // The attack checks run before the hitstun check, so a target in range starts an attack
        // even while the actor is in hitstun.
        if ((manager.AI_melee || manager.AI_advanced_melee) && manager.checkForTargetDistance <= manager.minHuntDistance)
        {
            ToAttackState();
            return;
        }

        if (manager.state_attack.special1TargetAvailable || manager.state_attack.special2TargetAvailable || manager.state_attack.special3TargetAvailable)
        {
            ToAttackState();
            return;
        }

        if(manager.actor.hitStun > 0)
        {
            ToPonderState();
            return;
        }

        ChaseEnemyTarget(manager.minHuntDistance);
    }

    /// <summary>
    /// minDistance is a dead zone: on the same row, facing is left unchanged while the target stays
    /// within ±minDistance on x.
    /// </summary>
    void ChaseEnemyTarget(float minDistance)
    {
        // Only targetActor is checked here. The code below also reads targetCharacter without a
        // check, so it is expected to be set whenever targetActor is.
        if (manager.targetActor == null)
        {
            ToPonderState();
            return;
        }

        if(Util.RandomChance(changeLaneChance))
        if (manager.canChangeLane > 0 && manager.changeLaneCooldown <= 0)
        {
            // The float Random.Range includes both ends, so with canChangeLane at 0.5 about half
            // of these rolls pass.
            float random = UnityEngine.Random.Range(0f, 1f);
            if (random < manager.canChangeLane)
            {
                // The row comparisons are strict, so at most one of the down and up shifts can
                // fire. Each shift restarts the cooldown with an int Random.Range that excludes
                // its maximum; for example, a range of (30, 60) gives 30 to 59.
                if (manager.targetCharacter.currentRow < manager.characterBehaviour.currentRow)
                if (manager.canChangeLaneDown)
                {
                    manager.characterBehaviour.ShiftRowDown();
                    manager.changeLaneCooldown = Random.Range((int)manager.changeLaneCooldownRange.x, (int)manager.changeLaneCooldownRange.y);
                }
                if (manager.targetCharacter.currentRow > manager.characterBehaviour.currentRow)
                if (manager.canChangeLaneUp)
                {
                    manager.characterBehaviour.ShiftRowUp();
                    manager.changeLaneCooldown = Random.Range((int)manager.changeLaneCooldownRange.x, (int)manager.changeLaneCooldownRange.y);
                }
            }
        }

        // Only x is compared below, so assigning to a Vector2 drops nothing that is used.
        Vector2 enemyPosition = manager.targetActor.transform.position;
        Vector3 myPosition = transform.position;

        // On the same row, facing respects the minDistance dead zone. On a different row,
        // DetermineEnemyForward turns toward the target with no dead zone.
        if (manager.targetCharacter.currentRow == manager.characterBehaviour.currentRow)
        {
            if (enemyPosition.x < myPosition.x - minDistance)
            {
                if (faceOtherwayFramesCounter <= 0)
                {
                    bool b = manager.characterBehaviour.FaceLeft();
                    if (b)
                        faceOtherwayFramesCounter = faceOtherWayFrames;
                }
            }
            else if (enemyPosition.x > myPosition.x + minDistance)
            {
                if (faceOtherwayFramesCounter <= 0)
                {
                    bool b = manager.characterBehaviour.FaceRight();
                    if (b)
                        faceOtherwayFramesCounter = faceOtherWayFrames;
                }
            }
        }
        else
        {
            DetermineEnemyForward();
        }

        // If the target is more than targetInterestRange.x away on either side, interests are
        // cleared and the state returns to ponder instead of moving. For example, with a range of
        // 10, me at x = 0 and the enemy at x = 12, the result is ponder.
        if (enemyPosition.x < myPosition.x - manager.targetInterestRange.x)
        {
            manager.ClearInterests();
            ToPonderState();
        }else
        if (enemyPosition.x > myPosition.x + manager.targetInterestRange.x)
        {
            manager.ClearInterests();
            ToPonderState();
        }
        else
        {
            // GoForward follows whatever facing was set above this frame.
            manager.characterBehaviour.GoForward();
        }
    }

    public void FixedUpdateState()
    {
        // The counter only decreases while positive, so it settles at zero.
        if(faceOtherwayFramesCounter > 0)
        {
            faceOtherwayFramesCounter--;
        }
    }

    //when I'm meant to be going foward but the enemy is behind me. I turn around
    public void DetermineEnemyForward()
    {
        // Uses the same turn cooldown as ChaseEnemyTarget. Without a target character, the
        // manager's own DetermineForward chooses the facing instead.
        if (manager.targetCharacter != null)
        {
            if (manager.targetCharacter.transform.position.x < transform.position.x)
            {
                if (faceOtherwayFramesCounter <= 0)
                {
                    bool b = manager.characterBehaviour.FaceLeft();
                    if (b)
                        faceOtherwayFramesCounter = faceOtherWayFrames;
                }
            }
            else
            {
                if (faceOtherwayFramesCounter <= 0)
                {
                    bool b = manager.characterBehaviour.FaceRight();
                    if (b)
                        faceOtherwayFramesCounter = faceOtherWayFrames;
                }
            }
        }
        else
        {
            manager.DetermineForward();
        }
    }
}
