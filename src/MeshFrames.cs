using UnityEngine;

/// <summary>
/// Mesh counterpart of SpriteFrames: one mesh of a frame-by-frame clip.
/// </summary>
[System.Serializable]
public class MeshFrames
{
    public Mesh mesh;
    /// <summary>
    /// Number of fixed ticks this mesh is held.
    /// </summary>
    public int frames = 1;
}
