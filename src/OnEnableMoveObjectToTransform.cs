/*
 * Each time the component is enabled, it snaps the chosen object to the reference transform's
 * world position.
 */
using UnityEngine;

public class OnEnableMoveObjectToTransform : MonoBehaviour
{
	public GameObject gameObjectToMove;
	public Transform transformLocation;
	public bool parented = false;

	void OnEnable()
	{
		if(parented)
		{
			// The reference's world position is written into localPosition, so it is read relative
			// to the moved object's parent.
			gameObjectToMove.transform.localPosition = transformLocation.position;
		}
		else
		{
			gameObjectToMove.transform.position = transformLocation.position;
		}
	}
}
