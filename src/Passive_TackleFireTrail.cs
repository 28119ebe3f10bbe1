/*
 * Makes the third skill a fire attack that gives fire points to what it hits, plays a start effect
 * and can affect terrain. All attack changes happen in PreModifySkill_3, which also restarts a
 * 0.5-second countdown. ModifySkill_3 sets the active flag, and PostConstantPassive clears it once
 * the countdown, driven by the caller's delta, reaches zero. The flag and the counter are set in
 * separate hooks, so both must run for the window to show as active.
 */
using UnityEngine;

public class Passive_TackleFireTrail : MonoBehaviour, IDogPassive {
    /// <summary>
    /// Copied to attackProperties.firePoints on each tackle, alongside maxFirePoints; the hitbox
    /// side decides how they are applied.
    /// </summary>
    public int firePointsPerHit;
    public int maxFirePoints;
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
    }

    public void PreModifySkill_3(Attack attack) {
        attack.effectOnStart = effect;
        attack.hitbox.damageType = Global.DamageType.fire;
        attack.hitbox.canAffectTerrain = true;
        attack.hitbox.attackProperties.firePoints = firePointsPerHit;
        attack.hitbox.attackProperties.maxFirePoints = maxFirePoints;
        // The counter starts here, but the flag is set in ModifySkill_3. If only this hook runs,
        // the countdown expires while active is still false and changes nothing.
        deactivateTimeCounter = deactivateTime;
    }

    public void PreModifySkill_4(Attack attack) {
    }

    public void PreModifySkill_4Stance(Counter counter) {
    }

    public void ModifySkill_1(Attack attack) {
    }

    public void ModifySkill_2(Attack attack) {
    }

    public void ModifySkill_3(Attack attack) {
        // Raises the flag that the countdown started in PreModifySkill_3 will clear.
        active = true;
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
