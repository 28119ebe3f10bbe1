using UnityEngine;

/// <summary>
/// Appending keeps existing bindings stable, since every member's value is its position.
/// </summary>
public enum PossibleInputs
{
    //Basic
    neutral,
    /// <summary>
    /// The _left and _right variants carry direction with the action so one input value describes
    /// both.
    /// </summary>
    moveLeft, moveRight,
    basicAttack,
    tilt_LeftAttack, tilt_RightAttack, tilt_UpAttack, tilt_DownAttack,
    strongAttack,
    tilt_LeftStrong, tilt_RightStrong, tilt_UpStrong, tilt_DownStrong,
    jump,
    jump_left, jump_right,
    grab,
    grab_left, grab_right,
    dodge,
    dodge_left, dodge_right,
    block,
    shiftLaneUp, shiftLaneDown,
    shiftLaneLeftUp, shiftLaneRightUp,
    shiftLaneLeftDown, shiftLaneRightDown,

    //Skills
    special1, special1_left, special1_right,
    special2, special2_left, special2_right,
    special3, special3_left, special3_right,
    special4, special4_left, special4_right,

    //Aditional
    super, vanSuper,

    //General
    towerDef, nextWave,

    //Shortcuts
    shortcut_1, shortcut_2, shortcut_3, shortcut_4,
    minimap,
}
public interface IActorCharacterState
{
    /// <summary>
    /// Called every update by the actor ACB to assure consistency.
    /// </summary>
    /// <param name="deltaTime">Type: <see cref="float"/>. Delta time from each update.</param>
    void UpdateState(float deltaTime);

    /// <summary>
    /// To return to Normal Character State
    /// </summary>
    void ToNormalState();
    /// <summary>
    /// To go to Aerial Character State
    /// </summary>
    void ToAerialState();
    /// <summary>
    /// To go to HitStun Character State
    /// </summary>
    void ToHitStunState();
    /// <summary>
    /// To go to BlockStun Character State
    /// </summary>
    void ToBlockStunState();
    /// <summary>
    /// To go to Tumble Character State
    /// </summary>
    void ToTumbleState();
    /// <summary>
    /// To go to Grounded Character State
    /// </summary>
    void ToGroundedState();
    /// <summary>
    /// To go to Grabbing Character State
    /// </summary>
    void ToGrabbingState();
    /// <summary>
    /// To go to Grabbed Character State
    /// </summary>
    void ToGrabbedState();
    /// <summary>
    /// To go to Stunned Character State
    /// </summary>
    void ToStunnedState();
    /// <summary>
    /// To go to Shock Stun Character State
    /// </summary>
    void ToShockStunnedState();
    /// <summary>
    /// To go to Frozen Character State
    /// </summary>
    void ToFrozenState();
    /// <summary>
    /// To go to Rooted Character State
    /// </summary>
    void ToRootedState();
    /// <summary>
    /// To go to Confused Character State
    /// </summary>
    void ToConfusedState();
    /// <summary>
    /// To go to Disabled Character State
    /// </summary>
    void ToDisabledState();
    /// <summary>
    /// To go to Dead Character State
    /// </summary>
    void ToDeadState();

    /// <summary>
    /// rawValue defaults to 0 for button inputs; axis sources pass their analog value.
    /// </summary>
    void ReceivePlayerInput(PossibleInputs input, CommandInput rawInput, float rawValue = 0.0f);
}
/// <summary>
/// Terrain tiles switch between elemental states through these transitions.
/// </summary>
public interface ITerrainState
{
    void UpdateState(float deltaTime);

    void ResetState();
    /// <summary>
    /// SetHitbox takes the damage type so the tile's hitbox can apply that element.
    /// </summary>
    void SetHitbox(Global.DamageType damageType, AttackProperties attackProperties);

    void ToNormalState();
    void ToBurningState();
    void ToElectricState();
    void ToWaterState();
    void ToIceState();
    void ToPoisonState();
    void ToDarkState();

    /// <summary>
    /// The faction of the damage source is passed so the state can tell which side hit the tile.
    /// </summary>
    void TakeDamage(Global.Factions factionSource, Global.DamageType damageType, AttackProperties attackProperties);
}
