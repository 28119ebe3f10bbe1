using UnityEngine;

/// <summary>
/// A frame-by-frame clip of meshes for Animation3DHandler: the 3D twin of CharacterSpriteAnimation.
/// </summary>
[System.Serializable]
public class FrameByFrame3DAnimation
{
    public bool forcePlay;
    public bool loop;
    /// <summary>
    /// Disables the actor's activable frames for this many frames; a negative value leaves them as
    /// they are.
    /// </summary>
    public int nonActivableFrames = -1;
    public int delayFrames;
    public MeshFrames[] meshFrames;
    /// <summary>
    /// Not serialized, so it resets to false when the asset is reloaded but persists across plays
    /// while the game is running.
    /// </summary>
    public bool createdEnd { get; set; }
    public Global.ActorStates returnToState;
    public CharacterBasicActions returnToCharacterAnim;
    public GameObject ChangeToAnim;
    public EffectFrames[] effects;
    public SFXFrames[] sfxs;
    public AttackMovement movementGameobject;
    /// <summary>
    /// Plays the clip with the game frozen until it ends.
    /// </summary>
    public bool freezeGameOnAnimate;
    public GameObject createOnEnd;
}
