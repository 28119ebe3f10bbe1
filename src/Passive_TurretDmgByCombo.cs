/*
 * Raises a modifier on all towers of the construction grid as the actor's combo grows, and removes
 * it when the combo drops to zero. Construct fetches the ComboHandler from the actor.
 * ConstantPassive compares the handler's counter with the last value seen and sends only the
 * difference to ConstructionGrid, so the amount this passive has added tracks the current combo.
 * Construct must run before ConstantPassive, or the handler stays null and nothing happens.
 */
using UnityEngine;

public class Passive_TurretDmgByCombo : MonoBehaviour, IDogPassive {
    /// <summary>
    /// Per-combo bonus; each combo step adds this plus 1 to the grid modifier, e.g. 0.1 gives 1.1
    /// per step.
    /// </summary>
    public float additinalDamageByComboOnRow;
    Actor actor;
    ActorCharacterBehaviour characterBehaviour;
    ComboHandler comboHandler;
    DogPassiveHandler dph;

    /// <summary>
    /// Combo value already applied to the grid; this passive's share of the grid modifier is (bonus
    /// + 1) times this number.
    /// </summary>
    int prevComboCheck = 0;
    int diference = 0;
    bool active = false;

    void OnEnable() {
        dph = GetComponentInParent<DogPassiveHandler>();
    }
    public void Construct(Actor actor, ActorCharacterBehaviour characterBehaviour) {
        this.actor = actor;
        this.characterBehaviour = characterBehaviour;
        comboHandler = actor.GetComponent<ComboHandler>();
    }

    public void OneTimePassive() {
    }

    public void ConditionalPassive() {
    }

    public void ConstantPassive() {
        if(comboHandler != null) {
            if(comboHandler.comboCounter > prevComboCheck) {
                // Example: the counter goes from 2 to 5 with bonus 0.1, so the difference is 3 and
                // the grid gets +3.3, bringing the applied total to 5 * 1.1 = 5.5.
                diference = comboHandler.comboCounter - prevComboCheck;
                prevComboCheck = comboHandler.comboCounter;
                ConstructionGrid.instance.UpdateModifierInAll((additinalDamageByComboOnRow + 1) * diference);
                active = true;
            }

            // Runs only when the counter is exactly 0. While it stays at 0, this runs on every
            // call and sends two zero updates.
            if(comboHandler.comboCounter == 0) {
                // Two calls, -bonus*prev and -prev, together undo the (bonus + 1) * prev added so
                // far; with prev 5 and bonus 0.1 they send -0.5 and then -5.
                ConstructionGrid.instance.UpdateModifierInAll(-additinalDamageByComboOnRow * prevComboCheck);
                ConstructionGrid.instance.UpdateModifierInAll(-prevComboCheck);
                prevComboCheck = 0;
                active = false;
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
