/*
 * Each frame, this keeps a flat projection object under another object at a fixed height,
 * shrinking it as the object rises.
 */
using UnityEngine;

public class ProjectDown : MonoBehaviour
{
    public GameObject projectingObject;
    public GameObject projection;
    public float projectionHeight = 0.01f;

    private Vector3 scale;

    void Start()
    {
        if (projectingObject == null)
        {
            // With no projecting object set, the projection follows this GameObject.
            projectingObject = this.gameObject;
        }

        // The base scale is captured once, and only its x is used afterward.
        scale = projection.transform.localScale;
    }

    void Update()
    {
        projection.transform.position = new Vector3(projectingObject.transform.position.x, projectionHeight, projectingObject.transform.position.z);
        // The size drops by half the height. With base x 1, height 1 gives 0.5, and height 2 or
        // more gives 0 after the clamp below.
        float scaleMul = scale.x - (projectingObject.transform.position.y / 2);
        if(scaleMul < 0)
        {
            scaleMul = 0;
        }

        projection.transform.localScale = new Vector3(scaleMul, scaleMul, scaleMul);
        // The rotation is forced flat each frame, 90° on x.
        projection.transform.localEulerAngles = new Vector3(90, 0, 0);
    }
}
