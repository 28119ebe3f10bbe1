/*
 * Each time it is enabled, rolls once and, if the roll is within chanceToActivate, switches on
 * every object in stuffToActivate.
 */
using UnityEngine;

public class ChanceToActivate : MonoBehaviour
{
    [Range(0f, 1f)]
    public float chanceToActivate;

    public GameObject[] stuffToActivate;

    private void OnEnable()
    {
        if(Random.Range(0f, 1f) <= chanceToActivate)
        {
            for (int i = 0; i < stuffToActivate.Length; i++)
            {
                stuffToActivate[i].SetActive(true);
            }
        }
    }
}
