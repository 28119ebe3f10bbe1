/*
 * Each frame, this places the object at the followed transform's position plus a fixed offset.
 */
using UnityEngine;


public class SimpleFollow : MonoBehaviour 
     
{

    public Transform follow;
    public Vector3 offset;

    void Update () {

		// With no target, the object stays where it is.
		if (follow!=null)
        	transform.position = follow.transform.position + offset;
    }
}
