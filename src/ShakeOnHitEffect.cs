/*
 * Shakes the object around its local origin for shakeDuration seconds after Shake is called, and
 * pauses with the game. Progress p = timeCounter / shakeDuration drives a sine of shakeAmount
 * half-cycles, so 16 gives 8 full swings. An envelope sin(πp) scales it, rising from 0 and falling
 * back to 0. The offset is applied along axisToShake and, when rotationToShake is non-zero, also
 * as degrees of rotation about that axis.
 */
using System;
using UnityEngine;

public class ShakeOnHitEffect : MonoBehaviour
{
	public float shakeMultiplier = 1f;

	public float shakeAmount = 16f;

	public float shakeDuration;

	public bool active;

	public Vector3 axisToShake = Vector3.right;

	public Vector3 rotationToShake = Vector3.zero;

	private float timeCounter;

	private void Update()
	{
		if (GeneralGameController.instance.IsPaused() || GeneralGameController.instance.IsPseudoPaused() || GeneralGameController.instance.IsRealTimePause())
		{
			return;
		}
		if (active)
		{
			timeCounter += Time.deltaTime;
			float num = timeCounter / shakeDuration;
			float f = Mathf.Sin((float)Math.PI * num);
			float num2 = Mathf.Sin(shakeAmount * (float)Math.PI * num) * f * shakeMultiplier;
			// Past the duration, the offset is forced to 0, the counter is reset and the shake
			// ends, so the object settles at its local origin.
			if (timeCounter > shakeDuration)
			{
				num2 = 0f;
				timeCounter = 0f;
				active = !active;
			}
			// Overwrites localPosition outright, so any other local offset on this transform is
			// lost while shaking.
			base.transform.localPosition = new Vector3(num2 * axisToShake.x, num2 * axisToShake.y, num2 * axisToShake.z);
			if (rotationToShake != Vector3.zero)
			{
				base.transform.localEulerAngles = Vector3.zero;
				base.transform.Rotate(rotationToShake, num2);
				if (!active)
				{
					base.transform.localRotation = Quaternion.identity;
				}
			}
		}
	}

	/// <summary>
	/// Calls made while a shake is running are ignored rather than restarting it.
	/// </summary>
	public void Shake()
	{
		if (!active)
		{
			active = true;
			timeCounter = 0f;
		}
	}
}
