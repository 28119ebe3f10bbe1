/*
 * Heals friendly towers around the actor when the HP5 hook fires. Construct stores the actor and
 * reads once whether a given achievement is already unlocked. AtHP5 scans the 3x3 block of grid
 * cells centred on the actor's grid coordinates and heals each same-faction tower by HP5 times the
 * multiplier. It shows a heal effect on each tower it heals and adds achievement progress while
 * the achievement is locked. If any tower was healed, the release effect is enabled and a
 * 0.5-second active window starts, which PostConstantPassive counts down.
 */
using UnityEngine;

public class Passive_TurretHealAtHP5 : MonoBehaviour, IDogPassive {
    public float healMultiplier;
    Actor actor;
    ActorCharacterBehaviour characterBehaviour;
    public GameObject healReleaseEffect;
    public GameObject healTurretEffect;
    DogPassiveHandler dph;

    bool active = false;
    private float deactivateTime = 0.5f;
    private float deactivateTimeCounter;
    /// <summary>
    /// Read only in Construct, so an unlock during play keeps progress being reported until
    /// Construct runs again.
    /// </summary>
    private bool achievementUnlocked;

    void OnEnable() {
        dph = GetComponentInParent<DogPassiveHandler>();
    }
    public void Construct(Actor actor, ActorCharacterBehaviour characterBehaviour) {
        this.actor = actor;
        this.characterBehaviour = characterBehaviour;

        // The database singleton can be null; the flag then stays false, and the same null check
        // later skips progress reporting.
        if(AchievementsDatabase.instance != null) {
            achievementUnlocked = AchievementsDatabase.instance.IsAchievementUnlocked("achieve_dogs_newfoundler");
        }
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
        if(ConstructionGrid.instance != null) {
            bool hasHealedTarget = false;
            // Loops from one below to one above each coordinate, nine cells including the actor's
            // own. The int cast truncates, so a coordinate of 2.7 scans cells 1 to 3.
            for(int x = (int)actor.gridCoords.x - 1; x <= (int)actor.gridCoords.x + 1; x++) {
                for(int y = (int)actor.gridCoords.y - 1; y <= (int)actor.gridCoords.y + 1; y++) {
                    Actor target = ConstructionGrid.instance.GetTowerActorInGrid(new Vector2(x, y));
                    // Short-circuit order matters: AddHP is called only for non-null towers of the
                    // same faction, and only a true return counts as healed, so the effect and
                    // progress follow AddHP's result. The actor counts too if the grid returns it
                    // for its own cell.
                    if(target != null && target.faction == actor.faction && target.AddHP(actor.HP5 * healMultiplier) == true) {
                        // Needs EffectsPool.instance; the pooled object is moved onto the tower
                        // and then enabled.
                        GameObject fx = EffectsPool.instance.GetEffect(healTurretEffect);
                        fx.transform.position = target.transform.position;
                        fx.SetActive(true);
                        hasHealedTarget = true;

                        if(!achievementUnlocked && AchievementsDatabase.instance != null) {
                            // Progress is the heal amount truncated to int, e.g. HP5 40 with
                            // multiplier 1.5 reports 60. It is reported once for each tower
                            // healed.
                            AchievementsDatabase.instance.AddAchievementProgress("achieve_dogs_newfoundler", (int)(actor.HP5 * healMultiplier));
                        }
                    }
                }
            }

            if(hasHealedTarget) {
                // Enabled once per trigger, however many towers were healed. SetActive(true) on an
                // object that is already active does not rerun its OnEnable, so a repeat only
                // shows if something deactivated it in between.
                healReleaseEffect.SetActive(true);
                active = true;
                deactivateTimeCounter = deactivateTime;
            }
        }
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
