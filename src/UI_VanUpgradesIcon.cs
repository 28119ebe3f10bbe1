/*
 * Shows one upgrade-level icon. SetIcon shows it untinted with no lock, SetStars tints it and
 * shows the star cost, SetLocked only tints it, and SetPurchased adds the purchased mark.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_VanUpgradesIcon : MonoBehaviour
{
    public Image img_icon;

    public GameObject starsLock;
    public Text txt_stars;
    public Color color_locked;

    public GameObject purchased;

    public void SetIcon(Sprite icon)
    {
        img_icon.sprite = icon;
        starsLock.SetActive(false);
        img_icon.color = Color.white;
    }

    public void SetStars(int stars)
    {
        starsLock.SetActive(true);
        txt_stars.text = stars.ToString();
        img_icon.color = color_locked;
    }

    public void SetLocked()
    {
        img_icon.color = color_locked;
    }

    public void SetPurchased()
    {
        purchased.SetActive(true);
    }
}
