/*
 * Sets a fixed knockback on the third skill by writing the same inspector value to both the attack
 * and its hitbox. Only ModifySkill_3 does any work, and every other hook is empty.
 */
using UnityEngine;

public class Passive_TackleKnockback : MonoBehaviour, IDogPassive {
    /// <summary>
    /// Assigned, not added, so it replaces any knockback the tackle already had on both the attack
    /// and the hitbox.
    /// </summary>
    public float knockback;
    Actor actor;
    ActorCharacterBehaviour characterBehaviour;
    DogPassiveHandler dph;

    bool active = false;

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
        // Both copies are written so that code reading either the attack's knockback or the
        // hitbox's gets the same value.
        attack.knockback = knockback;
        attack.hitbox.knockback = knockback;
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
