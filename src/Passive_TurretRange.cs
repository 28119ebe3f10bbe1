/*
 * Buffs turret range in the actor's row. EnterRow adds additinalTurretRangeOnRow to that row's
 * modifiers on the construction grid and shows laneBuffEffect; ExitRow and ClearPassive subtract
 * the same amount and hide the effect. The row is the truncated y of actor.gridCoords at call
 * time, so each removal must run while the actor still reports the row that received the bonus.
 * All other IDogPassive hooks do nothing.
 */
using UnityEngine;

public class Passive_TurretRange : MonoBehaviour, IDogPassive
{
    /// <summary>
    /// Goes into the second modifier slot of UpdateModifiersInRow: a value of 3 raises that row's
    /// slot by 3 on EnterRow and lowers it by 3 on ExitRow.
    /// </summary>
    public int additinalTurretRangeOnRow;
    public int additinalTurretRangeOnUpperRow;
    public int additinalTurretRangeOnLowerRow;
    Actor actor;
    ActorCharacterBehaviour characterBehaviour;

    DogPassiveHandler dph;

    bool active;

    public GameObject laneBuffEffect;

    void OnEnable()
    {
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
        int row = (int)actor.gridCoords.y;

        // active is set only when a grid exists, so with no grid ClearPassive later skips the
        // removal, though the effect below is still shown.
        if (ConstructionGrid.instance != null)
        {
            ConstructionGrid.instance.UpdateModifiersInRow(row, 0, additinalTurretRangeOnRow, 0, 0);
            active = true;
        }

        if (laneBuffEffect != null)
        {
            laneBuffEffect.SetActive(true);
        }

    }

    public void ExitRow()
    {
        // Subtracts without checking active, so it must pair with one earlier EnterRow; a second
        // call would take the bonus off twice.
        int row = (int)actor.gridCoords.y;
        if (ConstructionGrid.instance != null)
        {
            ConstructionGrid.instance.UpdateModifiersInRow(row, 0, -additinalTurretRangeOnRow, 0, 0);
            active = false;
        }

        if (laneBuffEffect != null)
        {
            laneBuffEffect.SetActive(false);
        }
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
        // Subtracts only if EnterRow reached the grid and ExitRow has not run since, so calling it
        // after ExitRow changes nothing.
        if (active)
        {
            int row = (int)actor.gridCoords.y;

            if (ConstructionGrid.instance != null)
            {
                ConstructionGrid.instance.UpdateModifiersInRow(row, 0, -additinalTurretRangeOnRow, 0, 0);
                active = false;
            }

            if (laneBuffEffect != null)
            {
                laneBuffEffect.SetActive(false);
            }
        }


    }
}
