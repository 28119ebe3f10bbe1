/*
 * On enable, this sets the target object's rotation to fixed Euler angles.
 */
using UnityEngine;

public class OnEnableRotateObject : MonoBehaviour
{
	public GameObject gameObjectToRotate;
	public Vector3 rotationToRotate;
	public bool parented = false;

	void OnEnable()
	{
		if(parented)
		{
			// When parented, the angles are relative to the parent. Otherwise they are world
			// angles.
			gameObjectToRotate.transform.localEulerAngles = rotationToRotate;
		}
		else
		{
			gameObjectToRotate.transform.eulerAngles = rotationToRotate;
		}
	}
}
