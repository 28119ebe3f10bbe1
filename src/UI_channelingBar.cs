/*
 * Keeps a progress bar's screen position 1.5 world units above the followed transform after
 * movement, and sets its fill from a 0–1 value.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_channelingBar : MonoBehaviour
{
    public Transform actorToFollow;

    public RectTransform barContainer;

    public Image img_fillBar;

    private void LateUpdate()
    {
        barContainer.position = Camera.main.WorldToScreenPoint(actorToFollow.position + Vector3.up * 1.5f);
    }

    public void SetFillBarPercent(float percent)
    {
        img_fillBar.fillAmount = percent;
    }
}
