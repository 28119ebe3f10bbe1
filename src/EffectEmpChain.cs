using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps a registry, reached through a static instance, that groups hit actors under the Hitbox
/// that reached them. AddChain records each actor at most once per hitbox. The list is only created
/// in Start, so AddChain needs Start to have run first.
/// </summary>
public class EffectEmpChain : MonoBehaviour
{
	public static EffectEmpChain instance;
	List<EmpChain> emps;

	bool active;

	void OnEnable()
	{
		// Whichever copy was enabled last becomes the shared instance.
		instance = this;
	}

	// Start is called before the first frame update
	void Start()
	{
		emps = new List<EmpChain>();
	}

	// Update is called once per frame
	void Update()
	{
		if (!active) return;
	}

	public void AddChain(Hitbox source, Actor actor)
	{
		bool createChain = false;
		bool addActor = false;
		int index = -1;

		// createChain means an entry for this hitbox already exists, and addActor means the actor
		// is already in it.
		for (int j = 0; j < emps.Count; j++)
		{
			if (emps[j].hitboxId == source)
			{
				createChain = true;
				index = j;
				for (int i = 0; i < emps[j].actors.Count; i++)
				{
					if (emps[j].actors[i] == actor)
					{
						addActor = true;
						break;
					}
				}
				break;
			}
		}

		if (!createChain)
		{
			EmpChain empChain = new EmpChain();
			empChain.hitboxId = source;
			empChain.actors.Add(actor);
			emps.Add(empChain);
		}

		if (createChain && !addActor)
		{
			emps[index].actors.Add(actor);
		}

		active = true;
	}
}

/// <summary>
/// One hitbox together with the actors it has reached.
/// </summary>
public class EmpChain
{
	public Hitbox hitboxId;
	public List<Actor> actors = new List<Actor>();
}
