/*
 * Moves the Actor of any collider entering this trigger to the world position moveTo, but only
 * when its faction equals activateByFaction.
 */
using UnityEngine;

public class OnTriggerEnterMoveTriggered : MonoBehaviour
{
	private void OnTriggerEnter( Collider other )
	{
		Actor actor = other.GetComponent<Actor>();

		if ( actor != null && actor.faction == activateByFaction )
		{
			actor.transform.position = moveTo;
		}
	}

	public Global.Factions activateByFaction;

	public Vector3 moveTo;
}
