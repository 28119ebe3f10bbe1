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
        // Y and Z turn 6 degrees per second for each RPM, so 10 RPM is 60 degrees per second; X
        // instead turns by Repeat(time*xRPM, 1), less than one degree per frame.
        transform.Rotate(Mathf.Repeat(Time.time * xRPM, 1f), 6 * yRPM * Time.deltaTime, 6 * zRPM * Time.deltaTime);
    }
}
