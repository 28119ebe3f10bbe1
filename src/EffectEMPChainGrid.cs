using UnityEngine;

/// <summary>
/// Points every bouncer's end along a direction, scaling x by grid square width and distance, and z
/// by the square's depth, keeping its y.
/// </summary>
public class EffectEMPChainGrid : MonoBehaviour
{
	public ContinuousRepeatedBounce[] bouncers;

	float squareDistance;

	public void SetDirection(Vector3 direction, int distance)
	{
		for (int j = 0; j < bouncers.Length; j++)
		{
			bouncers[j].endPoint = new Vector3(direction.x * GridSystem.instance.squareSize.x * distance, bouncers[j].endPoint.y, direction.z * GridSystem.instance.squareSize.y);
		}
	}
}
