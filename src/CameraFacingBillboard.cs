/*
 * Each frame while amActive is set, turns this object to face the same way as m_Camera, keeping
 * world up as up; autoInit switches it on at Awake.
 */
using UnityEngine;

public class CameraFacingBillboard : MonoBehaviour
{
	public Camera m_Camera;
    public bool amActive;
    public bool autoInit;
    GameObject myContainer;

    private void Awake()
    {
        if(autoInit)
        {
            amActive = true;
        }
    }
    void Update()
	{
        if (amActive)
        {
            transform.LookAt(transform.position + m_Camera.transform.rotation * Vector3.forward, 
            Vector3.up);
        }
	}
}
