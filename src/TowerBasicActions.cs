/*
 * Tower action states from build to destroyed; none is value 0.
 */
using UnityEngine;

#region Tower Basic Actions
public enum TowerBasicActions
{ none, idle, build, unenergized, energized, charge, fire, reload, getHit, destroyed, idleLowLife }
#endregion
