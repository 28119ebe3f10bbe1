/*
 * Completes objectiveId as soon as this object is enabled, then destroys the object.
 */
using UnityEngine;

public class ObjectiveCompleteOnEnable : MonoBehaviour
{
    public string objectiveId;
    private void OnEnable()
    {
        ObjectiveSystem.instance.CompleteObjective(objectiveId);
        Destroy(gameObject);
    }

}
