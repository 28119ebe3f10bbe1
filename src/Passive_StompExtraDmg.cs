/*
 * Adds a flat attack-power bonus to the actor's second skill, as one implementation of
 * IDogPassive. OnEnable caches the passive handler found among the parents, and Construct stores
 * the actor and its behaviour. ModifySkill_2 is the only hook here that changes anything; it
 * passes the inspector value to the attack. Every other hook is an empty no-op.
 */
using UnityEngine;

public class Passive_StompExtraDmg : MonoBehaviour, IDogPassive {
    /// <summary>
    /// Passed to SetAdditionalAttackPower on each ModifySkill_2 call; Attack decides how it
    /// combines with the attack's damage.
    /// </summary>
    public float stompExtraDamage;
    Actor actor;
    ActorCharacterBehaviour characterBehaviour;
    DogPassiveHandler dph;

    bool active = false;

    void OnEnable() {
        // Looked up on every enable, so moving the object under another parent and re-enabling it
        // refreshes the reference. It is null if no parent has the handler.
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
        // Goes through the Attack setter instead of editing attack.damage, unlike the water stomp
        // passive, which adds to damage directly.
        attack.SetAdditionalAttackPower(stompExtraDamage);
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
