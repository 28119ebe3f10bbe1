/*
 * On each enable, this picks a random offset within the min/max box, one axis at a time.
 */
using UnityEngine;

public class OnEnableRandomMove : MonoBehaviour
{

	public Vector3 minPositions;
	public Vector3 maxPositions;
	public bool parented = false;

	void OnEnable()
	{
		Vector3 newRotation = new Vector3(Random.Range(minPositions.x, maxPositions.x),
		                                 Random.Range(minPositions.y, maxPositions.y),
		                                 Random.Range(minPositions.z, maxPositions.z));

		if(parented)
		{
			// When parented, the offset replaces the local position. Otherwise it is added to the
			// world position, so repeated enables drift further each time.
			transform.localPosition = newRotation;
		}
		else
		{
			transform.position += newRotation;
		}
	}
}
