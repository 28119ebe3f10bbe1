/*
 * Gives the actor a timed power-up through IDogSuper. Construct picks the activation animation for
 * the actor's player. Activate raises the unflinching threshold, refills stamina and shows a
 * looping effect. While the super is active, skills 1–4 and the basic attack each get
 * extraDamageModifier as additional attack power. PostConstantPassive adds up elapsed time and
 * calls Deactivate once duration is passed, and ConstantFixedPassive blinks the effect sprite over
 * the final 1.5 seconds. Deactivate hides the looping effect and spawns a pooled end effect at the
 * actor. Construct must run before anything else, because every other method reads the stored
 * actor.
 */
using UnityEngine;

public class Super_Berserker : MonoBehaviour, IDogSuper
{
    /// <summary>
    /// Handed unchanged to SetAdditionalAttackPower on each boosted attack. The default of zero
    /// adds nothing.
    /// </summary>
    public float extraDamageModifier = 0f;
    public float duration;
    public GameObject[] activationAnim;
    public GameObject effectDuringSuper;
    public GameObject effectOnEnd;

    private Actor actor;
    private ActorCharacterBehaviour characterBehaviour;
    private bool active = false;
    private DogPassiveHandler dph;
    private float timeCounter;
    /// <summary>
    /// Countdown of fixed steps that times the blink. Activate resets it to 90, and it is compared
    /// with the entries of Global.deathFrameEffect.
    /// </summary>
    private int deactivateFrames = 90;
    private bool activeEffect = true;

    private void OnEnable()
    {
        dph = GetComponentInParent<DogPassiveHandler>();
    }

    public void Construct(Actor actor, ActorCharacterBehaviour characterBehaviour)
    {
        this.actor = actor;
        this.characterBehaviour = characterBehaviour;

        // An actor with a player picks its animation by playerId, so activationAnim needs an entry
        // for every id in use. An actor with no player falls back to entry 0.
        if(actor.player != null)
        {
            characterBehaviour.activateSuper = activationAnim[actor.player.playerInput.playerId];
            return;
        }

        characterBehaviour.activateSuper = activationAnim[0];
    }

    public void Activate()
    {
        active = true;
        actor.inSuper = true;
        // The 999 is added rather than assigned. Deactivate writes zero instead of subtracting it,
        // so the threshold ends at 0 whatever it held before.
        actor.damage_unflinchingThreshold += 999;
        actor.AddStamina(10000);

        timeCounter = 0;
        deactivateFrames = 90;

        // The renderer is switched back on so the effect starts visible, even if an earlier blink
        // left it disabled.
        if(effectDuringSuper != null)
        {
            effectDuringSuper.GetComponent<SpriteRenderer>().enabled = true;
            effectDuringSuper.SetActive(true);
        }
    }

    public bool IsActive()
    {
        return active;
    }

    public void Deactivate()
    {
        active = false;
        actor.inSuper = false;
        actor.damage_unflinchingThreshold = 0;

        if (effectDuringSuper != null)
        {
            effectDuringSuper.SetActive(false);
        }

        if (effectOnEnd != null)
        {
            GameObject go = EffectsPool.instance.GetEffect(effectOnEnd);
            go.transform.position = actor.transform.position;
            go.SetActive(true);
        }
    }

    public void OneTimePassive()
    {

    }

    public void ConditionalPassive()
    {

    }

    public void ConstantPassive()
    {

    }

    /// <summary>
    /// Deactivate is called once: DogPassiveHandler calls this only while IsActive() is true.
    /// </summary>
    public void PostConstantPassive(float deltaTime)
    {
        timeCounter += deltaTime;
        if(timeCounter > duration)
        {
            Deactivate();
        }
    }

    public void ConstantFixedPassive()
    {
        // Only the last 1.5 seconds blink. With a duration of 10, blinking begins once timeCounter
        // passes 8.5.
        if(timeCounter > duration - 1.5f)
        {
            // Falls by one each fixed step. Whenever it equals any value in
            // Global.deathFrameEffect, sprite visibility flips, and the return stops a second flip
            // in the same step.
            deactivateFrames--;
            for (int i = 0; i < Global.deathFrameEffect.Length; i++)
            {
                if (deactivateFrames == Global.deathFrameEffect[i])
                {
                    if (effectDuringSuper != null)
                        effectDuringSuper.GetComponent<SpriteRenderer>().enabled = !activeEffect;
                    activeEffect = !activeEffect;
                    return;
                }
            }
        }
    }

    public void PostConstantFixedPassive()
    {

    }

    public void ConstantLatePassive()
    {

    }

    public void PostConstantLatePassive()
    {

    }

    public void EnterRow()
    {

    }

    public void ExitRow()
    {

    }

    public void AtHP5()
    {

    }

    public void AtSP1()
    {

    }

    public void AtTakeDamage(float dmg, AttackProperties attackProperties)
    {

    }

    public void PreModifySkill_1(Attack attack)
    {

    }

    public void PreModifySkill_2(Attack attack)
    {

    }

    public void PreModifySkill_3(Attack attack)
    {

    }

    public void PreModifySkill_4(Attack attack)
    {

    }

    public void PreModifySkill_4Stance(Counter counter)
    {

    }

    /// <summary>
    /// Skills 1–4 and the basic attack all get the same bonus. The stance counter, block and throw
    /// hooks leave attacks unchanged.
    /// </summary>
    public void ModifySkill_1(Attack attack)
    {
        attack.SetAdditionalAttackPower(extraDamageModifier);
    }

    public void ModifySkill_2(Attack attack)
    {
        attack.SetAdditionalAttackPower(extraDamageModifier);
    }

    public void ModifySkill_3(Attack attack)
    {
        attack.SetAdditionalAttackPower(extraDamageModifier);
    }

    public void ModifySkill_4(Attack attack)
    {
        attack.SetAdditionalAttackPower(extraDamageModifier);
    }

    public void ModifySkill_4Stance(Counter counter)
    {

    }

    public void ModifyBasicAttack(Attack attack)
    {
        attack.SetAdditionalAttackPower(extraDamageModifier);
    }

    public void ModifyBlock()
    {

    }

    public void ModifyThrow()
    {

    }
}
