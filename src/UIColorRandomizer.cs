/*
 * Every changeColorTime seconds, picks a new random opaque color and blends this object's Image
 * and/or Text toward it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIColorRandomizer : MonoBehaviour
{
    public float changeColorTime;

    private Image image;
    private Text text;

    private float timeCounter;
    /// <summary>
    /// Both start as the default Color with every channel at 0, so the first interval holds
    /// transparent black.
    /// </summary>
    private Color prevColor;
    private Color newColor;


    private void Awake()
    {
        image = GetComponent<Image>();
        text = GetComponent<Text>();
    }

    private void Update()
    {
        if (image != null || text != null)
        {
            timeCounter += Time.deltaTime;
            if (timeCounter >= changeColorTime)
            {
                // The previous target becomes the new start, and percent restarts at 0, so each
                // interval blends from the last target to the new one.
                prevColor = newColor;
                float r = Random.Range(0f, 1f);
                float g = Random.Range(0f, 1f);
                float b = Random.Range(0f, 1f);
                newColor = new Color(r, g, b, 1);
                timeCounter = 0;
            }
            float percent = timeCounter / changeColorTime; 
            if (image != null)
            {
                image.color = Color.Lerp(prevColor, newColor, percent);
            }
            if (text != null)
            {
                text.color = Color.Lerp(prevColor, newColor, percent);
            }
        }
    }
}
