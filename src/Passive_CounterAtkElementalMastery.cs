/*
 * After a fourth-skill attack, waits buffDelay seconds and then keeps an elemental rotation object
 * on the character for buffDuration seconds. ModifySkill_4 arms the delay. ConstantPassive, which
 * uses Time.deltaTime per call, first runs down any active duration and destroys the object at its
 * end. It then runs down the delay and spawns a fresh instance whose hitboxes take the actor's
 * faction.
 */
using UnityEngine;

public class Passive_CounterAtkElementalMastery : MonoBehaviour, IDogPassive
{
    Actor actor;
    ActorCharacterBehaviour characterBehaviour;
    DogPassiveHandler dph;

    public GameObject elementalRotationPrefab;
    /// <summary>
    /// The currently spawned rotation object, kept so it can be destroyed on expiry or replacement.
    /// </summary>
    GameObject elementalRotationTracker;

    public float buffDuration;
    public float buffDelay;

    bool active;
    bool buffReady;
    float timeCounter;
    float delayTimeCounter;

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
        // Only a positive counter is run down, so once it passes 0 the object is destroyed once
        // and the branch stops.
        if(timeCounter > 0)
        {
            timeCounter -= Time.deltaTime;
            if(timeCounter <= 0)
            {
                Destroy(elementalRotationTracker);
            }
        }

        if(buffReady)
        {
            // At 60 calls per second, a buffDelay of 0.5 spawns the object after about 30 calls.
            delayTimeCounter -= Time.deltaTime;
            if(delayTimeCounter <= 0)
            {
                buffReady = false;
                // A new spawn replaces any existing object and restarts the duration instead of
                // stacking two.
                if (elementalRotationTracker != null)
                {
                    Destroy(elementalRotationTracker);
                }
                // Instantiated without a parent; hitbox factions are set before it is attached to
                // the character.
                elementalRotationTracker = Instantiate(elementalRotationPrefab);

                var hitboxes = elementalRotationTracker.GetComponentsInChildren<Hitbox>();
                foreach (Hitbox h in hitboxes)
                {
                    h.faction = actor.faction;
                }

                // Parented and zeroed so the object sits on the character's origin and follows it.
                elementalRotationTracker.transform.SetParent(transform);
                elementalRotationTracker.transform.localPosition = Vector3.zero;

                timeCounter = buffDuration;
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
        // Another counter during a pending delay restarts the delay rather than queuing a second
        // spawn.
        buffReady = true;
        delayTimeCounter = buffDelay;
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
        if(active)
        {
            Destroy(elementalRotationTracker);
        }
    }
}
