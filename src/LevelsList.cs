/*
 * Enumerations naming worlds, levels, star ranks, level types, play modes and NPCs for level
 * selection.
 */
using UnityEngine;

public enum GameWorlds
{
    world1,
    world2,
    world3,
    world4,
    world5,
    /// <summary>
    /// The tutorial, before the first world.
    /// </summary>
    chapter0,
    /// <summary>
    /// Alias of world1 (value 0); chapter0 sits after world5 at value 5, so ordering by value puts
    /// the tutorial last.
    /// </summary>
    FirstUplink = world1,
}
public enum GameLevels
{
    level1,
    level2,
    level3,
    level4,
    level5,
    level6,
    level7,
    level8,
    level9,
    level10,
    level11,
    level12,
    boss1,
    boss2,
    boss3,
    boss4,
    extra1,
    extra2,
    extra3,
    extra4,
    extra5,
    extra6,
    npc1,
    npc2,
    npc3,
    npc4,
    npc5,
    exit1,
    exit2,
    exit3,
    exit4,
    exit5,
    exit6,
    camp,
}
public enum StarRank
{
    bronze,
    silver,
    gold,
    platinum,
    diamond,
}
public enum levelType
{
    /// <summary>
    /// attack aliases assault, both value 1.
    /// </summary>
    defense, assault, pacifist, attack = assault
}
public enum playModes
{
    singlePlayer, coopPlayer
}
public enum npcs
{
    tjuan,
    lupe,
    terrie,
    goldie,
    agentDog
}
