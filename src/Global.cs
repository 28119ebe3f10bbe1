using UnityEngine;

/// <summary>
/// Shared combat, status, stamina and difficulty tuning read as static fields; changing a value
/// here changes it for every actor at once.
/// </summary>
public static class Global
{
    [System.Serializable]
    public enum DamageType
    {
        normal,
        fire,
        electric,
        water,
        ice,
        poison,
        siege,
        dark,
        neutral = normal
    }

    [System.Serializable]
    public enum StatusEffects
    {
        None,
        Slow,
        Stun,
        Freeze,
        Shock,
        Rooted,
        Confuse
    }

    [System.Serializable]
    public enum ActorStates
    {
        state_none,
        state_normal,
        state_aerial,
        state_hitStun,
        state_blockStun,
        state_grabbing,
        state_grabbed,
        state_tumble,
        state_grounded,
        state_stunned,
        state_shockStunned,
        state_confused,
        state_rooted,
        state_frozen,
        state_disabled,
        state_dead
    }

    [System.Serializable]
    public enum Factions
    {
        Factionless,
        Alpha,
        StPetrol,
        Dischargers,
        Otaks,
        Vegans,
        Malitar,
        Retro,
        Yeti,
        Blue,
        Red,
        Mechanics,
        Coorporation,
        playerCollision,
        // The neutral faction under the other names the callers use: it hits and is hit by all.
        neutral = Factionless,
        Neutral = Factionless,
        NONE = Factionless,
        FFA = Factionless
    }

    [System.Serializable]
    public enum Difficulty
    {
        easy,
        medium,
        hard
    }
    

    /// <summary>
    /// Damage multiplier applied to electric hits on mechanical actors, so 1.5 turns a 10 point hit
    /// into 15.
    /// </summary>
    public static float actor_mechanical_electricMultiplier = 1.5f;
    public static int actor_mechanical_shockRoll = 2;
    public static float actor_building_multiplier_siege = 2.0f;

    public static float actor_HP_increasePerLevel = 50.0f;
    public static float actor_SP_increasePerLevel = 20.0f;
    public static float actor_lowHealth = 0.3f;

    public static float actor_HP_regenTime = 5.0f;
    public static float actor_STA_regenTime = 1.0f;
    public static float actor_Super_regenTime = 2.0f;

    /// <summary>
    /// Spacing used to split the SP bar into segments; with 20, a bar of 100 holds five segments.
    /// </summary>
    public static float spSeparations = 20.0f;

    //Super buildup gained on hit/getting hit
    public static float super_hit_multiplier = 1.0f;
    public static float super_getHit_multiplier = 0.3f;
    /// <summary>
    /// Super buildup never exceeds this cap; hit gains scale by 1.0 when dealing and by 0.3 when
    /// taking damage, so a 10 damage hit taken adds 3.
    /// </summary>
    public static float super_buildup_cap = 100;

    //How long does a Stun last?
    public static float status_stun_duration = 3;
    //How long does an actor stay immune before getting stunned again?
    public static float status_stun_postInmunity = 3;

    //How much damage a burn status deals per point per tick?
    public static float status_burning_damage_perPoint = 1f;
    /// <summary>
    /// Burning ticks every 0.5 seconds for 5 seconds, giving ten ticks, each dealing 1 per status
    /// point.
    /// </summary>
    public static float status_burning_tics = 0.5f;
    public static float status_burning_duration = 5;

    //How much damage poison does each second
    public static float status_poison_damagePerPoint = 2.5f;
    /// <summary>
    /// Poison ticks once a second for 10 seconds, so ten ticks of 2.5 per point.
    /// </summary>
    public static float status_poison_tics = 1.0f;
    public static float status_poison_duration = 10.0f;

    //How much time does a stun lasts
    public static float status_shock_stunTime = 0.5f;
    /// <summary>
    /// While shocked, stuns of 0.5 seconds are spaced by a random wait between these two bounds.
    /// </summary>
    public static float status_shock_stunMinInterval = 2.0f;
    public static float status_shock_stunMaxInterval = 4.0f;
    //How much does it last?
    public static float status_shock_duration = 7.0f;

