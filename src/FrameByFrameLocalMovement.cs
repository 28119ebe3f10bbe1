/*
 * Plays a list of keyframes counted in physics steps. Each FixedUpdate after enabling advances a
 * step counter from 0, and an entry whose frame equals it sets localPosition. The entry's position
 * is multiplied per axis by the object's own localScale.
 */
using UnityEngine;

public class FrameByFrameLocalMovement : MonoBehaviour
{
    public FrameByFrameLocal[] framesToMove;
    int frameCounter = -1;
    private void OnEnable()
    {
        frameCounter = -1;
    }
    private void FixedUpdate()
    {
        frameCounter++;

        for(int i = 0; i < framesToMove.Length; i++)
        {
            // The first matching entry wins and later duplicates are ignored. Steps with no entry
            // leave the position alone. With localScale (-1, 1, 1), entry (2, 0, 0) gives (-2, 0,
            // 0).
            if(framesToMove[i].frame == frameCounter)
            {
                transform.localPosition = new Vector3(framesToMove[i].position.x * transform.localScale.x,
                                                            framesToMove[i].position.y * transform.localScale.y,
                                                                framesToMove[i].position.z * transform.localScale.z);
                return;
            }
        }
    }
}

[System.Serializable]
public class FrameByFrameLocal
{
    public int frame;
    public Vector3 position;
}
