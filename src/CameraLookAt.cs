/*
 * Smoothly turns this object toward lootAtObject each frame, blending from the last smoothed
 * rotation so that sudden target moves are eased, and keeps roll at zero.
 */
using UnityEngine;

public class CameraLookAt : MonoBehaviour
{
    public float dampeningStrength = 1f;
    public Transform lootAtObject;
    public Vector3 limits;
    Transform myTransform;
    Quaternion prevLookAt;
    Quaternion newLookAt;
    Quaternion finalLookAt;
    void Start()
    {
        myTransform = transform;
        myTransform.LookAt(lootAtObject);
        myTransform.localEulerAngles = new Vector3(myTransform.localEulerAngles.x, myTransform.localEulerAngles.y, 0f);
        prevLookAt = myTransform.rotation;
    }

    void Update()
    {
        if(lootAtObject != null)
        {
            myTransform.LookAt(lootAtObject);
            newLookAt = myTransform.rotation;
            // Each frame covers deltaTime × dampeningStrength of the remaining turn, so at 60 fps
            // with strength 1 it covers about 1.7% per frame; higher values track faster.
            finalLookAt = Quaternion.Slerp(prevLookAt, newLookAt, Time.deltaTime * dampeningStrength);
            myTransform.rotation = finalLookAt;
            myTransform.localEulerAngles = new Vector3(myTransform.localEulerAngles.x, myTransform.localEulerAngles.y, 0f);
            prevLookAt = finalLookAt;
        }  
    }
}
