/*
 * Permanently raises the actor's movement speed multiplier and shows an effect while the actor
 * keeps running. OneTimePassive adds the bonus. PostConstantPassive turns the effect and the
 * active flag on after more than five running frames, and off when running stops or momentum is
 * zero.
 */
using UnityEngine;

public class Passive_MiscRunHome : MonoBehaviour, IDogPassive
{
    public float movementSpeedMultiplier;
    /// <summary>
    /// Scene object that is toggled on and off each frame; it must be assigned before
    /// PostConstantPassive runs.
    /// </summary>
    public GameObject effect;

    Actor actor;
    ActorCharacterBehaviour characterBehaviour;
    DogPassiveHandler dph;

    Actor myBase;
    float originalWalkMovementSpeed;
    float originalRunMovementSpeed;

    bool active;

    void OnEnable()
    {
        dph = GetComponentInParent<DogPassiveHandler>();
    }

    public void Construct(Actor actor, ActorCharacterBehaviour characterBehaviour)
    {
        this.actor = actor;
        this.characterBehaviour = characterBehaviour;

        originalWalkMovementSpeed = characterBehaviour.walkSpeed;
        originalRunMovementSpeed = characterBehaviour.runSpeed ;
    }

    public void OneTimePassive()
    {
        // Additive and never removed here, so each call raises the shared multiplier again.
        characterBehaviour.additinalMovementSpeedMultiplier += movementSpeedMultiplier;
    }

    public void ConditionalPassive()
    {

    }

    public void ConstantPassive()
    {

    }

    public void PostConstantPassive(float deltaTime)
    {
        // Running frames 1 to 5 change nothing, so the effect keeps whatever state the previous
        // frame left.
        if (characterBehaviour.runningFrames > 5)
        {
            active = true;
            effect.SetActive(true);
        }

        // Checked after the start test, so zero momentum hides the effect even when runningFrames
        // is above 5.
        if (characterBehaviour.runningFrames == 0 || characterBehaviour.currentMomentum == 0f)
        {
            effect.SetActive(false);

            active = false;
        }
    }

    public void ConstantFixedPassive()
    {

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

    public void AtBuild(TowerDefTowerDatabase.Towers towerId)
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

    public void ModifySkill_1(Attack attack)
    {

    }

    public void ModifySkill_2(Attack attack)
    {

    }

    public void ModifySkill_3(Attack attack)
    {

    }

    public void ModifySkill_4(Attack attack)
    {

    }

    public void ModifySkill_4Stance(Counter counter)
    {

    }

    public void ModifyBasicAttack(Attack attack)
    {

    }

    public void ModifyBlock()
    {

    }

    public void ModifyThrow()
    {

    }

    public bool IsActive()
    {
        return active;
    }

    public void ClearPassive()
    {

    }
}
