using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows poison particles sized to the parent actor's hurtbox and keeps their emission in step with
/// the actor's poison points. OnEnable shapes the emitter box, saves the configured amountParticles
/// as a baseline, resets the counter to zero and raises it to one. A coroutine then moves the
/// counter one step every 0.2 seconds toward poisonPoints plus that baseline. It destroys this
/// object once poisonPoints is zero or below.
/// </summary>
public class EffectPoisoned : MonoBehaviour
{
	public ParticleSystem particleSystem;
	public float amountParticles = 1;

	Actor parentActor;

	ParticleSystem.EmissionModule emission;

	float originalAmountParticles;

	void OnEnable()
	{
		parentActor = GetComponentInParent<Actor>();

		if(parentActor != null)
		{
			BoxCollider hurtboxCollider = parentActor.hurtbox.GetComponent<BoxCollider>();
			Transform hurtboxTransform = parentActor.hurtbox.transform;

			ParticleSystem.ShapeModule shape = particleSystem.shape;
			// The emitter box covers two thirds of the scaled hurtbox width, half its height and
			// its full depth; a width of 3 at scale 1 gives 2.
			shape.boxThickness = new Vector3((hurtboxCollider.size.x * hurtboxTransform.localScale.x) / 3 * 2, (hurtboxCollider.size.y * hurtboxTransform.localScale.y) / 2, hurtboxCollider.size.z * hurtboxTransform.localScale.z);
		}

		// The baseline must be read before the counter is reset just below.
		originalAmountParticles = amountParticles;

		emission = particleSystem.emission;
		amountParticles = 0;
		PoisonUp();
		StartCoroutine(BurnCheck());
	}

	public void PoisonUp()
	{
		amountParticles += 1;

		// The rate is always one above the counter, so it follows the counter as it moves.
		emission.rateOverTime = new ParticleSystem.MinMaxCurve(amountParticles + 1);
	}

	public void PoisonDown()
	{
		amountParticles -= 1;

		emission.rateOverTime = new ParticleSystem.MinMaxCurve(amountParticles + 1);
	}

	IEnumerator BurnCheck()
	{
		while (true)
		{
			yield return new WaitForSeconds(.2f);

			if (parentActor.poisonPoints > 0)
			{
				// With baseline 1 and poisonPoints 3 the target is 4, so the counter goes 1, 2, 3,
				// 4, one step per check.
				if (parentActor.poisonPoints + originalAmountParticles > amountParticles)
				{
					PoisonUp();
				}
				else if (parentActor.poisonPoints + originalAmountParticles < amountParticles)
				{
					PoisonDown();
				}
			}
			else
			{
				Destroy(this.gameObject);
			}
		}
	}
}
