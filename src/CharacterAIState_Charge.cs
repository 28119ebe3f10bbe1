/*
 * Keeps a character advancing until it finds something to fight, then hands control to another
 * state by reassigning the manager's currentState. UpdateState makes the per-frame decisions, and
 * FixedUpdateState scans for non-player enemies on the physics step. The manager must be set
 * through the constructor or Build before either update runs.
 */
using UnityEngine;

public class CharacterAIState_Charge : MonoBehaviour, ICharacterAiState
{
    //This is managed by the state manager
    CharacterAiStateManager manager;
    bool checkForEnemy;

    public CharacterAIState_Charge(CharacterAiStateManager manager)
    {
        this.manager = manager;
    }

    public void Build(CharacterAiStateManager manager)
    {
        this.manager = manager;
    }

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
        // The state only acts when the actor is in its normal state on an activable frame; at any
        // other time it falls back to ponder.
        if (manager.actor.state_normal && manager.actor.activable_frame)
        {
            //First we hunt for a enemy
            if (manager.AI_hunter)
            {
                if (manager.AI_huntForPlayer)
                {
                    manager.HuntForPlayer();
                }
                // There is no return after the switch to chase, so the attack checks below can
                // overwrite currentState in the same frame. Attack therefore wins when both apply.
                if (manager.targetCharacter != null)
                {
                    ToChaseState();
                }
            }
            // Melee and ranged characters are tested against the same minHuntDistance threshold.
            if ((manager.AI_melee || manager.AI_advanced_melee) && manager.checkForTargetDistance <= manager.minHuntDistance)
            {
                ToAttackState();
            }
            else
            if (manager.Ai_ranged && manager.checkForTargetDistance <= manager.minHuntDistance)
            {
                ToAttackState();
            } else
            if (manager.state_attack.special1TargetAvailable || manager.state_attack.special2TargetAvailable || manager.state_attack.special3TargetAvailable)
            {
                ToAttackState();
            }
            else
            {
                // With nothing to attack, the forward direction is chosen first so that GoForward
                // moves the right way.
                manager.DetermineForward();
                manager.characterBehaviour.GoForward();
            }
        }
        else
        {
            ToPonderState();
        }
    }

    public void FixedUpdateState()
    {
        // A hunter searches for the player in UpdateState and for other enemies here, so exactly
        // one of the two searches runs.
        if (manager.AI_hunter && !manager.AI_huntForPlayer)
        {
            manager.HuntForEnemy();
        }
    }
}
