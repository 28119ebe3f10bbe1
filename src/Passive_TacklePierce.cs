/*
 * Lets the third skill pass through targets and grow in damage as it hits. ModifySkill_3 stores
 * the attack, records its damage as a base, sets the pierce settings, keeps movement from stopping
 * on hit and appends an effect frame at most once. ConstantPassive then polls the hitbox's hit
 * count and, whenever it has risen, adds a fraction of the base damage. Each tackle also opens a
 * 0.5-second active window, which PostConstantPassive counts down.
 */
using UnityEngine;

public class Passive_TacklePierce : MonoBehaviour, IDogPassive {
    /// <summary>
    /// Frame index at which the appended effect plays.
    /// </summary>
    public int frameToShow = 8;
    /// <summary>
    /// Fraction of the base damage added per detected rise, e.g. 0.2 with base 50 adds 10.
    /// </summary>
    public float damageIncreasePerHit;
    public GameObject effect;
    Actor actor;
    ActorCharacterBehaviour characterBehaviour;
    DogPassiveHandler dph;

    /// <summary>
    /// Most recent attack given to ModifySkill_3, kept so ConstantPassive can poll its hitbox.
    /// </summary>
    private Attack tackle;
    /// <summary>
    /// Hit count already rewarded; it is reset to 0 for each new tackle.
    /// </summary>
    private int currentHitCount;
    private float baseDamage;
    private bool active = false;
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
        // One bonus is added per call in which the count has risen, whatever the size of the rise;
        // a jump from 1 to 3 between calls adds the bonus once.
        if(tackle != null && currentHitCount < tackle.hitbox.hitCount) {
            currentHitCount = tackle.hitbox.hitCount;
            // Built from the damage captured at ModifySkill_3, so the growth is linear: base 50
            // and rate 0.2 give +10 per step, with no compounding.
            tackle.AddToFinalDamage(baseDamage * damageIncreasePerHit);
        }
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
        currentHitCount = 0;
        tackle = attack;
        baseDamage = attack.damage;
        attack.knockbackAngle = 90;
        attack.piercing = -1;
        // Clears stopOnHit on the attack's AttackMovement, which must exist on the same object.
        attack.GetComponent<AttackMovement>().stopOnHit = false;

        // The Exists check stops the same effect from being appended again when this attack object
        // is modified on later tackles. effectOnFrame must be non-null here.
        if(effect != null && !System.Array.Exists(attack.effectOnFrame, e => e.effect == effect)) {
            EffectFrames newEffect = new EffectFrames();
            newEffect.effect = effect;
            newEffect.frame = frameToShow;

            // Arrays have a fixed size, so a copy one slot longer is built. Existing entries keep
            // their indices and the new frame goes last.
            EffectFrames[] newEffects = new EffectFrames[attack.effectOnFrame.Length + 1];
            for(int i = 0; i < newEffects.Length - 1; i++) {
                newEffects[i] = attack.effectOnFrame[i];
            }
            newEffects[newEffects.Length - 1] = newEffect;

            attack.effectOnFrame = newEffects;
        }
        active = true;
        deactivateTimeCounter = deactivateTime;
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
