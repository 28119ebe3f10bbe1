/*
 * Shared enums and serializable structs for encyclopedia sections, dialogue languages and fonts,
 * in-game dialogue, gameplay options, perks, dog categories, enemies, terrain, van upgrades and
 * items. The structs carry System.Serializable so Unity can save them and show them in the
 * inspector as plain field groups.
 */
using UnityEngine;

#region Dogopedia
public enum DoggopediaSections
{
    Dogs, Humans, Turrets, Enemies, Achievements, Guides
}
#endregion

#region Languages
/// <summary>
/// Holds only spanish, separate from the six-member Language enum below.
/// </summary>
public enum Languages
{
    spanish,
}
/// <summary>
/// Pairs one dialogue text with the language it is written in.
/// </summary>
[System.Serializable]
public struct DialogueLanguage
{
    public Languages language;
    public string dialogue;
}

/// <summary>
/// Bundles the font, style, size, line spacing and color to apply to a text element.
/// </summary>
[System.Serializable]
public struct FontModifier
{
    public Font font;
    public FontStyle fontStyle;
    public int fontSize;
    public float LineSpacing;
    public Color color;
}

public enum Language
{
    English,
    Spanish,
    German,
    Portuguese,
    Japanese,
    Chinese,
}
#endregion

#region Gameplay DialoguesSystem
/// <summary>
/// Values are explicit, so declaration order differs from rank: low 0 &lt; normal 1 &lt; high 2,
/// and a zero-initialized field reads as low, not normal.
/// </summary>
public enum DialoguePriority
{
    normal = 1,
    low = 0,
    high = 2,
}
public enum DialogueSide
{
    left,
    right
}

/// <summary>
/// Ties one dialogue id to a display time, with a flag recording whether it was displayed.
/// </summary>
[System.Serializable] public struct TimedDisplayDialogue
{
    public string dialogueID;
    public float displayTime;
    public bool displayed;
}
#endregion
#region Gameplay Options
/// <summary>
/// none is value 0, so an unset option field reads as none.
/// </summary>
[System.Serializable] public enum gameplayOptions
{
    none,
    option_showGrid,
    option_showLanes,
    option_highlightPosition,
    option_damageNumbers,
    option_skipTutorials,
    option_speedMode,
    option_vibrate,
    option_skipSeenCutscenes,
}
[System.Serializable] public enum sliderOption
{
    backGroundMusic,
    soundEffects,
    slowdown
}
#endregion

#region Perk
/// <summary>
/// Values follow declaration order, so none is 54, not 0, and default(Perk) is
/// CounterAttackElementalElectric; inserting a member before none shifts it and every later value.
/// </summary>
public enum Perk
{
    CounterAttackElementalElectric,
    CounterAttackHpAbsorb,
    CounterAttackMultiplier,
    CounterAttackScale,
    CounterAttackSpeedUp,
    CounterAttackElementalMastery,
    HpIncrease,
    HpLowDmgUp,
    HpMaxDmgUp,
    HpVampirism,
    InukenAntiCC,
    InukenComboMultiplier,
    InukenCostReduction,
    InukenElementalIce,
    InukenPostResistIncrease,
    InukenSpike,
    MiscAddSpToHp,
    MiscAttackSpeedUp,
    MiscIncreaseRegen,
    MiscRowChangeSpeed,
    MiscRunHome,
    MiscStandStillPowerUp,
    ResistAllOnce,
    ResistFireElectric,
    ResistIcePoison,
    SpBasicAttack,
    SpIncrease,
    SpRecoverOnHit,
    SpRegenAtHP5,
    SpSpecialUseAll,
    SpTemp1,
    SpTemp2,
    StompElemetalWater,
    StompExtraDmg,
    StompPullIn,
    StompRandomRocks,
    StompRoot,
    StompScale,
    TackleElementalFire,
    TackleExtraDistance,
    TackleKnockback,
    TacklePierce,
    TackleSpeedUp,
    TackleStun,
    TurretDamageByCombo,
    TurretHealAtHp5,
    TurretRange,
    TurretRateOfFire,
    Super1,
    Super2,
    Super3,
    Super4,
    Super5,
    Super6,
    none,
    MiscAttackDmg,
    TjuanBuild,
    LootExtender,
    TurretUnlockBasic,
    TurretUnlockPierce,
    TurretUnlockFire,
    TurretUnlockElectric,
    TurretUnlockWater,
    TurretUnlockPoison,
    TurretUnlockWall,
    TurretUnlockTrapExplosive,
    TurretUnlockTrapRoot,
    TurretUnlockExtractor,
    TurretUnlockAmp,
    TurretUnlockRockets,
}

public enum perkType
{
    passive,
    active,
    super,
}
#endregion

#region Dogo
public enum skillCastType
{
    oneTime,
    channeling,
}
public enum DogCategory
{

    turret,
    skill,
    super
}
#endregion

#region Enemies
/// <summary>
/// none is last, at value 24, while default(EnemyType) is basic1.
/// </summary>
public enum EnemyType
{
    basic1, basic2, heavy1, heavy2, ranged1, ranged2, shield1, shield2, explosive1, explosive2,
    hunter1, hunter2, special1, special2, special3, special4, npc1, npc2, npc3, npc4,
    miniboss1, miniboss2, boss1, boss2, none
}


/// <summary>
/// The laser appears as separate start, charge, shoot, cooldown and end choices.
/// </summary>
public enum tKillaAttackChoices
{ granade, rocket, speaker, laserStart, laserCharge, laserShoot, laserCooldown, laserEnd, shield, stun }
#endregion
#region Terrain
/// <summary>
/// normal is value 0, the default terrain state.
/// </summary>
public enum TerrainStates
{ normal, burning, electric, water, ice, poison, root, explosion, conductElect, dark, }
#endregion

#region VanUpgrades
public enum VanUpgradeCategories { vanLife, buildEfficiency, scrapLuck, offensive, defensive, utility }
#endregion

#region Items
public enum ItemCategories
{ stars, treats, LP, honeycombs, keycodes }
#endregion
