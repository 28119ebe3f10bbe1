/*
 * In FixedUpdate, this deactivates the listed objects one at a time, in array order, one after
 * every framesPerObject+1 physics steps.
 */
using UnityEngine;
using UnityEngine.UI;

public class SequentialDeactivation : MonoBehaviour
{
	public float framesPerObject;
	public GameObject[] objects;
    
    int index = 0;
    bool activate = false;
    int frameCount = 0;
    private void OnEnable()
    {
        // This arms only before the first object is handled. index is never reset, so re-enabling
        // after completion does nothing.
        if (index == 0)
        {
            activate = true;
        }
    }

    void FixedUpdate ()
	{
        if(activate)
        {
            frameCount++;
            // With framesPerObject 0, an object is deactivated on every physics step.
            if (frameCount > framesPerObject)
            {
                objects[index].SetActive(false);
                index++;
                frameCount = 0;

                if(index>=objects.Length)
                {
                    activate = false;
                }
            }
        }
	}
}
