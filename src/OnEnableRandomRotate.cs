/*
 * Each enable gives the transform a random local rotation within the min/max Euler ranges,
 * optionally seeded and limited in count.
 */
using UnityEngine;

public class OnEnableRandomRotate : MonoBehaviour
{
    /// <summary>
    /// -1 means unlimited unseeded rotations. A positive value counts the remaining seeded
    /// rotations. At 0, enabling no longer changes the rotation.
    /// </summary>
    public int enables = -1;


    public Vector3 minRotation;
	public Vector3 maxRotation;

	void OnEnable()
	{
        if(enables == -1 || enables > 0)
        {
            if (enables > 0)
            {
                // This reseeds Unity's shared random state with the counter. Starting from 3, the
                // seeds are 3, then 2, then 1, so the sequence repeats across runs.
                Random.InitState(enables);
            }
            transform.localEulerAngles = new Vector3(Random.Range(minRotation.x, maxRotation.x),
                                     Random.Range(minRotation.y, maxRotation.y),
                                     Random.Range(minRotation.z, maxRotation.z));

            if (enables > 0)
            {
                enables--;
            }
        }
	}
}
