using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Places the listed effects evenly on a circle of the given radius, in the local plane
/// perpendicular to the chosen axis, either once at Start or every frame.
/// </summary>
public class EffectCircleDistribution : MonoBehaviour
{
	public float radius = 2f;
	public Vector3 axis;
	public List<GameObject> effects;
	public bool initialDistribution;
	public bool updatedDistribution;

	void Start()
	{
		if (initialDistribution)
		{
			Distribute();
		}
	}

	void Update()
	{
		if (updatedDistribution)
		{
			Distribute();
		}
	}

	void Distribute()
	{
		for (int j = 0; j < effects.Count; j++)
		{
			// Missing or inactive entries are removed from the list, and j is stepped back so the
			// entry that shifts into this slot is not skipped; the angle spacing then uses the
			// smaller count.
			if (effects[j] == null || (effects[j] != null && !effects[j].activeInHierarchy))
			{
				effects.RemoveAt(j);
				j--;
				continue;
			}

			// With 4 effects the angles are 0, π/2, π and 3π/2.
			float angleDiv = (float)j * Mathf.PI * 2f / (float)effects.Count;
			Vector3 pos = Vector3.zero;
			Vector3 rot = Vector3.zero;
			// If several axis components are positive, the last matching branch (z) wins; if none
			// are, every effect goes to the local origin with zero rotation.
			if (axis.x > 0)
			{
				pos = new Vector3(0, Mathf.Cos(angleDiv) * radius, Mathf.Sin(angleDiv) * radius);
				rot = new Vector3(Mathf.Rad2Deg * (angleDiv - Mathf.PI / 2), 0, 0);
			}
			if (axis.y > 0)
			{
				pos = new Vector3(Mathf.Cos(angleDiv) * radius, 0, Mathf.Sin(angleDiv) * radius);
				rot = new Vector3(0, Mathf.Rad2Deg * (angleDiv - Mathf.PI / 2), 0);
			}
			if (axis.z > 0)
			{
				pos = new Vector3(Mathf.Cos(angleDiv) * radius, Mathf.Sin(angleDiv) * radius, 0);
				rot = new Vector3(0, 0, Mathf.Rad2Deg * (angleDiv - Mathf.PI / 2));
			}

			effects[j].transform.localPosition = pos;
			effects[j].transform.localEulerAngles = rot;
		}
	}
}
