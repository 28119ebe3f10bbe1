using UnityEngine;

public class EffectOnTriggerEnter : MonoBehaviour
{
	/// <summary>
	/// Spawns a pooled effect where another collider enters this trigger. Each frozen axis takes
	/// this trigger's own coordinate instead; for example, with only yAxisFreeze, a trigger at y 2
	/// and an entrant at (5, 0, 3) give (5, 2, 3).
	/// </summary>
	[Tooltip("effect will appear on entering object position, unless frozen on an axis, in that case, that axis will be trigger position")]
	public GameObject EffectToSpawn;
	public bool xAxisFreeze;
	public bool yAxisFreeze;
	public bool zAxisFreeze;

	void OnTriggerEnter(Collider other)
	{
		GameObject effectCloned = EffectsPool.instance.GetEffect(EffectToSpawn);

		Vector3 pos = other.transform.position;

		float newX = xAxisFreeze ? this.transform.position.x : pos.x;
		float newY = yAxisFreeze ? this.transform.position.y : pos.y;
		float newZ = zAxisFreeze ? this.transform.position.z : pos.z;

		effectCloned.transform.position = new Vector3(newX, newY, newZ);
		effectCloned.SetActive(true);
	}
}
