/*
 * Widens the actor's loot pickup area by scaling the box collider on the object that holds its
 * LootPicker. Construct finds that collider, so it must run before OneTimePassive, which does the
 * scaling.
 */
using UnityEngine;

public class Passive_LootCollectionExtend : MonoBehaviour, IDogPassive
{
    /// <summary>
    /// The default of one on every axis leaves the collider unchanged.
    /// </summary>
    public Vector3 extendScale = Vector3.one;

    Actor actor;
    ActorCharacterBehaviour characterBehaviour;
    DogPassiveHandler dph;

    bool active;

    BoxCollider boxCollider;

    void OnEnable()
    {
        dph = GetComponentInParent<DogPassiveHandler>();
    }

    public void Construct(Actor actor, ActorCharacterBehaviour characterBehaviour)
    {
        this.actor = actor;
        this.characterBehaviour = characterBehaviour;

        // Takes the first LootPicker found in the actor's children and the BoxCollider on that
        // same object.
        boxCollider = actor.GetComponentInChildren<LootPicker>().gameObject.GetComponent<BoxCollider>();
    }

    public void OneTimePassive()
    {
        // Each axis is scaled by its own factor: size (2, 1, 1) with extendScale (1.5, 1, 2)
        // becomes (3, 1, 2). Each call multiplies the current size, so running it twice compounds
        // the scale.
        boxCollider.size = new Vector3(boxCollider.size.x * extendScale.x, boxCollider.size.y * extendScale.y, boxCollider.size.z * extendScale.z);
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
