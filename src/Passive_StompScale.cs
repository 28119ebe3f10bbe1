/*
 * Enlarges the second skill's hitbox and visual effect and lets it destroy terrain. ModifySkill_2
 * applies these changes, sets the active flag and starts a half-second countdown.
 * PostConstantPassive runs that countdown down with the delta its caller passes and clears the
 * flag at zero, which IsActive then reports.
 */
using UnityEngine;

public class Passive_StompScale : MonoBehaviour, IDogPassive {
    public float stompScaleIncrease;
    Actor actor;
    ActorCharacterBehaviour characterBehaviour;
    DogPassiveHandler dph;

    bool active = false;
    /// <summary>
    /// Length of the active window, in the same unit as the deltaTime the caller passes to
    /// PostConstantPassive.
    /// </summary>
    private float deactivateTime = 0.5f;
    private float deactivateTimeCounter;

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
    }

    public void PostConstantPassive(float deltaTime) {
        // Once the counter reaches zero or below it stays non-positive, so the flag is cleared
        // once and later calls do nothing until the next stomp.
        if(deactivateTimeCounter > 0f) {
            deactivateTimeCounter -= deltaTime;

            if(deactivateTimeCounter <= 0f) {
                active = false;
            }
        }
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
        // Scales only X and Y and keeps Z at 1; stompScaleIncrease 0.25 gives (1.25, 1.25, 1). The
        // scale is set outright, not multiplied, so repeated calls on the same hitbox do not
        // compound.
        attack.hitbox.gameObject.transform.localScale = new Vector3(1 + stompScaleIncrease, 1 + stompScaleIncrease, 1);
        attack.effectScale = 1 + stompScaleIncrease;
        attack.hitbox.attackProperties.destroyTerrain = true;
        active = true;
        // Each stomp restarts the counter, so back-to-back stomps extend the window instead of
        // stacking it.
        deactivateTimeCounter = deactivateTime;
    }

    public void ModifySkill_3(Attack attack) {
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
