/*
 * Each physics step casts a ray from this object along raycastDirection, including against
 * triggers. On a hit it deactivates and then activates its object lists. Without disableOnComplete
 * this repeats on every step that the ray hits.
 */
using UnityEngine;

public class OnRaycastHitActivate : MonoBehaviour
{
    public Vector3 raycastDirection;
    public float raycastDistance;
    public LayerMask raycastMask;

    public GameObject[] thingsToActivate;
    public GameObject[] thingsToDeactivate;
    public bool disableOnComplete;

    void FixedUpdate()
    {
        RaycastHit hit;
        if(Physics.Raycast(transform.position, raycastDirection, out hit, raycastDistance, raycastMask, QueryTriggerInteraction.Collide))
        {
            for (int i = 0; i < thingsToDeactivate.Length; i++)
            {
                thingsToDeactivate[i].SetActive(false);
            }
            for (int i = 0; i < thingsToActivate.Length; i++)
            {
                thingsToActivate[i].SetActive(true);
            }

            if (disableOnComplete)
            {
                enabled = false;
            }
        }
    }
}
