/*
 * Moves a character away each frame: manager.DetermineBackwards sets the facing and GoForward then
 * walks. UpdateState never changes state, so leaving retreat is up to code outside this class. The
 * manager is set only by the constructor, as this class has no Build method.
 */
using UnityEngine;

public class CharacterAIState_Retreat : MonoBehaviour, ICharacterAiState
{
    CharacterAiStateManager manager;

    public CharacterAIState_Retreat(CharacterAiStateManager manager)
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
        // The facing must be set before GoForward, which walks in the direction the character is
        // facing.
        manager.DetermineBackwards();
        manager.characterBehaviour.GoForward();
    }

    public void FixedUpdateState()
    {
    }
}
