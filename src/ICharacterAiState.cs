/*
 * Contract for an AI state: frame and fixed-step updates plus six transitions.
 */
using UnityEngine;

public interface ICharacterAiState
{
    void UpdateState();
    void FixedUpdateState();
    void ToPonderState();
    void ToChargeState();
    void ToChaseState();
    void ToRetreatState();
    void ToAttackState();
    void ToDefendState();
}
