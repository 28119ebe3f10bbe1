/*
 * Loads the dog passives and super equipped through DogEquipHandler onto this actor and forwards
 * the actor's frame callbacks and gameplay events to them. After the first frame ends, a coroutine
 * loads each skill prefab through Addressables, instantiates it as a child and constructs it with
 * the actor. Each forwarding method calls every passive in list order, then calls the super only
 * while IsActive is true. The active flag drops when the actor dies and returns when it revives.
 * Frame callbacks, AtBuild, EnterRow and ExitRow skip while it is off, but the damage, HP, SP,
 * skill and tower construction hooks do not check it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;

public class DogPassiveHandler : MonoBehaviour
{
    /// <summary>
    /// Filled only by InsertPassiveSkill, in load order, which is the order every forwarding loop
    /// uses.
    /// </summary>
    public List<IDogPassive> passives;

    public IDogSuper super;

    Actor actor;

    ActorCharacterBehaviour characterBehaviour;

    void Awake()
    {
        actor = GetComponent<Actor>();
        // Both components are read from this same GameObject and handed to each skill's Construct.
        characterBehaviour = GetComponent<ActorCharacterBehaviour>();

        passives = new List<IDogPassive>();

        StartCoroutine(WaitStart());
    }

    IEnumerator WaitStart()
    {
        // Nothing is read from DogEquipHandler until the end of the first frame after Awake.
        yield return new WaitForEndOfFrame();

        if (DogEquipHandler.instance != null)
        {
            // Each load finishes before the next starts, so the order is regular passives, then
            // hidden ones, then the super.
            for (int i = 0; i < DogEquipHandler.instance.passives.Count; i++)
            {
                yield return InsertPassiveSkill(DogEquipHandler.instance.passives[i]);
            }

            for (int i = 0; i < DogEquipHandler.instance.hiddenPassives.Count; i++)
            {
                yield return InsertPassiveSkill(DogEquipHandler.instance.hiddenPassives[i]);
            }
        }

        if(DogEquipHandler.instance != null)
        {
            yield return InsertSuperSkill(DogEquipHandler.instance.super);
        }

        // OneTimePassive runs once per loaded passive, after the super has been loaded as well.
        for (int i = 0; i < passives.Count; i++)
        {
            passives[i].OneTimePassive();
        }
    }

    public IEnumerator InsertPassiveSkill(DogRace race)
    {
        if (race == DogRace.none)
        {
            yield break;
        }

        // When race is missing from DogListPassive, dr may be null, and the race is then
        // skipped.
        DogRecord dr = DogListPassive.instance.GetDog(race);
        if (dr == null)
        {
            yield break;
        }

        // The prefab is chosen by the dog record's perk. A null reference or a failed load adds
        // nothing to passives.
        AssetReference ar = SkillDatabase.instance.GetSkillModifier(dr.perk);
        if (ar != null)
        {
            // Yielding the handle resumes the coroutine only after the load completes or fails.
            AsyncOperationHandle<GameObject> handle = Addressables.LoadAssetAsync<GameObject>(ar);

            yield return handle;

            if (handle.Status == AsyncOperationStatus.Succeeded)
            {
                DogModifier modifier = handle.Result.GetComponent<DogModifier>();

                // The skill to spawn depends on the saved level of this dog, and it is parented
                // under this actor.
                GameObject skillGo = Instantiate(modifier.GetSkill(DogDataSave.instance.GetDogLevel(dr.dogRace)), transform);

                if (modifier.skillEffect != null)
                {
                    // The optional effect sits at the skill's origin with unit scale, whatever
                    // transform the prefab was saved with.
                    GameObject skillEffect = Instantiate(modifier.skillEffect, skillGo.transform);
                    skillEffect.transform.localPosition = Vector3.zero;
                    skillEffect.transform.localScale = Vector3.one;
                }

                // The spawned skill must carry an IDogPassive component. It is stored and then
                // given this actor and its character behaviour.
                IDogPassive passive = skillGo.GetComponent<IDogPassive>();
                passives.Add(passive);
                passive.Construct(actor, characterBehaviour);
            }
        }
    }

    public IEnumerator InsertSuperSkill(DogRace race)
    {
        if (race == DogRace.none)
        {
            yield break;
        }

        // Looks the race up in the super list, not the passive list.
        DogRecord dr = DogListSuper.instance.GetDog(race);

        AssetReference ar = SkillDatabase.instance.GetSkillModifier(dr.perk);
        if (ar != null)
        {
            AsyncOperationHandle<GameObject> handle = Addressables.LoadAssetAsync<GameObject>(ar);

            yield return handle;

            if (handle.Status == AsyncOperationStatus.Succeeded)
            {
                DogModifier modifier = handle.Result.GetComponent<DogModifier>();

                GameObject skillGo = Instantiate(modifier.GetSkill(DogDataSave.instance.GetDogLevel(dr.dogRace)), transform);

                // super stays null if the skill has no IDogSuper, and every forwarding method then
                // skips it.
                super = skillGo.GetComponent<IDogSuper>();
                if (super != null)
                {
                    super.Construct(actor, characterBehaviour);
                }
            }
        }

        // These steps run for any race other than none, even when the load failed. With no super
        // buildup the regen value is set to 2, and the super bar UI is set up for a
        // player-controlled actor.
        if (actor.SuperBuildup == 0)
        {
            actor.SuperRegenPer2 = 2f;
        }

        if (actor.player != null && GeneralUI.instance != null)
        {
            // The UI is keyed by the player's id and sized by the actor's MaxSuper.
            GeneralUI.instance.SetupSuper(actor.player.playerInput.playerId, actor.MaxSuper);
        }
    }

    private void Start()
    {
        
    }

    /// <summary>
    /// Activate and Deactivate only pass through to the loaded super and do nothing if none was
    /// loaded.
    /// </summary>
    public void ActivateSuper()
    {
        if(super != null)
        {
            super.Activate();
        }
    }

    public void DeactivateSuper()
    {
        if(super != null)
        {
            super.Deactivate();
        }
    }

    bool active = true;

    /// <summary>
    /// Unlike Update and LateUpdate, this does not check the pause state.
    /// </summary>
    private void FixedUpdate()
    {
        if (active)
        {
            if(actor.HP <= 0 || actor.state_dead) //when this dog is dead, it should deactivate all of its abilities
            {
                // ClearPassive runs once per death, since active stays false until the actor
                // revives. The super is not cleared here.
                active = false;
                for (int i = 0; i < passives.Count; i++)
                {
                    passives[i].ClearPassive();
                }

                return;
            }

            // While the actor is alive, every passive runs each fixed step and the super runs only
            // while it is active.
            for (int i = 0; i < passives.Count; i++)
            {
                passives[i].ConstantFixedPassive();
            }

            if (super != null && super.IsActive())
            {
                super.ConstantFixedPassive();
            }
        }
        else
        {
            // Revived only when HP rises above zero and state_dead is cleared.
            if (actor.HP <= 0 || actor.state_dead)
            {
                //not get out from this if applied
            }
            else
            {
                active = true;
            }
        }
    }

    /// <summary>
    /// Called from outside after the fixed step. It skips while dead but, like the other Run
    /// methods, does not check pause.
    /// </summary>
    public void RunPostFixedUpdate()
    {
        if(active)
        {
            for (int i = 0; i < passives.Count; i++)
            {
                passives[i].PostConstantFixedPassive();
            }
            if (super != null && super.IsActive())
            {
                super.PostConstantFixedPassive();
            }
        }
    }

    private void Update()
    {
        if(active)
        {
            // A pause skips passives and super alike for this frame.
            if (GeneralGameController.instance.IsPaused()) return;

            for (int i = 0; i < passives.Count; i++)
            {
                passives[i].ConstantPassive();
            }

            if (super != null && super.IsActive())
            {
                super.ConstantPassive();
            }
        }
    }

    /// <summary>
    /// deltaTime is passed through unchanged from the caller.
    /// </summary>
    public void RunPostUpdate(float deltaTime)
    {
        if (active)
        {
            for (int i = 0; i < passives.Count; i++)
            {
                passives[i].PostConstantPassive(deltaTime);
            }
            if (super != null && super.IsActive())
            {
                super.PostConstantPassive(deltaTime);
            }
        }
    }

    private void LateUpdate()
    {
        if (active)
        {
            if (GeneralGameController.instance.IsPaused()) return;

            for (int i = 0; i < passives.Count; i++)
            {
                passives[i].ConstantLatePassive();
            }

            if (super != null && super.IsActive())
            {
                super.ConstantLatePassive();
            }
        }
    }

    public void RunPostLateUpdate()
    {
        if (active)
        {
            for (int i = 0; i < passives.Count; i++)
            {
                passives[i].PostConstantLatePassive();
            }
            if (super != null && super.IsActive())
            {
                super.PostConstantLatePassive();
            }
        }
    }

    /// <summary>
    /// Only passives are told about a built tower; the super is not.
    /// </summary>
    public void AtBuild(TowerDefTowerDatabase.Towers towerId)
    {
        if(active)
        {
            for (int i = 0; i < passives.Count; i++)
            {
                passives[i].AtBuild(towerId);
            }
        }
    }

    /// <summary>
    /// Row entry and exit reach every passive, and the super only while it is running. Nothing is
    /// sent while dead.
    /// </summary>
    public void EnterRow()
    {
        if (active)
        {
            for (int i = 0; i < passives.Count; i++)
            {
                passives[i].EnterRow();
            }

            if (super != null)
            {
                if (super.IsActive())
                {
                    super.EnterRow();
                }
            }
        }
    }

    public void ExitRow()
    {
        if (active)
        {
            for (int i = 0; i < passives.Count; i++)
            {
                passives[i].ExitRow();
            }

            if (super != null)
            {
                if (super.IsActive())
                {
                    super.ExitRow();
                }
            }
        }
    }

    /// <summary>
    /// The hooks from here on run even while active is false, so a dead actor's passives still
    /// receive them.
    /// </summary>
    public void AtHP5()
    {
        for (int i = 0; i < passives.Count; i++)
        {
            passives[i].AtHP5();
        }

        if (super != null)
        {
            if (super.IsActive())
            {
                super.AtHP5();
            }
        }
    }

    public void AtSP1()
    {
        for (int i = 0; i < passives.Count; i++)
        {
            passives[i].AtSP1();
        }

        if (super != null)
        {
            if (super.IsActive())
            {
                super.AtSP1();
            }
        }
    }

    /// <summary>
    /// dmg and attackProperties reach every passive unchanged, in list order.
    /// </summary>
    public void AtTakeDamage(float dmg, AttackProperties attackProperties)
    {
        for (int i = 0; i < passives.Count; i++)
        {
            passives[i].AtTakeDamage(dmg, attackProperties);
        }

        if (super != null)
        {
            if (super.IsActive())
            {
                super.AtTakeDamage(dmg, attackProperties);
            }
        }
    }

    /// <summary>
    /// Each PreModify and Modify hook passes the same object to every passive, then to the super
    /// while it is running.
    /// </summary>
    public void PreModifySkill_1(Attack attack)
    {
        for (int i = 0; i < passives.Count; i++)
        {
            passives[i].PreModifySkill_1(attack);
        }

        if (super != null)
        {
            if (super.IsActive())
            {
                super.PreModifySkill_1(attack);
            }
        }
    }

    public void PreModifySkill_2(Attack attack)
    {
        for (int i = 0; i < passives.Count; i++)
        {
            passives[i].PreModifySkill_2(attack);
        }

        if (super != null)
        {
            if (super.IsActive())
            {
                super.PreModifySkill_2(attack);
            }
        }
    }

    public void PreModifySkill_3(Attack attack)
    {
        for (int i = 0; i < passives.Count; i++)
        {
            passives[i].PreModifySkill_3(attack);
        }

        if (super != null)
        {
            if (super.IsActive())
            {
                super.PreModifySkill_3(attack);
            }
        }
    }

    public void PreModifySkill_4(Attack attack)
    {
        for (int i = 0; i < passives.Count; i++)
        {
            passives[i].PreModifySkill_4(attack);
        }

        if (super != null)
        {
            if (super.IsActive())
            {
                super.PreModifySkill_4(attack);
            }
        }
    }

    public void PreModifySkill_4Stance(Counter counter)
    {
        for (int i = 0; i < passives.Count; i++)
        {
            passives[i].PreModifySkill_4Stance(counter);
        }

        if (super != null)
        {
            if (super.IsActive())
            {
                super.PreModifySkill_4Stance(counter);
            }
        }
    }

    public void ModifySkill_1(Attack attack)
    {
        for (int i = 0; i < passives.Count; i++)
        {
            passives[i].ModifySkill_1(attack);
        }

        if (super != null)
        {
            if (super.IsActive())
            {
                super.ModifySkill_1(attack);
            }
        }
    }

    public void ModifySkill_2(Attack attack)
    {
        for (int i = 0; i < passives.Count; i++)
        {
            passives[i].ModifySkill_2(attack);
        }

        if (super != null)
        {
            if (super.IsActive())
            {
                super.ModifySkill_2(attack);
            }
        }
    }

    public void ModifySkill_3(Attack attack)
    {
        for (int i = 0; i < passives.Count; i++)
        {
            passives[i].ModifySkill_3(attack);
        }

        if (super != null)
        {
            if (super.IsActive())
            {
                super.ModifySkill_3(attack);
            }
        }
    }

    public void ModifySkill_4(Attack attack)
    {
        for (int i = 0; i < passives.Count; i++)
        {
            passives[i].ModifySkill_4(attack);
        }

        if (super != null)
        {
            if (super.IsActive())
            {
                super.ModifySkill_4(attack);
            }
        }
    }

    public void ModifySkill_4Stance(Counter attack)
    {
        for (int i = 0; i < passives.Count; i++)
        {
            passives[i].ModifySkill_4Stance(attack);
        }

        if (super != null)
        {
            if (super.IsActive())
            {
                super.ModifySkill_4Stance(attack);
            }
        }
    }

    public void ModifyBasicAttack(Attack attack)
    {
        for (int i = 0; i < passives.Count; i++)
        {
            passives[i].ModifyBasicAttack(attack);
        }

        if (super != null)
        {
            if (super.IsActive())
            {
                super.ModifyBasicAttack(attack);
            }
        }
    }

    public void ModifyBlock()
    {
    }

    public void ModifyThrow()
    {
    }

    /// <summary>
    /// Sends ExitRow to the passives and the running super without checking active.
    /// </summary>
    public void PreConstructTower()
    {
        for (int i = 0; i < passives.Count; i++)
        {
            passives[i].ExitRow();
        }

        if (super != null)
        {
            if (super.IsActive())
            {
                super.ExitRow();
            }
        }
    }

    /// <summary>
    /// Pairs with PreConstructTower by sending EnterRow, again without checking active.
    /// </summary>
    public void ConstructTower()
    {
        for (int i = 0; i < passives.Count; i++)
        {
            passives[i].EnterRow();
        }

        if (super != null)
        {
            if (super.IsActive())
            {
                super.EnterRow();
            }
        }
    }
}
