/*
 * Updates a set of effect child objects every frame. It copies scale from another transform,
 * applies scaleFactor to each effect, and can place effects on the floor below. For floor
 * placement, FixedUpdate casts a ray down against mask and keeps the current and previous hit
 * distances and their difference. Update then places each effect that far below, with the
 * difference as a correction, and scales and tints it by distance. frameCount, counted in
 * FixedUpdate since enable, sets the window in which TryCancel may deactivate the object.
 */
using UnityEngine;

public class EffectSettings : MonoBehaviour
{
    public GameObject[] effects;
    public bool followParent;
    public Transform scaleWith;
    public Vector3 scaleFactor = Vector3.one;
    public bool proyectToFloor;
    public bool scaleByProjection = true;
    public Vector2 scaleByDistance = Vector2.one;

    [Header("Sprite Coloring")]
    public bool colorByDistance;
    public Color colorByDistanceFloor = Color.black;
    public Color colorByDistanceCeiling = Color.black;

    public LayerMask mask;
    public float maxProyectionDistance = 20f;
    public Vector2Int framesToCancel;

    int frameCount = 0;

    bool haveHit;
    float hitDistance;

    float prevDistance;
    float distanceDiff;

    bool checkRaycast = true;

    float currentY;
    Vector3 prevEffectPos;

    private void OnEnable()
    {
        frameCount = 0;
        currentY = transform.position.y;
        haveHit = true;
        checkRaycast = true;
    }

    private void Update()
    {
        if (scaleWith != null)
        {
            transform.localScale = scaleWith.localScale;
        }

        for (int i = 0; i < effects.Length; i++)
        {
            // With scaleByProjection on, this scale is replaced later in the same frame by the
            // distance-based scale.
            effects[i].transform.localScale = scaleFactor;
        }

        if (proyectToFloor)
        {
            FloorProjection();
        }
    }

    bool firstYCheck = false;
    void FloorProjection()
    {
        if (proyectToFloor)
        {
            for (int i = 0; i < effects.Length; i++)
            {
                effects[i].SetActive(true);

                // Each effect is placed hitDistance below this object, raised by 0.05.
                // distanceDiff is added or subtracted based on whether the hit got closer and how
                // hitDistance compares with the object's world height. For example, height 3 and
                // hit 1.5 in the last branch give 3 - 1.45 = 1.55.
                if (prevDistance > hitDistance)
                {
                    if (hitDistance > transform.position.y)
                    {
                        effects[i].transform.position = new Vector3(effects[i].transform.position.x, transform.position.y - (hitDistance - distanceDiff - 0.05f), effects[i].transform.position.z);
                    }
                    else
                    {
                        effects[i].transform.position = new Vector3(effects[i].transform.position.x, transform.position.y - (hitDistance - 0.05f), effects[i].transform.position.z);
                    }
                }
                else if (hitDistance < transform.position.y)
                {
                    effects[i].transform.position = new Vector3(effects[i].transform.position.x, transform.position.y - (hitDistance + distanceDiff - 0.05f), effects[i].transform.position.z);
                }
                else
                {
                    effects[i].transform.position = new Vector3(effects[i].transform.position.x, transform.position.y - (hitDistance - 0.05f), effects[i].transform.position.z);
                }

                if (scaleByProjection)
                {
                    // For example, hit 5, diff 0, max 20 and scaleByDistance (1, 0.5) give t =
                    // 0.25 and a scale of 0.875. Vector3.Lerp clamps t, so a negative x can only
                    // come from negative scaleByDistance values, and those are zeroed.
                    effects[i].transform.localScale = Vector3.Lerp(
                        Vector3.one * scaleByDistance.x,
                        Vector3.one * scaleByDistance.y,
                        (hitDistance - distanceDiff) / maxProyectionDistance);

                    if (effects[i].transform.localScale.x < 0)
                    {
                        effects[i].transform.localScale = Vector3.zero;
                    }

                }

                if (colorByDistance)
                {
                    SpriteRenderer sRenderer = effects[i].GetComponentInChildren<SpriteRenderer>();
                    if (sRenderer != null)
                    {
                        sRenderer.color = Color.Lerp(colorByDistanceFloor, colorByDistanceCeiling, (hitDistance - distanceDiff) / maxProyectionDistance);
                    }
                }
            }
            checkRaycast = false;
        }

        // On the first frame the object's height changes, all effects are put back to the height
        // effects[0] had last frame, overriding the placement above. firstYCheck is only reset
        // once the height holds still.
        if (currentY != transform.position.y)
        {
            currentY = transform.position.y;

            checkRaycast = true;
            if (!firstYCheck)
            {
                firstYCheck = true;


                for (int i = 0; i < effects.Length; i++)
                {
                    effects[i].transform.position = new Vector3(effects[i].transform.position.x, prevEffectPos.y, effects[i].transform.position.z);
                }
            }
        }
        else
        {
            firstYCheck = false;
        }

        if (effects.Length > 0)
        {
            prevEffectPos = effects[0].transform.position;
        }
    }

    public void TryCancel()
    {
        if (framesToCancel != Vector2.zero)
        {
            // Both bounds are exclusive, so (5, 20) cancels only at frameCount 6 to 19. (0, 0)
            // disables cancelling.
            if (frameCount > framesToCancel.x && frameCount < framesToCancel.y)
            {
                gameObject.SetActive(false);
            }
        }
    }

    private void FixedUpdate()
    {
        frameCount++;

        if (proyectToFloor)
        {
            RaycastHit hit;

            // On a miss, both distances become zero and distanceDiff keeps its last value.
            if (Physics.Raycast(transform.position, -Vector3.up, out hit, maxProyectionDistance, mask))
            {
                haveHit = true;
                prevDistance = hitDistance;
                hitDistance = hit.distance;
                // Stored as an absolute value, so the branches in FloorProjection decide its sign.
                distanceDiff = Mathf.Abs(hitDistance - prevDistance);
                Debug.DrawRay(transform.position, -Vector3.up, Color.green);

            }
            else
            {
                haveHit = false;
                hitDistance = 0f;
                prevDistance = 0f;
            }
        }
    }

    public void SetParent(Transform parent)
    {
        if (followParent)
        {
            transform.SetParent(parent);
        }
    }
}
