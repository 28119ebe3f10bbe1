/*
 * Ping-pongs an Image's color between startColor and endColor, with each leg lasting timeToChange
 * seconds and shaped by the chosen easing.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIColorBeat : MonoBehaviour
{
    public Image image;
    public Color startColor;
    public Color endColor;
    public float timeToChange;
    public EaseTransition easeTransition;

    private float timeCounter;
    private bool upDown = true;

    private void Awake()
    {
        if (image == null)
        {
            image = GetComponent<Image>();
        }
    }

    private void Update()
    {
        if (image == null)
        {
            return;
        }

        timeCounter += Time.deltaTime;
        if (upDown)
        {
            // On the frame the counter passes timeToChange the ratio goes above 1; Color.Lerp
            // clamps whatever factor it receives to the 0..1 range.
            image.color = Color.Lerp(startColor, endColor, Easing.Ease(timeCounter / timeToChange, easeTransition));
        }
        else
        {
            image.color = Color.Lerp(endColor, startColor, Easing.Ease(timeCounter / timeToChange, easeTransition));
        }

        if (timeCounter > timeToChange)
        {
            upDown = !upDown;
            timeCounter = 0;
        }
    }

    private void OnDisable()
    {
        // Restores startColor, but the direction and counter are kept, so re-enabling resumes the
        // leg that was in progress.
        if (image != null)
        {
            image.color = startColor;
        }
    }
}
