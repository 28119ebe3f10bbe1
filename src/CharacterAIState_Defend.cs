/*
 * A placeholder state: it can move the manager to any other state by reassigning currentState, but
 * its UpdateState and FixedUpdateState are empty, so nothing in this class ever leaves the defend
 * state. Unlike the other states, it is not a MonoBehaviour and it has no Build method.
 */
using UnityEngine;

public class CharacterAIState_Defend: ICharacterAiState
{
    CharacterAiStateManager manager;

    public CharacterAIState_Defend(CharacterAiStateManager manager)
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
    }

    public void FixedUpdateState()
    {
    }
}
