/*
 * Turns an effect to point along the direction this object moved between its first two recorded
 * Update positions. After that it does nothing more.
 */
using UnityEngine;

public class EffectAngleByMovement : MonoBehaviour
{

    public Transform effect;
    public bool unparentOnAngle;

    Vector3 firstPos;
    Vector3 secondPos;

    private void Update()
    {
        // Vector3.zero marks a sample not yet taken, so a position exactly at the world origin is
        // treated as unrecorded.
        if (firstPos == Vector3.zero || secondPos == Vector3.zero)
        {
            if (firstPos == Vector3.zero)
            {
                firstPos = transform.position;
            }
            else if(secondPos == Vector3.zero)
            {
                secondPos = transform.position;
                CalculateAngle();
            }
        }
    }

    void CalculateAngle()
    {
        float angle = Mathf.Atan2(secondPos.y - firstPos.y, secondPos.x - firstPos.x);

        effect.localEulerAngles = new Vector3(effect.localRotation.x, effect.localRotation.y, angle * Mathf.Rad2Deg);
        // Forces a positive x scale so the angled effect is not mirrored.
        transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);

        if (unparentOnAngle)
        {
            transform.SetParent(null);
        }
    }
}
