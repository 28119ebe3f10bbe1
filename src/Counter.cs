/*
 * Runs a counter move as a frame-timed sequence on the physics step. Start caches the owning actor
 * and its faction, then calls StartCounter, which reports startup lag and clears the actor's
 * activable_frame. Each FixedUpdate advances frameCount, enables counterBox on the first active
 * frame and reports recovery lag once the active window ends. If the enabled CounterBox reports a
 * hit, the countered character is interrupted and faced, and counterAttack is executed before this
 * object is destroyed. Otherwise, reaching the last recovery frame restores activable_frame and
 * destroys it.
 */
using UnityEngine;

public class Counter : MonoBehaviour
{
    public Actor actor;
    public ActorCharacterBehaviour characterBehaviour;

    public Global.Factions faction;

    public float staminaCost = 0;

    [Header("Frame control")]
    public Vector2 startUp;

    public Vector2 active;

    public GameObject counterBox;

    public Vector2 recovery;

    [Header("Attack control")]
    public float damageMultiplier;
    public GameObject counterAttack;

    public bool counterSuccess;

    public bool cannotBeCanceledInto;

    bool inStartUp;
    bool inActive;
    bool inRecovery;

    int frameCount;

    bool countering;

    /// <summary>
    /// Current counter box from counter hitboxes.
    /// </summary>
    public CounterBox currentCounter;
    public GameObject effectOnHit;

    private void Start() 
    {
        actor = GetComponentInParent<Actor>();
        characterBehaviour = GetComponentInParent<ActorCharacterBehaviour>();
        faction = actor.faction;
        StartCounter();
    }

    /// <summary>
    /// Resolves actor and characterBehaviour itself when Start has not run yet, then charges
    /// staminaCost if the actor can afford it. On refusal it clears the character's currentAttack
    /// and returns false, and a negative staminaCost always fails.
    /// </summary>
    public bool PayThePrice() 
    {
        if (actor == null) 
        {
            actor = GetComponentInParent<Actor>();
            characterBehaviour = GetComponentInParent<ActorCharacterBehaviour>();
            faction = actor.faction;
        }

        if (staminaCost >= 0 && actor.CheckStamina(staminaCost))
        {
            actor.ConsumeStamina(staminaCost);

            return true;
        }

        characterBehaviour.currentAttack = null;

        return false;
    }

    private void FixedUpdate() 
    {
        if (currentCounter != null)
        {
            if (currentCounter.hit)
            {
                counterSuccess = true;
            }
        }

        if (countering) 
        {
            frameCount ++;
            if (counterBox != null)
            {
                // With active = (5, 8) the box is enabled at frameCount 5. At frameCount 9
                // recovery lag is reported and counterBox is cleared, so neither step repeats.
                if ((int)active.x == frameCount)
                    Activate(active, counterBox);

                if ((int)active.y < frameCount)
                {           
                    Recover();
                    counterBox = null;
                }
            }

            if (currentCounter != null && currentCounter.hit)
            {
                if (currentCounter.counteredCharacter != null)
                {
                    currentCounter.counteredCharacter.InterruptCurrentAttack();
                    if (currentCounter.counteredCharacter.transform.position.x < transform.position.x)
                        characterBehaviour.ForceFaceLeft();
                    else
                        characterBehaviour.ForceFaceRight();
                }
              
                if (effectOnHit != null)
                    EffectsPool.instance.GetEffect(effectOnHit, transform.localScale, actor.transform).SetActive(true);

                var attack = characterBehaviour.ExecuteCounterAttack(counterAttack);

                if (attack != null)
                {
                    // Bonus damage scales the intercepted hitbox's damage, so 10 damage with
                    // damageMultiplier 1.5 adds 15 to the counter attack.
                    attack.damage += currentCounter.counteredHitbox.damage * damageMultiplier;
                }

                Destroy(gameObject);
            }

            // Once the recovery window is used up, pending attack references are cleared and the
            // actor may act again. Without a character behaviour, only the actor flag is restored.
            if (frameCount >= recovery.y) 
            {
                if (characterBehaviour != null)
                {
                    characterBehaviour.naturalAttack = null;
                    characterBehaviour.naturalStrong = null;
                    characterBehaviour.currentAttackComp = null;
                    actor.activable_frame = true;
                }
                else
                    actor.activable_frame = true;

                Destroy(gameObject);
            }            
        }   
    }

    /// <summary>
    /// Jumps to the first recovery frame. currentCounter must already be set by Activate, because
    /// its gameObject is destroyed here.
    /// </summary>
    public void ForceRecovery()
    {
        frameCount = (int)recovery.x;
        Destroy(currentCounter.gameObject);
        Recover();
    }

    public void StartCounter() 
    {
        StartUp();
        actor.activable_frame = false;
    }

    void StartUp()
    {
        // Startup lag is y minus x without adding one, so startUp (0, 4) reports 4, unlike the
        // inclusive counts in Activate and Recover.
        int startupLag = (int)startUp.y - (int)startUp.x;

        actor.startupLag = startupLag;

        countering = true;
    }

    void Activate(Vector2 active, GameObject counterbox) 
    {
        // Inclusive count: active (5, 8) gives 4 frames, which also becomes the box's countdown.
        int activeFrames = (int)active.y - (int)active.x + 1;

        actor.activeFrames = activeFrames;
        
        CounterBox counter = counterbox.GetComponent<CounterBox>();
        counter.durationFrames = activeFrames;

        counterbox.SetActive(true);

        currentCounter = counter;
        currentCounter.faction = faction;
    }

    void Recover() 
    {
        int recoveryLag = (int)recovery.y - (int)recovery.x + 1;

        actor.recoveryLag = recoveryLag;
    }
}
