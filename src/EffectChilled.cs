/*
 * Tints the parent actor's sprite toward a chilled color in proportion to the actor's chill
 * slow-down, and steps a particle emission rate toward the actor's chill points. OnEnable finds
 * the actor, its AnimationHandler and that handler's sprite renderer, caches the emission module
 * and starts a coroutine. Every 0.2 seconds the coroutine moves amountParticles one step toward
 * chillPoints, and destroys this object once chillPoints is zero or below. FixedUpdate starts a
 * new timed color blend whenever chillSlowDown changes. OnDisable puts the sprite back to white.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EffectChilled : MonoBehaviour
{
	public float timeToChange = .1f;
	/// <summary>
	/// White is the unchilled end of the tint blend and the color restored in OnDisable.
	/// </summary>
	Color normalColor = Color.white;

	public float amountParticles = 1;

	Actor parentActor;
	AnimationHandler animationHandler;
	SpriteRenderer spriteRenderer;

	public ParticleSystem particleSystem;
	public Color TargetFinalChilledColor;
	float timeToChangeCounter;
	float perc;
	Color targetColor;
	Color currentColor;
	float prevChillSlow;
	/// <summary>
	/// True while a blend of timeToChange seconds is in progress.
	/// </summary>
	bool changingColor;

	ParticleSystem.EmissionModule emission;

	void OnEnable()
	{
		parentActor = GetComponentInParent<Actor>();
		if (parentActor != null)
		{
			animationHandler = parentActor.GetComponent<AnimationHandler>();
		}

		if (animationHandler != null)
		{
			spriteRenderer = animationHandler.spriteRenderer;
		}
		emission = particleSystem.emission;
		StartCoroutine(ChillCheck());
	}

	void OnDisable()
	{
		if (spriteRenderer != null)
		{
			spriteRenderer.color = normalColor;
		}
	}

	void FixedUpdate()
	{
		// Without an actor and renderer from OnEnable there is nothing to tint.
		if (parentActor == null || spriteRenderer == null) return;

		CheckOnChill();
		CheckOnColor();
	}

	void CheckOnChill()
	{
		if (prevChillSlow != parentActor.chillSlowDown)
		{
			// For example, chillSlowDown 0.5 gives a color halfway between white and
			// TargetFinalChilledColor. Starting from the sprite's present color lets a change
			// arriving mid-blend continue from where the tint already is.
			targetColor = Color.Lerp(normalColor, TargetFinalChilledColor, parentActor.chillSlowDown);
			currentColor = spriteRenderer.color;
			prevChillSlow = parentActor.chillSlowDown;
			changingColor = true;
			timeToChangeCounter = 0;
		}
	}

	void CheckOnColor()
	{
		if (changingColor)
		{
			timeToChangeCounter += Time.deltaTime;
			if (timeToChangeCounter >= timeToChange)
			{
				// Clamping makes the last step land exactly on the target. With timeToChange 0.1,
				// perc is 0.6 after 0.06 seconds and 1 at the end.
				timeToChangeCounter = timeToChange;
				changingColor = false;
			}
			perc = timeToChangeCounter / timeToChange;
			spriteRenderer.color = Color.Lerp(currentColor, targetColor, perc);
		}
	}

	IEnumerator ChillCheck()
	{
		while (true)
		{
			yield return new WaitForSeconds(.2f);

			if (parentActor.chillPoints > 0)
			{
				// When the counts are equal the rate is left alone; each step moves by one, so
				// large gaps close over several checks.
				if (parentActor.chillPoints > amountParticles)
				{
					ChillUp();
				}
				else if (parentActor.chillPoints < amountParticles)
				{
					ChillDown();
				}
			}
			else
			{
				Destroy(this.gameObject);
			}
		}
	}

	public void ChillUp()
	{
		amountParticles += 1;

		// The rate is always one above the counter.
		emission.rateOverTime = new ParticleSystem.MinMaxCurve(amountParticles + 1);
	}

	public void ChillDown()
	{
		amountParticles -= 1;

		emission.rateOverTime = new ParticleSystem.MinMaxCurve(amountParticles + 1);
	}
}
