/*
 * Each time ModifySkill_4 runs, it multiplies the X and Y scale of the fourth skill's attack
 * hitbox by a configured factor and leaves Z as it is. Every other IDogPassive hook has an empty
 * body. IsActive reports the private active flag, which nothing in this class sets, so it stays at
 * its default of false.
 */
using UnityEngine;

public class Passive_CounterAtkScale : MonoBehaviour, IDogPassive
{
    /// <summary>
    /// Multiplier for the hitbox's local X and Y scale. For example, 1.5 turns a scale of (2, 1, 1)
    /// into (3, 1.5, 1).
    /// </summary>
    public float scale;

    private Actor actor;
    private ActorCharacterBehaviour characterBehaviour;
    private DogPassiveHandler dph;
    private bool active;

    private void OnEnable()
    {
        // Looks up the DogPassiveHandler on this object or its nearest ancestor, once each time
        // the component is enabled.
        dph = GetComponentInParent<DogPassiveHandler>();
    }

    public void Construct(Actor actor, ActorCharacterBehaviour characterBehaviour)
    {
        this.actor = actor;
        this.characterBehaviour = characterBehaviour;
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

    public void PostConstantPassive(float deltaTime)
    {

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
       // Multiplies the current scale instead of setting a fixed one, so applying it twice to the
       // same hitbox compounds: a scale of 2 applied twice gives 4 times the original X and Y.
       attack.hitbox.gameObject.transform.localScale = new Vector3(attack.hitbox.gameObject.transform.localScale.x * scale, attack.hitbox.gameObject.transform.localScale.y * scale, attack.hitbox.gameObject.transform.localScale.z);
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
