/*
 * Copies a GameOverTip's title, text and icon into the UI Text and Image fields.
 */
using UnityEngine;
using UnityEngine.UI;
public class ui_gameOverTIp : MonoBehaviour
{
    public Text txt_title;
    public Text txt_tip;
    public Image img_icon;

    public void SetupTip(GameOverTip tip)
    {
        txt_title.text = tip.title;
        txt_tip.text = tip.tip;
        img_icon.sprite = tip.icon;
    }
}
