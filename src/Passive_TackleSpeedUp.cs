/*
 * Gives the actor a timed movement-speed bonus after a third-skill attack lands. ModifySkill_3
 * remembers the attack. ConstantPassive, called repeatedly, counts the buff down with
 * Time.deltaTime. When the remembered attack reports a hit, it forgets the attack, restarts the
 * timer and adds the bonus to the character's speed multiplier unless it is already applied. When
 * the timer runs out, the same amount is subtracted, and the active flag keeps adding and removing
 * paired.
 */
using UnityEngine;

public class Passive_TackleSpeedUp : MonoBehaviour, IDogPassive {
    /// <summary>
    /// Both adding and removing use this value, so it should not change while the buff is on.
    /// </summary>
    public float movementSpeedIncrease;
    public float buffDuration;
    Actor actor;
    ActorCharacterBehaviour characterBehaviour;
    DogPassiveHandler dph;

    private Attack tackle;
    private bool active = false;
    private float buffTimeCounter;

    void OnEnable() {
        dph = GetComponentInParent<DogPassiveHandler>();
    }
    public void Construct(Actor actor, ActorCharacterBehaviour characterBehaviour) {
        this.actor = actor;
        this.characterBehaviour = characterBehaviour;
    }

    public void OneTimePassive() {
    }

    public void ConditionalPassive() {
    }

    public void ConstantPassive() {
        // The countdown runs before the hit check, so a hit seen in the same call where the timer
        // expires reapplies the bonus immediately.
        if(buffTimeCounter > 0) {
            // Uses Time.deltaTime rather than a passed-in delta, so the countdown follows the
            // frame time at the moment of the call.
            buffTimeCounter -= Time.deltaTime;

            if(buffTimeCounter <= 0) {
                active = false;
                characterBehaviour.additinalMovementSpeedMultiplier -= movementSpeedIncrease;
            }
        }

        if(tackle != null && tackle.hitSuccess) {
            // Cleared so that one attack triggers the buff only once.
            tackle = null;
            buffTimeCounter = buffDuration;

            // A hit while the buff is on only refreshes the timer; the flag keeps the bonus from
            // being added twice.
            if(active == false) {
                active = true;
                characterBehaviour.additinalMovementSpeedMultiplier += movementSpeedIncrease;
            }
        }
    }

    public void PostConstantPassive(float deltaTime) {
    }

    public void ConstantFixedPassive() {
    }

    public void PostConstantFixedPassive() {
    }

    public void ConstantLatePassive() {
    }

    public void PostConstantLatePassive() {
    }

    public void AtBuild(TowerDefTowerDatabase.Towers towerId) {
    }

    public void EnterRow() {
    }

    public void ExitRow() {
    }

    public void AtHP5() {
    }

    public void AtSP1() {
    }

    public void AtTakeDamage(float dmg, AttackProperties attackProperties) {
    }

    public void PreModifySkill_1(Attack attack) {
    }

    public void PreModifySkill_2(Attack attack) {
    }

    public void PreModifySkill_3(Attack attack) {
    }

    public void PreModifySkill_4(Attack attack) {
    }

    public void PreModifySkill_4Stance(Counter counter) {
    }

    public void ModifySkill_1(Attack attack) {
    }

    public void ModifySkill_2(Attack attack) {
    }

    public void ModifySkill_3(Attack attack) {
        tackle = attack;
    }

    public void ModifySkill_4(Attack attack) {
    }

    public void ModifySkill_4Stance(Counter counter) {
    }

    public void ModifyBasicAttack(Attack attack) {
    }

    public void ModifyBlock() {
    }

    public void ModifyThrow() {
    }

    public bool IsActive() {
        return active;
    }

    public void ClearPassive() {
    }
}
