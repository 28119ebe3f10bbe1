/*
 * This destroys its GameObject after CountDown seconds of unpaused time.
 */
using UnityEngine;

public class SelfDestruct : MonoBehaviour
{
	public float CountDown;

	private float timeCounter;

	void Start ()
	{
		timeCounter = 0;
	}
	void Update ()
	{
		// While the game controller reports a pause, no time is counted. With no controller
		// instance, time always counts.
		if (GeneralGameController.instance != null && GeneralGameController.instance.IsPaused())
		{
			return;
		}

		timeCounter += Time.deltaTime;
		if (timeCounter >= CountDown)
		{
			Destroy(this.gameObject);
		}
	}
}
