using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Encases the parent actor in a spawned ice-block actor while it is frozen. OnEnable places the
/// block at the actor's ground position, hides the actor's visuals and deals it an ice hit, and a
/// coroutine copies the actor's faction to the block at the end of the frame. Update keeps the
/// block under the actor. When state_frozen clears, it breaks the block, shows the visuals again,
/// plays the destroyed animation and destroys itself. While the block's HP is zero, each Update
/// applies the post-frozen status.
/// </summary>
public class EffectFrozen : MonoBehaviour
{
	[Range(0f, 2f)]
	public float damageReceivedScale = .5f;

	Actor parentActor;

	public Actor FrozenSolidPrefab;
	Actor iceBlock;
	TowerAnimations animations;

	float oldLife;
	float newLife;
	ParticleSystem psys;


	void OnEnable()
	{
		parentActor = GetComponentInParent<Actor>();

		iceBlock = Instantiate(FrozenSolidPrefab);
		StartCoroutine(WaitOneFrame());
		animations = iceBlock.GetComponent<TowerAnimations>();
		
		// Setting y to 0 puts the block on the ground plane under the actor.
		iceBlock.transform.position = new Vector3(parentActor.transform.position.x, 0, parentActor.transform.position.z);

		if (animations != null)
		{
			animations.PlayBuild();
		}
		oldLife = iceBlock.MaxHP;

		iceBlock.gameObject.SetActive(true);
		parentActor.visualObject.SetActive(false);
		parentActor.TakeDamage(1, 10, 0, 0, 3, 90, new List<Global.StatusEffects>() { }, Global.DamageType.ice, new AttackProperties());
	}

	IEnumerator WaitOneFrame()
	{
		yield return new WaitForEndOfFrame();
		iceBlock.faction = parentActor.faction;
		iceBlock.hurtbox.faction = parentActor.faction;
	}


	void Update()
	{
		if (parentActor.state_frozen)
		{
			if (iceBlock != null)
			{
				if (parentActor.state_aerial || parentActor.state_tumble)
				{
					// While the actor is airborne or tumbling, the block follows it one unit
					// below, not on the ground.
					iceBlock.transform.position = parentActor.transform.position + Vector3.down;
				}
				else
				{
					iceBlock.transform.position = new Vector3(parentActor.transform.position.x, 0, parentActor.transform.position.z);
				}
			}
		}
		else
		{
			if (iceBlock != null)
			{
				// Dealing a huge final hit removes the block through its own damage handling.
				iceBlock.TakeFinalDamage(1000000);
			}
			if (parentActor != null && parentActor.visualObject != null)
			{
				parentActor.visualObject.SetActive(true);
			}
			if (animations != null)
			{
				animations.PlayDestroyed();
			}
			Destroy(this.gameObject);
		}

		if (iceBlock.HP == 0)
		{
			parentActor.Status_ApplyPostFrozen();
		}
	}
}
