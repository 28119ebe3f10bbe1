/*
 * Sets imageToChange's color from whichever configured fill range holds imageToCheck's fill
 * amount.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class FillColorThresholds
{
    /// <summary>
    /// Each range is (x, y], with an exclusive low end and an inclusive high end; the default (0,
    /// 1] does not match a fill of exactly 0.
    /// </summary>
    public Vector2 thresholds = Vector2.up;
    public Color color = Color.white;
}

public class UIImageColorChangeByFill : MonoBehaviour
{
    public Image imageToCheck;
    public Image imageToChange;

    public FillColorThresholds[] thresholds;

    private bool check;

    private void Awake()
    {
        if (imageToCheck == null)
        {
            imageToCheck = GetComponent<Image>();
        }
        if (imageToChange == null)
        {
            imageToChange = GetComponent<Image>();
        }
    }

    private void Update()
    {
        // The toggle skips every other Update, so ranges are checked on alternate frames.
        check = !check;
        if (check)
        {
            return;
        }
        for (int i = 0; i < thresholds.Length; i++)
        {
            // There is no break, so with ranges (0, 0.5] and (0.25, 1] a fill of 0.3 takes the
            // later entry's color; if nothing matches, the color is left as it is.
            if (imageToCheck.fillAmount > thresholds[i].thresholds.x && imageToCheck.fillAmount <= thresholds[i].thresholds.y)
            {
                imageToChange.color = thresholds[i].color;
            }
        }
    }
}
