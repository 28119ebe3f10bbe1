using UnityEngine;

/// <summary>
/// Copies the other transform's scale once at start; later changes are not followed.
/// </summary>
public class TransformFollowScale : MonoBehaviour {
    public Transform scaleToFollow;
	// Use this for initialization
	void Start () {
        transform.localScale = scaleToFollow.localScale;
	}
}
