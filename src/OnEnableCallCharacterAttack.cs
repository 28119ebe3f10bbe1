/*
 * Calls ExecuteStrongAttack on the referenced character, with both flags false, whenever this
 * object is enabled.
 */
using UnityEngine;

public class OnEnableCallCharacterAttack: MonoBehaviour
{
    public ActorCharacterBehaviour characterBehaviour;

    void OnEnable()
    {
        characterBehaviour.ExecuteStrongAttack(false, false);
    }
}
