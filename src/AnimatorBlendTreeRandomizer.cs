/*
 * At random intervals between minSwitchingTime and maxSwitchingTime, writes a random value between
 * 0 and 1 into a named Animator float parameter.
 */
using UnityEngine;

public class AnimatorBlendTreeRandomizer : MonoBehaviour
{
    public Animator animator;
    public string parameterName;

    public float posibilities;

    public float minSwitchingTime;
    public float maxSwitchingTime;
    float timeCounter;

    public bool stepedRandom;
    float randNum;

    private void Start()
    {
        if (animator == null)
        {
            animator = GetComponent<Animator>();
        }

        timeCounter = Random.Range(minSwitchingTime, maxSwitchingTime);
    }

    private void Update()
    {
        timeCounter -= Time.deltaTime;

        if(timeCounter <= 0)
        {
            timeCounter = Random.Range(minSwitchingTime, maxSwitchingTime);
            GenerateRandom();
            animator.SetFloat(parameterName, randNum);
        }
    }

    void GenerateRandom()
    {
        if(stepedRandom)
        {
            // Stepped mode snaps to multiples of 1/(2(posibilities-1)). For example, posibilities
            // 3 rounds a value in 0..4 and divides by 4, giving 0, 0.25, 0.5, 0.75 or 1.
            randNum = Mathf.Round(Random.Range(0f, (float)(posibilities - 1) * 2)) / (float)((posibilities - 1) * 2); ;
        }
        else
        {
            randNum = Random.Range(0f, 1f);
        }
    }
}
