using UnityEngine;

/// <summary>
/// Scene-wide lane table. laneCoords holds the z position of each lane, and laneSpriteOrder holds
/// the sorting order for each lane.
/// </summary>
public class LevelLaneCoords : MonoBehaviour
{
    public static LevelLaneCoords instance;

    public float[] laneCoords;
    public int[] laneSpriteOrder;

    void Awake()
    {
        instance = this;
    }

	/// <summary>
	/// Gives the lane index for a z position, using half a grid square as the tolerance. Falls back
	/// to lane 0 when nothing matches. Requires at least 2 coordinates and a GridSystem instance.
	/// </summary>
	public int CheckWhatLane(float zCoords)
    {
        int finalLane = 0;

        for (int i = 0; i < laneCoords.Length; i++)
        {
            //for first laneCoords, the edge of the level, lets make it easier on the player
            //to get the to lane: simple check, if one half square size higher than coords is reached then we're on top lane
            if (i == 0)
            {
                if (zCoords < laneCoords[i] - GridSystem.instance.squareSize.y / 2)
                {
                    finalLane = i;
                    break;
                }
            }
            //Same as above
            else if (i == laneCoords.Length - 1)
            {
                // This compares against laneCoords[1], not against the last entry.
                if (zCoords > laneCoords[1] + GridSystem.instance.squareSize.y / 2)
                {
                    finalLane = i;
                    break;
                }
            }
            //if its not forst and last, we're nearby middle lanes
            else
            {
                if (zCoords < laneCoords[i] + GridSystem.instance.squareSize.y / 2 && zCoords > laneCoords[i] - GridSystem.instance.squareSize.y / 2)
                {
                    finalLane = i;
                    break;
                }
            }
        }

        return finalLane;
    }

    /// <summary>
    /// Walks the sprite-order table from the end, so lane 0 maps to the last entry. Example: with 4
    /// orders, lane 1 gives laneSpriteOrder[2]. A lane equal to or past the table length returns 0.
    /// </summary>
    public int UpdateSpriteOrder(int lane)
    {
        int finalOrder = 0;

        for(int i = laneSpriteOrder.Length - 1; i >= 0;i--)
        {
            if (lane > 0)
            {
                //if we're below lane 0 on the screen, we wanna reduce the value of this
                //since we can assume that the higher the lane value is, the lower it appears to be
                lane--;
            }
            else
            {
                finalOrder = laneSpriteOrder[i];
                break;
            }
        }

        return finalOrder;
    }

    void Start()
    {
    }
}
