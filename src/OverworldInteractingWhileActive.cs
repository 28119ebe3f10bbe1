/*
 * Sets OverworldInteraction's interacting flag while this object is enabled and clears it on
 * disable.
 */
using UnityEngine;

public class OverworldInteractingWhileActive : MonoBehaviour
{
	private void OnEnable()
	{
        OverworldInteraction.instance.interacting = true;
	}

    private void OnDisable()
	{
        OverworldInteraction.instance.interacting = false;
	}
}
