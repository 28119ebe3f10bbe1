/*
 * Indexes the scene's overworld road network. keySegments ties segments to game levels, and
 * allSegments gives each segment a list index. The lookups let the player be placed from a level
 * or a stored index, and other methods map a segment back to its level or index.
 */
using System.Collections.Generic;
using UnityEngine;

public class OverworldRoadGrid : MonoBehaviour {

    #region Singleton
    public static OverworldRoadGrid instance;
    #endregion

    #region Road Segments
    public List<RoadSegment> keySegments;
    public List<OverworldRoadSegment> allSegments; 
    #endregion

    private void Awake()
    {
        instance = this;
    }

    #region Segemtn Caching

    public GameLevels GetRoadGridLevel(OverworldRoadSegment segment)
    {
        // A segment without a key entry reports exit1, which cannot be told apart from a segment
        // keyed to exit1.
        GameLevels level = GameLevels.exit1;
        for(int i = 0; i < keySegments.Count; i++)
        {
            if(keySegments[i].segment == segment)
            {
                level = keySegments[i].level;
                break;
            }
        }
        return level;
    }

    public OverworldRoadSegment GetRoadSegment(GameLevels level)
    {
        OverworldRoadSegment segment = null;
        for(int i = 0; i < keySegments.Count; i++)
        {
            if(keySegments[i].level == level)
            {
                segment = keySegments[i].segment;
                break;
            }
        }
        return segment;
    }

    public OverworldRoadSegment GetRoadSegment(OverworldRoadSegment seg)
    {
        // Returns the argument itself if allSegments contains it, and null otherwise.
        OverworldRoadSegment newSegment = null;
        for (int i = 0; i < allSegments.Count; i++)
        {
            if (allSegments[i] == seg)
            {
                newSegment = allSegments[i];
                break;
            }
        }
        return newSegment;
    }

    public int GetSegmentIndex(OverworldRoadSegment seg)
    {
        // -1 means not found; GetRoadSegment(int) treats it as out of range and returns null.
        int index = -1;

        for (int i = 0; i < allSegments.Count; i++)
        {
            if (allSegments[i] == seg)
            {
                index = i;
                break;
            }
        }

        return index;
    }

    public OverworldRoadSegment GetRoadSegment(int index)
    {
        // Indices outside allSegments return null.
        if (index >= 0 && index < allSegments.Count)
        {
            return allSegments[index];
        }
        else
        {
            return null;
        }
    }
    #endregion
}

[System.Serializable]
public class RoadSegment
{
    public string SceneToChange;
    public OverworldRoadSegment segment;
    public GameLevels level;
}
