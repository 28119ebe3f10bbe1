using UnityEngine;
using UnityEngine.UI;
using UnityEngine.AI;
using System;
using System.Security.Cryptography;

public static class Util
{
    public static float CalculatePathLength(NavMeshAgent nav, Vector3 currentPos, Vector3 targetPosition)
    {
        // Create a path and set it based on a target position.
        NavMeshPath path = new NavMeshPath();
        // With the agent disabled the path stays empty and the result is the straight-line
        // distance.
        if (nav.enabled)
        {
            nav.CalculatePath(targetPosition, path);
        }
        // Create an array of points which is the length of the number of corners in the path + 2.
        Vector3[] allWayPoints = new Vector3[path.corners.Length + 2];

        allWayPoints[0] = currentPos;

        allWayPoints[allWayPoints.Length - 1] = targetPosition;

        // The points inbetween are the corners of the path.
        for (int i = 0; i < path.corners.Length; i++)
        {
            allWayPoints[i + 1] = path.corners[i];
        }

        // Create a float to store the path length that is by default 0.
        float pathLength = 0;

        // Increment the path length by an amount equal to the distance between each waypoint and the next.
        for (int i = 0; i < allWayPoints.Length - 1; i++)
        {
            pathLength += Vector3.Distance(allWayPoints[i], allWayPoints[i + 1]);
        }
        return pathLength;
    }
    public static float AngleSigned(Vector3 v1, Vector3 v2, Vector3 n)
    {
        // Positive when v1 turns to v2 counterclockwise about n, giving a range of -180 to 180
        // degrees.
        return Mathf.Atan2(
            Vector3.Dot(n, Vector3.Cross(v1, v2)),
            Vector3.Dot(v1, v2)) * Mathf.Rad2Deg;
    }

    public static string secondsToTime(float secs)
    {
        string text = "";
        // The cast truncates, so 125.9 becomes 125 and gives "02:05"; minutes are not capped at
        // 59.
        int minutes = (int)secs / 60;//Divide the guiTime by sixty to get the minutes.
        int seconds = (int)secs % 60;//Use the euclidean division for the seconds.
        if (minutes < 10)
        {
            text += "0";
        }
        text += minutes + ":";
        if (seconds < 10)
        {
            text += "0";
        }
        text += seconds;
        return text;
    }

    public static bool RandomChance(float chance)
    {
        bool rand = false;
        // The upper bound of the float range is inclusive, so a chance of 1 can still fail at
        // exactly 1 and 0 never succeeds.
        if (chance > UnityEngine.Random.Range(0f, 1f))
        {
            rand = true;
        }
        return rand;
    }
}
public static class UtilUi
{
    public static void ScrollSnapTo(RectTransform target, RectTransform scrollContainer, ScrollRect scrollRect, RectTransform scrollRectTransform)
    {
        // The canvas layout is forced first so that positions reflect the current frame's layout.
        Canvas.ForceUpdateCanvases();

        Vector3 relativePos = scrollRect.transform.InverseTransformPoint(target.position);

        if (relativePos.y > scrollRectTransform.sizeDelta.y / 2)
        {
            scrollContainer.anchoredPosition = (Vector2)scrollRect.transform.InverseTransformPoint(scrollContainer.position) - (Vector2)relativePos;
        }
        // Scrolls only when the target's bottom is below the view's lower half-height; the upper
        // check can be overridden by this one.
        if (relativePos.y - target.sizeDelta.y < -scrollRectTransform.sizeDelta.y / 2)
        {
            scrollContainer.anchoredPosition = (Vector2)scrollRect.transform.InverseTransformPoint(scrollContainer.position) - new Vector2(relativePos.x, relativePos.y - target.sizeDelta.y + scrollRectTransform.sizeDelta.y);
        }
    }
}
