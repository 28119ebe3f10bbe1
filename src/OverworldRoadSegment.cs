/*
 * One node of the overworld road, with four neighbour links, optional scene-change records, a stop
 * flag and objects toggled on arrival. OverworldGridMovement asks it for the neighbour in a chosen
 * direction or for the road's continuation, and calls ActivateOnSegment when the marker arrives.
 */
using UnityEngine;

public class OverworldRoadSegment : MonoBehaviour
{
    public OverworldRoadSegment north;
    public OverworldRoadSegment south;
    public OverworldRoadSegment west;
    public OverworldRoadSegment east;
    public RoadSegment[] changeScene;

    public bool stopPoint;

    public GameObject[] activateOnSegmentEnter;
    public GameObject[] deactivateOnSegmentEnter;
    #region Segment Management
    public OverworldRoadSegment GetNextSegment(OverworldRoadSegment prevSegment)
    {
        // Checks run north, south, west, east, and each match overwrites the one before, so the
        // last valid direction wins. For example, with west and east neighbours and prevSegment
        // east, west is returned. A dead end whose only link is prevSegment returns null.
        OverworldRoadSegment nextSegment = null;
        if (north != null && north != prevSegment)
        {
            nextSegment = north;
        }
        if (south != null && south != prevSegment)
        {
            nextSegment = south;
        }
        if (west != null && west != prevSegment)
        {
            nextSegment = west;
        }
        if (east != null && east != prevSegment)
        {
            nextSegment = east;
        }
        return nextSegment;
    }

    public OverworldRoadSegment GetDirectionalSegment(CardinalDirections direction)
    {
        OverworldRoadSegment newSegment = null;
        switch (direction)
        {
            case CardinalDirections.North:
                newSegment = north;
                break;
            case CardinalDirections.South:
                newSegment = south;
                break;
            case CardinalDirections.West:
                newSegment = west;
                break;
            case CardinalDirections.East:
                newSegment = east;
                break;
        }
        // An inactive neighbour counts as no road, so deactivating a segment blocks movement in
        // that direction.
        if(newSegment != null)
        {
            if (!newSegment.gameObject.activeInHierarchy)
            {
                newSegment = null;
            }
        }
        return newSegment;
    }

    public void ActivateOnSegment()
    {
        // Activations run before deactivations, so an object listed in both arrays ends up
        // inactive.
        for (int i = 0; i < activateOnSegmentEnter.Length; i++)
        {
            activateOnSegmentEnter[i].SetActive(true);
        }
        for (int i = 0; i < deactivateOnSegmentEnter.Length; i++)
        {
            deactivateOnSegmentEnter[i].SetActive(false);
        }
    }
    #endregion
}
