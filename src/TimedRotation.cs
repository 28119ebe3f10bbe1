/*
 * Rotates the object's local Euler angles from initialRotation to finalRotation over timeTaken
 * seconds of scaled time. On each enable it can replace any axis of either endpoint with a random
 * angle, writes the start angles to the transform and restarts the timer. Update then interpolates
 * until the timer reaches timeTaken.
 */
using UnityEngine;

public class TimedRotation : MonoBehaviour {
    public float timeTaken;
    public Vector3 initialRotation;
    public Vector3 finalRotation;

    public bool randomizeInitialRotationX;
    /// <summary>
    /// A zero vector in any of these range fields means a random angle over a full turn rather than
    /// a range.
    /// </summary>
    public Vector2 RndInitRotXRange;

    public bool randomizeInitialRotationY;
    public Vector2 RndInitRotYRange;

    public bool randomizeInitialRotationZ;
    public Vector2 RndInitRotZRange;

    public bool randomizeFinalRotationX;
    public Vector2 RndFinRotXRange;

    public bool randomizeFinalRotationY;
    public Vector2 RndFinRotYRange;

    public bool randomizeFinalRotationZ;
    public Vector2 RndFinRotZRange;

    bool active;
    float timer;

    void OnEnable()
    {
        timer = 0;
        active = true;

        //Set random initial
        if (randomizeInitialRotationX)
        {
            // A zero range uses the integer overload, giving whole degrees from 0 to 359; a set
            // range such as (-15, 15) uses the float overload, which includes both ends.
            if (RndInitRotXRange == Vector2.zero)
                initialRotation = new Vector3(Random.Range(0, 360), initialRotation.y, initialRotation.z);
            else
                initialRotation = new Vector3(Random.Range(RndInitRotXRange.x, RndInitRotXRange.y), initialRotation.y, initialRotation.z);
        }
        if (randomizeInitialRotationY)
        {
            if (RndInitRotYRange == Vector2.zero)
                initialRotation = new Vector3(initialRotation.x, Random.Range(0, 360), initialRotation.z);
            else
                initialRotation = new Vector3(initialRotation.x, Random.Range(RndInitRotYRange.x, RndInitRotYRange.y), initialRotation.z);
        }
        if (randomizeInitialRotationZ)
        {
            if (RndInitRotZRange == Vector2.zero)
                initialRotation = new Vector3(initialRotation.x, initialRotation.y, Random.Range(0, 360));
            else
                initialRotation = new Vector3(initialRotation.x, initialRotation.y, Random.Range(RndInitRotZRange.x, RndInitRotZRange.y));
        }
        // The randomized values are stored in the public fields themselves, and the start angles
        // are applied before the final angles are chosen.
        transform.localEulerAngles = initialRotation;

        //Set random final
        if (randomizeFinalRotationX)
        {
            if (RndFinRotXRange == Vector2.zero)
                finalRotation = new Vector3(Random.Range(0, 360), finalRotation.y, finalRotation.z);
            else
                finalRotation = new Vector3(Random.Range(RndFinRotXRange.x, RndFinRotXRange.y), finalRotation.y, finalRotation.z);
        }
        if (randomizeFinalRotationY)
        {
            if (RndFinRotYRange == Vector2.zero)
                finalRotation = new Vector3(finalRotation.x, Random.Range(0, 360), finalRotation.z);
            else
                finalRotation = new Vector3(finalRotation.x, Random.Range(RndFinRotYRange.x, RndFinRotYRange.y), finalRotation.z);
        }
        if (randomizeFinalRotationZ)
        {
            if (RndFinRotZRange == Vector2.zero)
                finalRotation = new Vector3(finalRotation.x, finalRotation.y, Random.Range(0, 360));
            else
                finalRotation = new Vector3(finalRotation.x, finalRotation.y, Random.Range(RndFinRotZRange.x, RndFinRotZRange.y));
        }
    }

    public void setRotation(Vector3 rotation)
    {
        transform.localEulerAngles = rotation;
        // Restarts the animation clock and reactivates it after snapping to the given angles.
        timer = 0f;
        active = true;
    }

	// Update is called once per frame
	void Update () {
        if(active)
        {
            // If timeTaken is 0 this never runs, so the object stays at initialRotation.
            if (timer < timeTaken)
            {
                timer += Time.deltaTime;

                // The timer is clamped so the last frame uses t = 1 and lands exactly on
                // finalRotation.
                if (timer >= timeTaken)
                {
                    timer = timeTaken;
                    active = false;
                }

                // Interpolation is per component, not the shortest turn: z going from 350 to 10
                // passes through 180 at the midpoint. With timeTaken 2, a timer of 0.5 gives t =
                // 0.25.
                transform.localEulerAngles = Vector3.Lerp(initialRotation, finalRotation, timer / timeTaken);
            }
        }
	}
}
