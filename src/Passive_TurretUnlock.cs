/*
 * Makes the towers in towersUnlocked available through TowerDefRestrictions when OneTimePassive
 * runs, if that singleton exists. AtBuild then marks the passive active for timeActive seconds
 * whenever one of those towers is built. ConstantPassive counts that time down with Time.deltaTime
 * and clears the flag.
 */
using UnityEngine;

public class Passive_TurretUnlock : MonoBehaviour, IDogPassive
{
    Actor actor;
    ActorCharacterBehaviour characterBehaviour;
    DogPassiveHandler dph;

    public TowerDefTowerDatabase.Towers[] towersUnlocked;

    float timeCounter;

    /// <summary>
    /// Length of the active window after a matching build. At 60 frames per second, 0.2 s lasts
    /// about 12 ConstantPassive calls.
    /// </summary>
    float timeActive = 0.2f;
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
        if (TowerDefRestrictions.instance != null)
        {
            TowerDefRestrictions.instance.SetTowersAvailable(towersUnlocked);
        }
    }

    public void ConditionalPassive()
    {

    }

    public void ConstantPassive()
    {
        // The counter runs only while active and keeps its last value between activations, so
        // AtBuild must reset it.
        if (active)
        {
            timeCounter -= Time.deltaTime;
            if (timeCounter <= 0)
            {
                active = false;
            }
        }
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
        // Stops at the first match. Building another listed tower while active restarts the window
        // at the full 0.2 s rather than extending it; a tower not in the list leaves the state
        // unchanged.
        for (int i = 0; i < towersUnlocked.Length; i++)
        {
            if(towerId == towersUnlocked[i])
            {
                active = true;
                timeCounter = timeActive;

                break;
            }
        }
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
