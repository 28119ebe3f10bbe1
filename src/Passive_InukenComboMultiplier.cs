/*
 * Scales the first skill's damage by the player's combo. PreModifySkill_1 closes the combo through
 * the ComboHandler, adds a flat bonus, multiplies by one plus a per-combo percentage, assigns
 * start and hit effects, and stores the attack's hitbox. ConstantPassive then watches that hitbox,
 * and the first time it reports a hit, tells the general UI to break this player's combo display.
 * ModifySkill_1 marks the passive active, and PostConstantPassive clears it 0.5 seconds after the
 * last PreModifySkill_1.
 */
using UnityEngine;

public class Passive_InukenComboMultiplier : MonoBehaviour, IDogPassive
{
    public float additionalDmg;
    public float percentPerCombo;
    public GameObject effect_start;
    public GameObject effect_hit;

    private float deactivateTime = 0.5f;

    private Actor actor;
    private ActorCharacterBehaviour characterBehaviour;
    private Player player;
    private ComboHandler comboHandler;
    private DogPassiveHandler dph;
    private bool active;
    private float deactivateTimeCounter;
    private Hitbox hitbox;
    /// <summary>
    /// Makes sure the UI break is sent only once per attack; reset whenever a new hitbox is stored.
    /// </summary>
    private bool hitboxHit;

    private void OnEnable()
    {
        dph = GetComponentInParent<DogPassiveHandler>();
    }

    public void Construct(Actor actor, ActorCharacterBehaviour characterBehaviour)
    {
        this.actor = actor;
        this.characterBehaviour = characterBehaviour;

        // Both components are fetched from the actor's own GameObject.
        comboHandler = actor.GetComponent<ComboHandler>();
        player = actor.GetComponent<Player>();
    }

    public void OneTimePassive()
    {

    }

    public void ConditionalPassive()
    {

    }

    public void ConstantPassive()
    {
        if (hitbox != null && hitbox.hit && !hitboxHit)
        {
            // The UI call is skipped when there is no GeneralUI instance or the combo handler is
            // not set to report to the UI, but hitboxHit is still set so the check does not
            // repeat.
            if (GeneralUI.instance != null && comboHandler.sendToUI)
            {
                GeneralUI.instance.BreakCombo(player.playerInput.playerId);
            }

            hitboxHit = true;
        }
    }

    public void PostConstantPassive(float deltaTime)
    {
        if (deactivateTimeCounter > 0)
        {
            deactivateTimeCounter -= deltaTime;

            if (deactivateTimeCounter <= 0)
            {
                active = false;
            }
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
        // Called before finalCombo is read in the multiplier below.
        comboHandler.FinishCombo();
        attack.damage += additionalDmg;
        // The flat bonus is added first, so it is multiplied too. For example, damage 10,
        // additionalDmg 5, percentPerCombo 0.1 and a final combo of 4 give (10 + 5) × 1.4 = 21.
        attack.damage *= 1f + percentPerCombo * comboHandler.finalCombo;
        deactivateTimeCounter = deactivateTime;
        attack.effectOnStart = effect_start;
        attack.effectOnHit = effect_hit;
        // Replaces any hitbox from an earlier cast, so only the latest attack is watched.
        hitbox = attack.hitbox;
        hitboxHit = false;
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
        active = true;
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
