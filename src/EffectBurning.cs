/*
 * Fits a burning particle effect to the parent Actor's hurtbox and keeps its emission rate in step
 * with the actor's burningPoints. OnEnable resets the count to one. A coroutine then checks every
 * 0.2 seconds and moves amountParticles one unit toward burningPoints per check. It destroys the
 * effect once burningPoints is zero or less.
 */
using System.Collections;
using UnityEngine;

public class EffectBurning : MonoBehaviour
{
    public ParticleSystem particleSystem;
    Actor parentActor;
    ParticleSystem.EmissionModule emission;

    public float amountParticles = 1;

    private void OnEnable()
    {
        parentActor = GetComponentInParent<Actor>();
        if (parentActor != null)
        {
            BoxCollider hurtbox = parentActor.hurtbox.GetComponent<BoxCollider>();
            Transform hurtboxTransform = parentActor.hurtbox.transform;

            var shape = particleSystem.shape;
            // The emitter box is two thirds of the hurtbox width, half its height and its full
            // depth, each scaled by the hurtbox's local scale.
            shape.boxThickness = new Vector3(
                (hurtbox.size.x * hurtboxTransform.localScale.x / 3) * 2,
                (hurtbox.size.y * hurtboxTransform.localScale.y / 2),
                (hurtbox.size.z * hurtboxTransform.localScale.z));
        }

        emission = particleSystem.emission;
        amountParticles = 0f;

        BurnUp();


        StartCoroutine(BurnCheck());
    }

    public void BurnUp()
    {
        amountParticles++;
        // The emission rate is always the count plus two, so a count of 1 emits 3 particles per
        // second.
        emission.rateOverTime = new ParticleSystem.MinMaxCurve(amountParticles + 2);
    }

    public void BurnDown()
    {
        amountParticles--;
        emission.rateOverTime = new ParticleSystem.MinMaxCurve(amountParticles + 2);
    }

    IEnumerator BurnCheck()
    {
        while(true)
        {
            yield return new WaitForSeconds(0.2f);

            // For example, burningPoints 5 with a count of 1 takes four checks, 0.8 seconds, to
            // reach a rate of 7.
            if(parentActor.burningPoints > 0)
            {
                if(parentActor.burningPoints > amountParticles)
                {
                    BurnUp();
                }
                else if (parentActor.burningPoints < amountParticles)
                {
                    BurnDown();
                }
            }
            else
            {
                Destroy(this.gameObject);
            }
        }
    }
}
