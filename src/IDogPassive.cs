/*
 * Contract for a dog's passive ability: Construct receives the actor and its character behaviour,
 * and the rest are hooks for one-time, conditional, per-frame, fixed-step and late-step effects,
 * reactions to events such as building, row changes and damage, and edits to each skill's attack.
 */
using UnityEngine;

public interface IDogPassive
{
    void Construct(Actor actor, ActorCharacterBehaviour characterBehaviour);

    void OneTimePassive();
    void ConditionalPassive();
    void ConstantPassive();
    void PostConstantPassive(float deltaTime);
    void ConstantFixedPassive();
    void PostConstantFixedPassive();
    void ConstantLatePassive();
    void PostConstantLatePassive();

    void AtBuild(TowerDefTowerDatabase.Towers towerId);
    void EnterRow();
    void ExitRow();
    void AtHP5();
    void AtSP1();
    void AtTakeDamage(float dmg, AttackProperties attackProperties);

    void PreModifySkill_1(Attack attack);
    void PreModifySkill_2(Attack attack);
    void PreModifySkill_3(Attack attack);
    void PreModifySkill_4(Attack attack);
    /// <summary>
    /// The fourth skill's stance form works on a Counter rather than an Attack, so it has its own
    /// pre and modify hooks.
    /// </summary>
    void PreModifySkill_4Stance(Counter counter);
    void ModifySkill_1(Attack attack);
    void ModifySkill_2(Attack attack);
    void ModifySkill_3(Attack attack);
    void ModifySkill_4(Attack attack);
    void ModifySkill_4Stance(Counter counter);
    void ModifyBasicAttack(Attack attack);
    void ModifyBlock();
    void ModifyThrow();

    bool IsActive();
    void ClearPassive();
}
