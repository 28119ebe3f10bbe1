/*
 * On each enable, this sets a random local scale within the min/max box.
 */
using UnityEngine;

public class OnEnableRandomScale : MonoBehaviour
{
	public Vector3 minScale;
	public Vector3 maxScale;
	public bool parented = false;

	void OnEnable()
	{
		// Each axis is drawn separately, so the scale is usually non-uniform.
		transform.localScale = new Vector3(Random.Range(minScale.x, maxScale.x),
		                                   Random.Range(minScale.y, maxScale.y),
		                                   Random.Range(minScale.z, maxScale.z));
	}
}
