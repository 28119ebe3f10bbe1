using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Emits damage particles on the parent actor while its health ratio is below the first threshold,
/// picking the emission rate from the threshold list.
/// </summary>
public class EffectTurretDamage : MonoBehaviour
{
	Actor attachedActor;

	public ParticleSystem particleSystem;
	public DamageThreshold[] thresholds;

	ParticleSystem.EmissionModule emission;

	void Awake()
	{
		emission = particleSystem.emission;
	}

	void OnEnable()
	{
		attachedActor = GetComponentInParent<Actor>();
		emission.rateOverTime = new ParticleSystem.MinMaxCurve((float)thresholds[0].particleAmount);
		StartCoroutine(CheckHealth());
	}

	IEnumerator CheckHealth()
	{
		while (true)
		{
			yield return new WaitForSeconds(.2f);
			// The effect is removed when health rises above the first threshold's percent or the
			// actor's HP reaches zero.
			if (attachedActor.HP / attachedActor.MaxHP > thresholds[0].damageBelowPercent || attachedActor.HP <= 0)
				Destroy(this.gameObject);

			// Every threshold whose percent exceeds the ratio overwrites the rate, so the last
			// match in array order wins; thresholds 0.5 and 0.25 at ratio 0.2 use the second.
			for (int i = 0; i < thresholds.Length; i++)
			{
				if (thresholds[i].damageBelowPercent > (attachedActor.HP / attachedActor.MaxHP))
				{
					emission.rateOverTime = new ParticleSystem.MinMaxCurve((float)thresholds[i].particleAmount);
				}
			}
		}
	}
}
