/*
 * Raises maximum stamina once and reports itself active while current stamina sits in the added
 * band above the old maximum. OneTimePassive also refills stamina and asks the actor's Player, if
 * there is one, to refresh its info.
 */
using UnityEngine;

public class Passive_SpIncrease : MonoBehaviour, IDogPassive
{
    public float SpIncrease;

    private Actor actor;
    private ActorCharacterBehaviour characterBehaviour;
    private Player player;

    private DogPassiveHandler dph;

    private bool active;

    private void OnEnable()
    {
        dph = GetComponentInParent<DogPassiveHandler>();
    }

    public void Construct(Actor actor, ActorCharacterBehaviour characterBehaviour)
    {
        this.actor = actor;
        this.characterBehaviour = characterBehaviour;
        // Null when the actor's object has no Player component, which OneTimePassive checks before
        // use.
        player = actor.GetComponent<Player>();
    }

    public void OneTimePassive()
    {
        actor.MaxSTA += SpIncrease;
        // Refills stamina to the new maximum, so the passive starts out active.
        actor.STA = actor.MaxSTA;

        if (player != null)
        {
            player.ResetupInfo();
        }
    }

    public void ConditionalPassive()
    {
    }

    public void ConstantPassive()
    {
    }

    public void PostConstantPassive(float deltaTime)
    {
        // If MaxSTA went from 100 to 120 with SpIncrease 20, active holds while STA is above 100;
        // at exactly 100 it is false.
        if (actor.STA > actor.MaxSTA - SpIncrease)
        {
            active = true;
        }
        else
        {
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
