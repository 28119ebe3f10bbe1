/*
 * Describes one timed step of a frame-by-frame change: eased target scale and offset between two
 * frames, plus invincibility and armor, which only the hurtbox modifier applies.
 */
using UnityEngine;

[System.Serializable]
public class FrameByFrameHurtboxChange
{
    [Tooltip("Scale of hurtbox")]
    public Vector2 targetScale;
    public Vector2 targetLocation;

    [Tooltip("Removes the hurtbox from start to end")]
    public bool invincible;

    [Tooltip("Applies armor to hurtbox from start to end")]
    public float armor;
    [Tooltip("First frame of movement")]
    public int frameStart;
    [Tooltip("Last frame of transition")]
    public int frameEnd;
    [Tooltip("X Transition ease")]
    public EaseTransition ease;
    /// <summary>
    /// Runtime flag only, cleared by each modifier on enable.
    /// </summary>
    public bool done { get; set; }
}
