/*
 * Turns the second skill into a water attack with extra damage and a slow, and allows it to affect
 * terrain. PreModifySkill_2 raises the attack's damage. ModifySkill_2 then rewrites the hitbox's
 * damage type and slow settings and swaps the effect shown while the attack is active. It also
 * opens a 0.5-second window during which IsActive returns true, and PostConstantPassive counts
 * that window down with the delta it is given.
 */
using UnityEngine;

public class Passive_StompWaterElemental : MonoBehaviour, IDogPassive {
    public float additionalDmg;
    /// <summary>
    /// The Range attribute only limits the inspector slider to 0..100; code can still assign other
    /// values, which are copied unchanged to the hitbox.
    /// </summary>
    [Range(0, 100)]
    public int slowRate;
    /// <summary>
    /// Copied as is to attackProperties.slowDuration, so its unit is whatever that field uses.
    /// </summary>
    public int slowDuration;
    public GameObject effect; 
    Actor actor;
    ActorCharacterBehaviour characterBehaviour;
    DogPassiveHandler dph;

    bool active = false;
    private float deactivateTime = 0.5f;
    private float deactivateTimeCounter;

    void OnEnable() {
        dph = GetComponentInParent<DogPassiveHandler>();
    }
    public void Construct(Actor actor, ActorCharacterBehaviour characterBehaviour) {
        this.actor = actor;
        this.characterBehaviour = characterBehaviour;
    }

    public void OneTimePassive() {
    }

    public void ConditionalPassive() {
    }

    public void ConstantPassive() {
    }

    public void PostConstantPassive(float deltaTime) {
        if(deactivateTimeCounter > 0f) {
            deactivateTimeCounter -= deltaTime;

            if(deactivateTimeCounter <= 0f) {
                active = false;
            }
        }
    }

    public void ConstantFixedPassive() {
    }

    public void PostConstantFixedPassive() {
    }

    public void ConstantLatePassive() {
    }

    public void PostConstantLatePassive() {
    }

    public void AtBuild(TowerDefTowerDatabase.Towers towerId) {
    }

    public void EnterRow() {
    }

    public void ExitRow() {
    }

    public void AtHP5() {
    }

    public void AtSP1() {
    }

    public void AtTakeDamage(float dmg, AttackProperties attackProperties) {
    }

    public void PreModifySkill_1(Attack attack) {
    }

    public void PreModifySkill_2(Attack attack) {
        // Additive: damage 10 with additionalDmg 5 leaves this hook at 15, and a second call on
        // the same attack would add another 5.
        attack.damage += additionalDmg;
    }

    public void PreModifySkill_3(Attack attack) {
    }

    public void PreModifySkill_4(Attack attack) {
    }

    public void PreModifySkill_4Stance(Counter counter) {
    }

    public void ModifySkill_1(Attack attack) {
    }

    public void ModifySkill_2(Attack attack) {
        attack.hitbox.damageType = Global.DamageType.water;
        attack.hitbox.canAffectTerrain = true;
        attack.hitbox.attackProperties.slowRate = slowRate;
        attack.hitbox.attackProperties.slowDuration = slowDuration;
        // Replaces the attack's active-phase effect rather than adding a second one.
        attack.effectOnActive = effect;
        active = true;
        // Restarted on every call, so the flag stays true until 0.5 after the last stomp.
        deactivateTimeCounter = deactivateTime;
    }

    public void ModifySkill_3(Attack attack) {
    }

    public void ModifySkill_4(Attack attack) {
    }

    public void ModifySkill_4Stance(Counter counter) {
    }

    public void ModifyBasicAttack(Attack attack) {
    }

    public void ModifyBlock() {
    }

    public void ModifyThrow() {
    }

    public bool IsActive() {
        return active;
    }

    public void ClearPassive() {
    }
}
