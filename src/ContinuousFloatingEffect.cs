/*
 * Bobs this object along each axis on a sine wave with amplitude maxX/Y/Z and a period of
 * speedX/Y/Z seconds; an axis whose max is 0 or less stays at 0. When parented is set, the offset
 * is added to the starting local position; otherwise it replaces the local position outright.
 * Prewarm places the object at a seeded random phase during Awake.
 */
using UnityEngine;

public class ContinuousFloatingEffect : MonoBehaviour
{
    public float speedX = 1;
    public float speedY = 1;
    public float speedZ = 1;

    public float maxX;
    public float maxY;
    public float maxZ;

    public bool reverseX;
    public bool reverseY;
    public bool reverseZ;

    float counterX;
    float counterY;
    float counterZ;
    float percX;
    float percY;
    float percZ;

    float sinX;
    float sinY;
    float sinZ;

    /// <summary>
    /// Only read in Awake, so the base position is the local position at that moment.
    /// </summary>
    public bool parented;
    public bool prewarm;
    public int prewarmSeed;

    Vector3 originalPos;

    void Awake()
    {
        if(parented)
        {
            originalPos = transform.localPosition;
        }
        if(prewarm)
        {
            // Seeding the global random generator here also fixes the sequence that later Random
            // calls elsewhere in the scene receive.
            Random.InitState(prewarmSeed);
            if (maxX > 0f)
            {
                percX = Random.Range(0f, 1f);
                sinX = Mathf.Sin(2 * Mathf.PI * percX) * maxX;
                if (reverseX)
                {
                    sinX *= -1;
                }
            }
            if (maxY > 0f)
            {
                percY = Random.Range(0f, 1f);
                sinY = Mathf.Sin(2 * Mathf.PI * percY) * maxY;
                if (reverseY)
                {
                    sinY *= -1;
                }
            }
            if (maxZ > 0f)
            {
                percZ = Random.Range(0f, 1f);
                sinZ = Mathf.Sin(2 * Mathf.PI * percZ) * maxZ;
                if (reverseZ)
                {
                    sinZ *= -1;
                }
            }
            if (parented)
            {
                transform.localPosition = originalPos + new Vector3(sinX, sinY, sinZ);
            }
            else
            {
                transform.localPosition = new Vector3(sinX, sinY, sinZ);
            }
        }
    }

    void Update()
    {
        if (maxX > 0f)
        {
            counterX += Time.deltaTime;
            if (counterX >= speedX)
            {
                // Wraps by subtracting from the period. With speedX 1 and counterX 1.02 it becomes
                // -0.02, a small negative phase, so the wave carries on near zero instead of
                // jumping.
                counterX = speedX - counterX;
            }
            percX = counterX / speedX;

            // Sine of 2π × perc gives one full cycle per period, rising from 0 to +maxX, falling
            // to -maxX and returning.
            sinX = Mathf.Sin(2 * Mathf.PI * percX) * maxX;
            if (reverseX)
            {
                // Flipping the sign makes this axis start by moving the other way.
                sinX *= -1;
            }
        }
        if (maxY > 0f)
        {
            counterY += Time.deltaTime;
            if (counterY >= speedY)
            {
                counterY = speedY - counterY;
            }
            percY = counterY / speedY;

            sinY = Mathf.Sin(2 * Mathf.PI * percY) * maxY;
            if (reverseY)
            {
                sinY *= -1;
            }
        }
        if (maxZ > 0f)
        {
            counterZ += Time.deltaTime;
            if (counterZ >= speedZ)
            {
                counterZ = speedZ - counterZ;
            }
            percZ = counterZ / speedZ;

            sinZ = Mathf.Sin(2 * Mathf.PI * percZ) * maxZ;
            if (reverseZ)
            {
                sinZ *= -1;
            }
        }
        if(parented)
        {
            transform.localPosition = originalPos + new Vector3(sinX, sinY, sinZ);
        }
        else
        {
            transform.localPosition = new Vector3(sinX, sinY, sinZ);
        }       
    }
}
