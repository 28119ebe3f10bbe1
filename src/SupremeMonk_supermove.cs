/*
 * Runs a super move in three phases: superActor rises from height 1 to floatingHeight, hovers for
 * chargeTime, then drops back. Awake hides the owning actor and its hurtbox and disables its AI;
 * Start activates superActor and begins the rise. FixedUpdate drives whichever of the floatUp,
 * charge and impact flags is set. Each phase clears its own flag and sets the next, so only one
 * phase runs at a time. When the drop ends, WaitOneFrame restores the actor, plays impactAnim on
 * it and destroys this object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SupremeMonk_supermove : MonoBehaviour
{
    public GameObject impactAnim;
    public GameObject floatAnim;
    public GameObject downAnim;

    public float timeTomeFloatUp = 1;
    public float timeToImpact = 0.5f;
    
    public float chargeTime;
    private float chargeTimeCounter;
    public Actor superActor;

    /// <summary>
    /// Ground height for both lerps; superActor starts and ends its arc here.
    /// </summary>
    private float originalHeight = 1;
    public float floatingHeight;
    private float timeTomeFloatUpCounter;
    public EaseTransition easeToFloat;

    private float timeToImpactCounter;
    public EaseTransition easeToImpact;

    public bool reactivateAIAtFinish;

    private Actor actor;
    private ActorCharacterBehaviour characterBehaviour;
    private CharacterAiStateManager characterAI;

    private bool floatUp;
    private bool charge;
    private bool impact;
    private float perc;

    private void Awake()
    {
        actor = GetComponentInParent<Actor>();
        characterBehaviour = GetComponentInParent<ActorCharacterBehaviour>();

        characterAI = GetComponentInParent<CharacterAiStateManager>();
        if (characterAI != null)
        {
            characterAI.enabled = false;
        }

        actor.inSuper = true;
        actor.visualObject.SetActive(false);
        actor.hurtbox.gameObject.SetActive(false);
    }

    private void Start()
    {
        superActor.gameObject.SetActive(true);
        floatAnim.SetActive(true);
        floatUp = true;
    }

    private void FixedUpdate()
    {   
        if (floatUp)
        {
            FloatUp();
        }

        if (charge)
        {
            Float();
        }

        if (impact)
        {
            Impact();
        }
    }

    private void FloatUp()
    {
        // Time.deltaTime inside FixedUpdate is the fixed step. With a 0.02 step and
        // timeTomeFloatUp 1, the rise takes 50 ticks, and perc is 0.5 before easing at tick 25.
        timeTomeFloatUpCounter += Time.deltaTime;

        //get percentage completion
        perc = timeTomeFloatUpCounter / timeTomeFloatUp;
        perc = Easing.Ease(perc, easeToFloat);

        //simulate the jump in their instance
        float floatY = Mathf.Lerp(originalHeight, floatingHeight, perc);
        // Only y is driven; superActor keeps its own x and z. Mathf.Lerp clamps its t to 0..1, so
        // the height never passes floatingHeight or originalHeight.
        superActor.transform.position = new Vector3(superActor.transform.position.x, floatY, superActor.transform.position.z);

        if (timeTomeFloatUpCounter >= timeTomeFloatUp)
        {
            floatUp = false;
            charge = true;
        }
    }

    private void Float()
    {
        chargeTimeCounter += Time.deltaTime;

        // The hover only waits; the animation swap below marks the start of the drop.
        if(chargeTimeCounter >= chargeTime)
        {
            charge = false;
            impact = true;
            floatAnim.SetActive(false);
            downAnim.SetActive(true);
        }
    }

    private void Impact()
    {
        timeToImpactCounter += Time.deltaTime;

        //get percentage completion
        perc = timeToImpactCounter / timeToImpact;
        perc = Easing.Ease(perc, easeToImpact);

        //simulate the jump in their instance
        float floatY = Mathf.Lerp(floatingHeight, originalHeight, perc);
        superActor.transform.position = new Vector3(superActor.transform.position.x, floatY, superActor.transform.position.z);

        if (timeToImpactCounter >= timeToImpact)
        {
            impact = false;
            superActor.gameObject.SetActive(false);
            // The hurtbox comes back here, before the one-frame wait, while the visual returns
            // only in WaitOneFrame.
            actor.hurtbox.gameObject.SetActive(true);

            if (characterAI != null && reactivateAIAtFinish)
            {
                characterAI.enabled = true;
            }

            //wait one frame for ths superSuit to confirm the script is finished
            StartCoroutine(WaitOneFrame());
        }
    }

    IEnumerator WaitOneFrame()
    {
        actor.activable_frame = false;
        yield return new WaitForEndOfFrame();

        actor.inSuper = false;
        actor.visualObject.SetActive(true);
        actor.hurtbox.gameObject.SetActive(true);

        characterBehaviour.ExecuteAnimation(impactAnim, true);
        // Destroying this object also triggers OnDisable, whose AI re-enable then repeats the one
        // in Impact.
        Destroy(this.gameObject);
    }

    private void OnDisable()
    {
        // Also covers the move being disabled or destroyed before Impact finishes, so the AI is
        // not left off when reactivateAIAtFinish is set.
        if (characterAI != null && reactivateAIAtFinish)
        {
            characterAI.enabled = true;
        }
    }
}
