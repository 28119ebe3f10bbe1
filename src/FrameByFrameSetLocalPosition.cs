/*
 * Uses the same keyframe stepping as the scaled variant, but assigns each entry's position
 * directly as localPosition, without applying localScale.
 */
using UnityEngine;

public class FrameByFrameSetLocalPosition : MonoBehaviour
{
    public FrameByFrameLocalPosition[] framesToMove;
    int frameCounter = -1;
    private void OnEnable()
    {
        frameCounter = -1;
    }
    private void FixedUpdate()
    {
        // The counter starts at -1, so the first FixedUpdate after enabling is frame 0. Entries
        // with negative frame numbers never match.
        frameCounter++;

        for(int i = 0; i < framesToMove.Length; i++)
        {
            // Only the first entry for a given frame is applied, because the method returns right
            // after it.
            if(framesToMove[i].frame == frameCounter)
            {
                transform.localPosition = new Vector3(framesToMove[i].position.x,
                                                            framesToMove[i].position.y,
                                                                framesToMove[i].position.z);
                return;
            }
        }
    }
}

[System.Serializable]
public class FrameByFrameLocalPosition
{
    public int frame;
    public Vector3 position;
}
