/*
 * Completes objectiveId once the hitbox's id appears among ObjectiveSystem's recorded signature
 * attacks, checking on alternate frames. It then clears every recorded signature attack and
 * destroys itself.
 */
using UnityEngine;

public class ObjectiveSignatureAttack : MonoBehaviour
{
    public string objectiveId;
    public Hitbox signatureAttack;

    private bool check = false;

    void Update()
    {
        if (check)
        {
            if (ObjectiveSystem.instance != null)
            {
                if (ObjectiveSystem.instance.CheckSignatureAttacks(signatureAttack.hitboxId))
                {
                    ObjectiveSystem.instance.CompleteObjective(objectiveId);
                    ObjectiveSystem.instance.ClearSignatureAttacks();
                    Destroy(gameObject);
                }
            }
        }

        check = !check;
    }
}
