using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Registry of faction bases; destroyed entries stay in the list and are skipped on lookup.
/// </summary>
public class BasesHandler : MonoBehaviour
{
	private void Awake()
	{
		BasesHandler.instance = this;
		if (this.bases == null)
		{
			this.bases = new List<Actor>();
		}
	}

	private void OnDisable()
	{
		if (BasesHandler.instance == this)
		{
			BasesHandler.instance = null;
		}
	}

	public void RegisterBase(Actor newBase)
	{
		this.bases.Add(newBase);
	}

	public Vector3 FindClosestEnemyBase(Vector3 pos, Global.Factions myFaction)
	{
		// The search starts from a point 1000 units along x, so a base is chosen only if it is
		// closer than that point. Bases of myFaction are skipped.
		Vector3 vector = Vector3.right * 1000f;
		for (int i = 0; i < this.bases.Count; i++)
		{
			if (!(this.bases[i] == null) && this.bases[i].faction != myFaction && Vector3.Distance(pos, this.bases[i].transform.position) < Vector3.Distance(pos, vector))
			{
				vector = this.bases[i].transform.position;
			}
		}
		return vector;
	}

	/// <summary>
	/// Returns the first live base of the faction, or null when there is none.
	/// </summary>
	public Actor GetBase(Global.Factions faction)
	{
		Actor result = null;
		for (int i = 0; i < this.bases.Count; i++)
		{
			if (!(this.bases[i] == null) && this.bases[i].faction == faction)
			{
				result = this.bases[i];
				break;
			}
		}
		return result;
	}

	public static BasesHandler instance;

	public List<Actor> bases;
}
