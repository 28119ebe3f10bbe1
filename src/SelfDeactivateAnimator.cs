/*
 * After CountDown seconds from enable, this turns off the GameObject's Animator, leaving the
 * object active.
 */
using UnityEngine;

public class SelfDeactivateAnimator : MonoBehaviour
{
	public float CountDown;

	private float localCount=0;
    private Animator anim;

	void OnEnable()
	{
        localCount = 0f;
        // The Animator is fetched on each enable.
        anim = GetComponent<Animator>();
    }

    void Update()
    {
        localCount += Time.deltaTime;
        if(localCount >= CountDown)
        {
            // After the time is up, this keeps running and disables the Animator again every
            // frame.
            anim.enabled = false;
        }
    }
}
