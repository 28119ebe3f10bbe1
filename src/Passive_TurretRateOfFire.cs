/*
 * Buffs turret rate of fire in three rows around the actor. EnterRow adds
 * additinalTurretRateOfFireOnLowerRow to row − 1, additinalTurretRateOfFireOOnRow to the actor's
 * row and additinalTurretRateOfFireOnUpperRow to row + 1, all through the fourth modifier slot of
 * ConstructionGrid.UpdateModifiersInRow. ExitRow and ClearPassive subtract the same values from
 * the same rows and skip neighbours outside the grid. All three read the row at call time and use
 * ConstructionGrid.instance unchecked, so a grid must exist and the actor must still report the
 * buffed row when the buff is removed.
 */
using UnityEngine;

public class Passive_TurretRateOfFire : MonoBehaviour, IDogPassive
{
    /// <summary>
    /// Each value is an int added to its row's fourth modifier slot; a negative value lowers that
    /// slot instead.
    /// </summary>
    public int additinalTurretRateOfFireOOnRow;
    public int additinalTurretRateOfFireOnUpperRow;
    public int additinalTurretRateOfFireOnLowerRow;
    Actor actor;
    ActorCharacterBehaviour characterBehaviour;

    DogPassiveHandler dph;
    
    bool active;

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
        active = true;
        int row = (int)actor.gridCoords.y;

        // Example: in a grid with gridSize.y = 5 and the actor on row 4, row 3 gets the lower-row
        // value and row 4 the on-row value. The upper neighbour is skipped because 4 is not below
        // 4. On row 0, the lower neighbour is skipped instead.
        if (row > 0)
        {
            ConstructionGrid.instance.UpdateModifiersInRow(row - 1, 0, 0, additinalTurretRateOfFireOnLowerRow, 0);
        }

        ConstructionGrid.instance.UpdateModifiersInRow(row, 0, 0, additinalTurretRateOfFireOOnRow, 0);
        

        if (row < ConstructionGrid.instance.gridSize.y - 1)
        {
            ConstructionGrid.instance.UpdateModifiersInRow(row + 1, 0, 0, additinalTurretRateOfFireOnUpperRow, 0);
        }


    }

    public void ExitRow()
    {
        // Clears active and subtracts without checking it first, so each call must follow one
        // EnterRow. After ExitRow, ClearPassive does nothing.
        active = false;
        int row = (int)actor.gridCoords.y;

        if (row > 0)
        {
            ConstructionGrid.instance.UpdateModifiersInRow(row - 1, 0, 0, -additinalTurretRateOfFireOnLowerRow, 0);
        }
        
        ConstructionGrid.instance.UpdateModifiersInRow(row, 0, 0, -additinalTurretRateOfFireOOnRow, 0);

        if (row < ConstructionGrid.instance.gridSize.y - 1)
        {
            ConstructionGrid.instance.UpdateModifiersInRow(row + 1, 0, 0, -additinalTurretRateOfFireOnUpperRow, 0);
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


    /// <summary>
    /// Subtracts the buffs only while active, so calling it after ExitRow does nothing.
    /// </summary>
    public void ClearPassive()
    {
        if (!active)
        {
            return;
        }
        active = false;
        int row = (int)actor.gridCoords.y;

        if (row > 0)
        {
            ConstructionGrid.instance.UpdateModifiersInRow(row - 1, 0, 0, -additinalTurretRateOfFireOnLowerRow, 0);
        }

        ConstructionGrid.instance.UpdateModifiersInRow(row, 0, 0, -additinalTurretRateOfFireOOnRow, 0);


        if (row < ConstructionGrid.instance.gridSize.y - 1)
        {
            ConstructionGrid.instance.UpdateModifiersInRow(row + 1, 0, 0, -additinalTurretRateOfFireOnUpperRow, 0);

        }

    }
}
