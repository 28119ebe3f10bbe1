/*
 * Once enabled, this deactivates its own GameObject after CountDown seconds.
 */
using UnityEngine;

public class SelfDeactivate : MonoBehaviour
{
	public float CountDown;

	private float localCount=0;

	void OnEnable()
	{
        // Resetting on enable gives every activation the full countdown.
        localCount = 0f;
	}

    void Update()
    {
        localCount += Time.deltaTime;
        if(localCount >= CountDown)
        {
            gameObject.SetActive(false);
        }
    }
}
