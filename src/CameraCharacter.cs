/*
 * Publishes the most recently awakened CameraCharacter through the static instance field.
 */
using UnityEngine;

public class CameraCharacter : MonoBehaviour
{
	private void Awake()
	{
		CameraCharacter.instance = this;
	}

	public static CameraCharacter instance;
}
