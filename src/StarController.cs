/*
 * Judges one star rank's condition when Evaluate is called, and stores the outcome in completed.
 * Up to three conditions are checked in order, with later ones overriding earlier ones: an hp
 * check on actors, a finish-time limit, and a list of objects that must all be destroyed.
 */
using UnityEngine;

public class StarController : MonoBehaviour
{
    public StarRank rank;
    public bool completed = false;
    public string objective;

    [Header("Hp Condition")]
    public Actor[] actorsToEvaluate;
    public float hpAbove;

    [Header("Time To Finish")]
    public float timeToFinish = 0;
    
    [Header("Objects Destroyed")]
    public GameObject[] objectsToDestroy;
    public bool Evaluate()
    {
        bool result = false;
        if (actorsToEvaluate.Length > 0)
        {
            for (int i = 0; i < actorsToEvaluate.Length; i++)
            {
                // Passes when any actor's share of damage taken is at most 1 - hpAbove. With
                // hpAbove 0.5 and MaxHP 100, 40 damage gives 0.4, which passes.
                if (actorsToEvaluate[i].totalDamageTaken / actorsToEvaluate[i].MaxHP <= (1- hpAbove))
                {
                    result = true;
                }
            }
        }
        if (timeToFinish > 0)
        {
            // A time limit discards the hp result, so only finishing under timeToFinish counts.
            result = false;
            if (GameController.instance.gameTimer < timeToFinish)
            {
                result = true;
            }
        }
        if(objectsToDestroy.Length > 0)
        {
            // Alone, this condition is met once every object is gone.
            if (actorsToEvaluate.Length == 0 && timeToFinish <= 0) result = true;
            for(int i = 0;i< objectsToDestroy.Length; i++)
            {
                if (objectsToDestroy[i] != null)
                {
                    result = false;
                    break;
                }
            }
        }

        completed = result;

        return result;
    }
}
