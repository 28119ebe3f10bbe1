using UnityEngine;

public class ContinuousRotation : MonoBehaviour
{
    public float xRPM;
    public float yRPM;
    public float zRPM;

    public bool randomAngleStart;
    public bool randomDirection;

    void Start()
    {
        if (randomAngleStart)
        {
            // Only axes that will spin get a random start angle, so static axes keep their
            // authored rotation.
            if (xRPM != 0f)
            {
                transform.Rotate(Vector3.right, Random.Range(0, 360));
            }
            if (yRPM != 0f)
            {
                transform.Rotate(Vector3.up, Random.Range(0, 360));
            }
            if (zRPM != 0f)
            {
                transform.Rotate(Vector3.forward, Random.Range(0, 360));
            }
        }
    }

    void Update()
    {
        // X, Y and Z turn 6 degrees per second for each RPM, so 10 RPM is 60 degrees per second.
        transform.Rotate(6 * xRPM * Time.deltaTime, 6 * yRPM * Time.deltaTime, 6 * zRPM * Time.deltaTime);
    }
}
