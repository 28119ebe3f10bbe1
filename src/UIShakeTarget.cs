/*
 * Jitters target around the anchored position it had at Start. ShakeEffect adds an independent
 * random offset on x and y, each within [-1, 1] times magnitude times effectMultiplier.
 */
using UnityEngine;

public class UIShakeTarget : MonoBehaviour
{
	public RectTransform target;

	public Vector2 originalPos;

	public float magnitude = 1f;

	public float returnMagnitude = 1f;

	public float effectMultiplier;

	private void Start()
	{
		originalPos = target.anchoredPosition;
	}

	private void OnEnable()
	{
	}

	private void ShakeEffect()
	{
		// Clamp(-3, 0, 1) returns 0, so this factor is 1. effectMultiplier defaults to 0, which
		// gives no movement until it is set.
		float num = 1f - Mathf.Clamp(-3f, 0f, 1f);
		float num2 = UnityEngine.Random.value * 2f - 1f;
		float num3 = UnityEngine.Random.value * 2f - 1f;
		num2 *= magnitude * num * effectMultiplier;
		num3 *= magnitude * num * effectMultiplier;
		target.anchoredPosition = new Vector3(originalPos.x + num2, originalPos.y + num3);
	}
}
