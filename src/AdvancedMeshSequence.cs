/*
 * Plays a frame-by-frame mesh animation on a MeshFilter, stepping once per FixedUpdate tick while
 * the game is not paused. OnEnable and PlayAnimation reset the shared counters. Each tick,
 * FixedUpdate advances frameCount and overallFrameCount, fires the effects and sounds whose frame
 * equals frameCount, and lets FindSpriteFrame pick meshCount. It then swaps the mesh only when it
 * differs from currentMesh. FindSpriteFrame relies on CheckCurrentTotalFrames for the running
 * frame total up to the current mesh, so frameCount counts across meshes instead of restarting for
 * each one. At the end the sequence loops, deactivates the GameObject, or stays on the last mesh.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdvancedMeshSequence : MonoBehaviour
{
    public MeshFilter meshFilter;

    public bool loop;

    public int frameCount { get; set; }
    public int meshCount { get; set; }
    public int overallFrameCount { get; set; }

    /// <summary>
    /// Cumulative frame count of meshes 0 through meshCount; FindSpriteFrame moves to the next mesh
    /// once frameCount exceeds it.
    /// </summary>
    int totalFrameCount = 0;
    int animationTotalFrames = 0;
    public bool deactivateOnEnd;

    AttackMovement movementGameobject;

    public Mesh currentMesh { get; set; }

    public AdvancedMeshSequenceAnimation animation;

    private void Awake()
    {
        if (meshFilter == null)
            meshFilter = GetComponent<MeshFilter>();
    }

    void OnEnable()
    {
        // Counters start at -1 so the first tick's increment brings them to 0. With delayFrames
        // above zero, currentMesh is null, so the first mesh differs from it and FixedUpdate
        // assigns it once the delay has passed.
        frameCount = -1;
        overallFrameCount = -1;
        meshCount = 0;
        totalFrameCount = 0;
        CheckCurrentTotalFrames();
        // With a delay the first mesh is not shown until the delay ends.
        if(animation.delayFrames == 0)
            meshFilter.mesh = animation.meshFrames[0].mesh;
        currentMesh = animation.delayFrames == 0 ? animation.meshFrames[0].mesh : null;
    }

    void FixedUpdate()
    {
        if (GeneralGameController.instance.IsPaused())
            return;


        frameCount++;
        overallFrameCount++;

        // Effects and sounds are matched against frameCount before FindSpriteFrame may reset or
        // wrap it in the same tick.
        CheckEffects();
        CheckSFX();

        FindSpriteFrame();
        // Comparing with currentMesh avoids reassigning the MeshFilter every tick. The delay check
        // keeps the first mesh from being assigned while overallFrameCount is still under
        // delayFrames.
        if (overallFrameCount >= animation.delayFrames && currentMesh != animation.meshFrames[meshCount].mesh)
        {
            currentMesh = animation.meshFrames[meshCount].mesh;
            meshFilter.mesh = currentMesh;
        }
    }
    /// <summary>
    /// While the delay lasts, frameCount is pinned to 0. After that, a mesh gives way on the first
    /// tick frameCount exceeds the running total. With frames of 3 and 2, mesh 0 ends when
    /// frameCount reaches 4 (the total becomes 5), and mesh 1 ends when it reaches 6.
    /// </summary>
    public void FindSpriteFrame()
    {
        if (overallFrameCount <= animation.delayFrames)
        {
            frameCount = 0;
            return;
        }

        if (frameCount > totalFrameCount)
        {
            // At the last mesh, looping restarts at mesh 0 with frameCount -1, so the next tick
            // counts from 0. Without looping, the index stays on the last mesh.
            if (meshCount >= animation.meshFrames.Length - 1)
            {
                if (loop == true)
                {
                    meshCount = 0;
                    frameCount = -1;
                    CheckCurrentTotalFrames();
                }
                else
                {
                    if (deactivateOnEnd == true)
                    {
                        gameObject.SetActive(false);
                    }
                }
            } else
            {
                meshCount++;
                CheckCurrentTotalFrames();
            }
        }
    }

    /// <summary>
    /// Adds the frames of indices 0 through meshCount inclusive, breaking right after meshCount's
    /// entry; with frames 3, 2, 4 and meshCount 1 the result is 5.
    /// </summary>
    void CheckCurrentTotalFrames()
    {
        totalFrameCount = 0;

        for(int i = 0; i < animation.meshFrames.Length; i++)
        {
            totalFrameCount += animation.meshFrames[i].frames;

            if (i >= meshCount)
                break;
        }
    }

    /// <summary>
    /// Only frameCount moves; meshCount is not recomputed, so after a jump FindSpriteFrame advances
    /// at most one mesh per tick until the total catches up.
    /// </summary>
    public void GoToFrame(int frame)
    {
        frameCount = frame;
    }


    public void CheckEffects()
    {
        for(int i = 0; i < animation.effects.Length; i++)
        {
            if(frameCount == animation.effects[i].frame)
            {
                GameObject child = EffectsPool.instance.GetEffect(animation.effects[i].effect);
                child.transform.position = transform.position;
                child.SetActive(true);
            }
        }
    }

    public void CheckSFX()
    {
        for (int i = 0; i < animation.sfxs.Length; i++)
        {
            if (frameCount == animation.sfxs[i].frame)
            {
                if (SoundEffectsHandler.instance != null)
                {
                    SoundEffectsHandler.instance.PlaySfx(animation.sfxs[i].sfx, transform.position);
                }
            }
        }
    }

    /// <summary>
    /// Restarts the sequence from mesh 0 and sums the clip's spriteFrames into
    /// animationTotalFrames; the meshes played still come from animation.meshFrames. The clip's
    /// movement prefab replaces any existing instance as a child of this transform, and a clip
    /// without one destroys the current instance.
    /// </summary>
    public void PlayAnimation(CharacterSpriteAnimation clip, bool forcePlay = false)
    {
        // A missing or empty clip is not played.
        if(clip == null || clip.spriteFrames.Length == 0)
        {
            return;
        }

        frameCount = -1;
        meshCount = 0;
        animationTotalFrames = 0;
        // overallFrameCount starts at 0 here, not -1 as in OnEnable, so the delay window ends one
        // tick sooner.
        overallFrameCount = 0;
        CheckCurrentTotalFrames();

        for(int i = 0; i < clip.spriteFrames.Length; i++)
        {
            animationTotalFrames += clip.spriteFrames[i].frames;
        }

        if(clip.movementGameobject != null)
        {
            if(movementGameobject != null)
                Destroy(movementGameobject.gameObject);
            movementGameobject = Instantiate(clip.movementGameobject, transform);
        }
        else
        {
            if(movementGameobject != null)
            {
                Destroy(movementGameobject.gameObject);
                movementGameobject = null;
            }
        }
    }

}

[System.Serializable]
public class AdvancedMeshSequenceAnimation
{
    public bool startInRandomFrame;
    public int delayFrames;
    public MeshFrames[] meshFrames;
    public EffectFrames[] effects;
    public SFXFrames[] sfxs;
}
