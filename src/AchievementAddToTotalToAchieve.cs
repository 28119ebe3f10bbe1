/*
 * Adds one to the shared running total the first time this object is enabled, and ignores any
 * later enables.
 */
using UnityEngine;

public class AchievementAddToTotalToAchieve : MonoBehaviour
{
    int valueToAdd = 1;
    bool visited;

    void OnEnable()
    {
        if(visited == false)
        {
            AchievementReachTotalToAchieve.instance.AddToTotal(valueToAdd);
            visited = true;
        }
    }
}
