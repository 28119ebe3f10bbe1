/*
 * Shows an effect object for a dog passive found on a parent, mirroring it on X when the character
 * faces left. It can show the effect once at Start. With activateOnActivation, it shows it again
 * whenever the passive reports active and the cooldown has run out. waitForReactivation
 * additionally requires the passive to turn inactive in between. The effect is only ever activated
 * here, never hidden.
 */
using UnityEngine;

public class DogActivationEffect : MonoBehaviour
{
    private ActorCharacterBehaviour characterBehaviour;
    public IDogPassive dogPassive;
    public GameObject effect;
    public bool activateOnStart;

    // Parameters for when the pasive is activated
    public bool activateOnActivation;
    public bool waitForReactivation;
    private bool reactivate = true;
    public float cooldownActivation;
    private float cooldownActivationCounter;

    /// <summary>
    /// Flips only the X axis of the effect. It is set in Start.
    /// </summary>
    private Vector3 reverse;

    void Start()
    {
        dogPassive = GetComponentInParent<IDogPassive>();
        characterBehaviour = GetComponentInParent<ActorCharacterBehaviour>();

        reverse = new Vector3(-1, 1, 1);

        if (activateOnStart)
        {
            if (characterBehaviour.facingLeft)
            {
                effect.transform.localScale = reverse;
            }
            else
            {
                effect.transform.localScale = Vector3.one;
            }

            effect.SetActive(true);
        }
        // The cooldown starts full, so the first activation-driven show comes no sooner than
        // cooldownActivation seconds after Start.
        cooldownActivationCounter = cooldownActivation;
    }

    void Update()
    {
        if (activateOnActivation)
        {
            if (cooldownActivationCounter > 0)
            {
                cooldownActivationCounter -= Time.deltaTime;
            }

            // Re-arms once the passive has gone inactive.
            if (!reactivate && !dogPassive.IsActive())
            {
                reactivate = true;
            }

            if (dogPassive.IsActive() && cooldownActivationCounter <= 0 && reactivate)
            {
                cooldownActivationCounter = cooldownActivation;
                if (characterBehaviour.facingLeft)
                {
                    effect.transform.localScale = reverse;
                }
                else
                {
                    effect.transform.localScale = Vector3.one;
                }

                effect.SetActive(true);
                if (waitForReactivation)
                {
                    reactivate = false;
                }
            }
        } 
    }
}
