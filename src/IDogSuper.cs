/*
 * Contract for a dog's super ability: Construct supplies the actor and its character behaviour,
 * Activate, Deactivate and IsActive bound when it runs, and it shares the passive, event and
 * skill-modifying hooks of IDogPassive, minus AtBuild and ClearPassive.
 */
using UnityEngine;

public interface IDogSuper
{
    void Construct(Actor actor, ActorCharacterBehaviour characterBehaviour);

    void Activate();
    bool IsActive();
    void Deactivate();

    void OneTimePassive();
    void ConditionalPassive();
    void ConstantPassive();
    /// <summary>
    /// Only the post step of the per-frame pair takes deltaTime; the other update hooks take no
    /// arguments.
    /// </summary>
    void PostConstantPassive(float deltaTime);
    void ConstantFixedPassive();
    void PostConstantFixedPassive();
    void ConstantLatePassive();
    void PostConstantLatePassive();

    void EnterRow();
    void ExitRow();
    void AtHP5();
    void AtSP1();
    void AtTakeDamage(float dmg, AttackProperties attackProperties);

    void PreModifySkill_1(Attack attack);
    void PreModifySkill_2(Attack attack);
    void PreModifySkill_3(Attack attack);
    void PreModifySkill_4(Attack attack);
    void PreModifySkill_4Stance(Counter counter);
    void ModifySkill_1(Attack attack);
    void ModifySkill_2(Attack attack);
    void ModifySkill_3(Attack attack);
    void ModifySkill_4(Attack attack);
    void ModifySkill_4Stance(Counter counter);
    void ModifyBasicAttack(Attack attack);
    void ModifyBlock();
    void ModifyThrow();
}
