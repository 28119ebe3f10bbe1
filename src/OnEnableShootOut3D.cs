/*
 * On enable, this launches the Rigidbody with an impulse at a given angle in the XY plane.
 */
using UnityEngine;

public class OnEnableShootOut3D : MonoBehaviour
{

	public float force;
	public float angle;

	Rigidbody rigidbody;

	void Awake()
	{
		rigidbody = GetComponent<Rigidbody>();
	}

	void OnEnable()
	{
		// Degrees are converted to radians. For example, angle 90 gives direction (0,1,0),
		// straight up.
		float angleInRad = Mathf.PI/180f * angle;

		Vector3 direction = new Vector3(Mathf.Cos(angleInRad), Mathf.Sin(angleInRad), 0f);

		// Clearing velocity first means each launch ignores any leftover motion.
		rigidbody.velocity = Vector3.zero;
		rigidbody.AddForce(direction * force, ForceMode.Impulse);
	}
}
