/*
 * Casts a box each physics step from sourcePoint along laserDirection, with its reach growing
 * toward maxDistance until something on mask is hit. Each frame, the visual and the hitbox are
 * scaled to that length, and a pooled hit effect appears at the contact point every
 * framesBetweenVfx hits.
 */
using UnityEngine;

public class TKilla_Laser : MonoBehaviour
{
    public Transform sourcePoint;
    public Vector3 laserDirection;
    public LayerMask mask;

    public float maxDistance = 100;
    public float currentDistance;
    public float timeToMaxDistance = 1;
    float distanceIncrease;

    public Transform visual;
    public Transform hitboxTransform;
    public Hitbox hitbox;

    public GameObject hitVfx;
    public int framesBetweenVfx = 2;
    int framesBetweenVfxCounter;


    RaycastHit hitPoint;
    float hitDistance;
    bool hitSuccess;

    void Start()
    {
        // Growth rate in units per second. For example, 100 / 1 gives 100.
        distanceIncrease = maxDistance / timeToMaxDistance;
    }

    private void OnEnable()
    {
        // Each activation starts the beam again from zero length.
        currentDistance = 0;
    }


    void Update()
    {
        visual.localScale = new Vector3(hitDistance, visual.localScale.y, visual.localScale.z);
        hitboxTransform.localScale = new Vector3(hitDistance + 0.1f, hitboxTransform.localScale.y, hitboxTransform.localScale.z);
    }

    private void FixedUpdate()
    {
        // The cast only reaches currentDistance, so a hit pins the reach to the contact, and the
        // reach grows again only after a miss.
        if (Physics.BoxCast(sourcePoint.position, transform.localScale, laserDirection, out hitPoint, transform.rotation, currentDistance, mask, QueryTriggerInteraction.Collide))
        {
            hitDistance = Vector3.Distance(sourcePoint.position, hitPoint.point);
            currentDistance = hitDistance;
            hitSuccess = true;
        }
        else
        {
            hitSuccess = false;
            hitDistance = currentDistance;
            currentDistance += distanceIncrease * Time.fixedDeltaTime;
            if (currentDistance > maxDistance)
            {
                currentDistance = maxDistance;
            }
        }

        if (hitSuccess)
        {
            framesBetweenVfxCounter++;
            // Counts hit steps and spawns an effect whenever the count reaches framesBetweenVfx.
            if (framesBetweenVfxCounter == framesBetweenVfx)
            {
                framesBetweenVfxCounter = 0;
                GameObject effect = EffectsPool.instance.GetEffect(hitVfx);
                effect.transform.position = hitPoint.point;
                effect.SetActive(true);
            }
        }
    }
}
