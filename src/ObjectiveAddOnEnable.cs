using UnityEngine;

/// <summary>
/// Data for one goal. The id links the completion scripts, ObjectiveSystem and the UI entries.
/// </summary>
[System.Serializable]
public class Objective
{
    public string name;
    public string id;
    public bool completed;
    public bool failed;
    [TextArea]
    public string description;
    public GameObject[] objectsToActivateOnFinish;
    public GameObject[] objectsToDeactivateOnFinish;

}
public class ObjectiveAddOnEnable : MonoBehaviour
{
    public Objective objective;
    public bool destroyThisOnAdd;
    private void OnEnable()
    {
        // Adding the same objective again, for example by re-enabling this object, is ignored by
        // ObjectiveUI while its id is still queued or listed.
        ObjectiveSystem.instance.AddObjective(objective);
        if (destroyThisOnAdd)
        {
            Destroy(gameObject);
        }
    }
}