    public static float status_emp_duration = 1.0f;

    //Electric damages multiplier if the actor is wet
    public static float electric_dmgIfWet = 2.0f;

    //Slow Down %
    public static float status_slow_multiplier = 0.75f;

    //How much is the multiplication for speed (slow down), acceleration and jump change (negative)
    public static float status_chill_slowDown = 0.1f;
    
    //How much time does the chill last
    public static float status_chill_removelTimer = 1.0f;

    //How much time does a freeze last?
    public static float status_freeze_duration = 3;
    //Inmunity frames after being freezed
    public static float status_freeze_postImmunity = 1.5f;

    //Additions after hitting a frozen enemy
    public static float status_freeze_additionalTime = 0.2f;
    /// <summary>
    /// Extra freeze time added per hit on a frozen enemy is capped at this total.
    /// </summary>
    public static float status_freeze_maxAdditionalTime = 2;

    //Times less of the duration time
    public static float status_freeze_reductionTime = 0.5f;

    //How much time does a rooted lasts?
    public static float status_rooted_duration = 4;
    
    //How much time does a confused lasts?
    public static float status_confused_duration = 7;

    //How much does wet last
    public static float status_wet_duration = 5;

    //More electric damages if wet?
    public static float status_wet_electricMulitplier = 1.5f;
    /// <summary>
    /// Shock roll used when the target is wet, alongside the wet electric multiplier.
    /// </summary>
    public static int status_wet_shockRoll = 2;

    /// <summary>
    /// Chill strength is multiplied by this when the actor is wet.
    /// </summary>
    public static float status_wet_chillMultiplier = 2;

    //Stamina cost per attack type
    public static float combat_cost_block = 3;
    public static float combat_cost_switchLane = 3;
    public static float combat_cost_dodge = 4;
    public static float combat_cost_dodgeLane = 5;

    //Hot long does a grabbed enemy need to be pressing a button to get released?
    public static float combat_grabbed_release = 1.5f;
    
    //Starting momentum loss
    public static float movement_momentum_loss_rate = 1f;
    public static float movement_momentum_loss_rate_aerial = 0.05f;
    /// <summary>
    /// Tumble lasts at least this many frames.
    /// </summary>
    public static int combat_minTumbleFrames = 4;

    //frames an enemy is dead
    public static int deathFrames = 90;
    /// <summary>
    /// Frame counts within the 90 death frames at which the death effect toggles, listed counting
    /// down; the entries come in pairs so each toggle has an on and an off frame.
    /// </summary>
    public static int[] deathFrameEffect = new int[19]{ 83, 81, 70, 68, 56, 54, 45, 43, 36, 34, 28, 26, 21, 19, 15, 13, 10, 8, 6 };

    public static Color vfx_hitNormal = Color.white;
    public static Color vfx_hitArmor = Color.yellow;
    public static Color vfx_hitBlocked = new Color (0.7f, 0.7f, 0.7f, 1f);

    public static float grid_healTime = 3.0f;
    public static float grid_healPerTic = 2.0f;

    //Stickers cost for upgrading treats?
    public static int treat_costPerUpgrade = 4;

    /// <summary>
    /// Enemy HP and damage scale by difficulty: easy 0.75, medium 1, hard 1.25.
    /// </summary>
    public static float difficulty_hpMultiplier_easy = 0.75f;
    public static float difficulty_hpMultiplier_medium = 1;
    public static float difficulty_hpMultiplier_hard = 1.25f;

    public static float difficulty_dmgMultiplier_easy = 0.75f;
    public static float difficulty_dmgMultiplier_medium = 1;
    public static float difficulty_dmgMultiplier_hard = 1.25f;

    public static Vector3 vectorXPositive = Vector3.one;
    /// <summary>
    /// Scale vectors for facing: X of 1 faces right, X of -1 mirrors the object.
    /// </summary>
    public static Vector3 vectorXNegative = new Vector3(-1, 1, 1);

    public static float VibrationMultiplier = 0.6f;
    public static float VibrationMaxDUration = 3.0f;

    public static int stickersTeamupCount = 10;

    public static int dog_maxLevel = 3;
}
