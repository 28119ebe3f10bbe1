using UnityEngine;

/// <summary>
/// After a set number of physics steps, clears the rigidbody's velocity, applies one impulse of
/// direction times impulse, and can then disable itself.
/// </summary>
public class ImpulseOnFrame : MonoBehaviour
{
	public Rigidbody rigidbody;
	public int frame;
	public float impulse;
	public Vector3 direction;
	public bool deanableOnComplete = true;

	int frameCount;
	bool activate;


	void Start()
	{
		if (rigidbody == null)
		{
			rigidbody = GetComponent<Rigidbody>();
		}
	}

	void OnEnable()
	{
		// The count restarts on each enable, but activate stays true after the first impulse, so
		// the impulse fires once per component.
		frameCount = 0;
	}

	void FixedUpdate()
	{
		if (!activate)
		{
			frameCount++;
			if (frameCount >= frame)
			{
				activate = true;
				Impulse();
				if (deanableOnComplete)
				{
					this.enabled = false;
				}
			}
		}
	}

	void Impulse()
	{
		rigidbody.velocity = Vector3.zero;
		rigidbody.AddForce(direction * impulse, ForceMode.Impulse);
	}
}
