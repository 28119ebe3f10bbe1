/*
 * Counts down from Global.deathFrames by one per physics step, and toggles visualObject on or off
 * whenever the count equals an entry of Global.deathFrameEffect. At zero or below it destroys its
 * own GameObject if destroyOnComplete is set; otherwise the count keeps falling.
 */
using UnityEngine;

public class VisualDeathEffect : MonoBehaviour
{
	public GameObject visualObject;

	public bool destroyOnComplete;

	private int framesDead = Global.deathFrames;

	private void FixedUpdate()
	{
		framesDead--;
		if (visualObject != null)
		{
			for (int i = 0; i < Global.deathFrameEffect.Length; i++)
			{
				if (framesDead == Global.deathFrameEffect[i])
				{
					visualObject.SetActive(!visualObject.activeInHierarchy);
					// The break stops duplicate entries from toggling twice and cancelling each
					// other out.
					break;
				}
			}
		}
		if (framesDead <= 0 && destroyOnComplete)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}
}
