/*
 * A floating text label moved by a Rigidbody; its font size is a multiple of originalFontSize
 * capped at maxFontSize, so 16×3=48 becomes 36.
 */
using UnityEngine;
using UnityEngine.UI;

public class UINumbersShootingOut : MonoBehaviour
{
    public Rigidbody rigidBody;
    public Text txt_display;

    public int originalFontSize = 16;
    public int maxFontSize = 36;

    public void SetText(string text)
    {
        txt_display.text = text;
    }

    public void SetSize(int sizeMultiplier)
    {
        txt_display.fontSize = originalFontSize * sizeMultiplier;

        if (txt_display.fontSize > maxFontSize)
        {
            txt_display.fontSize = maxFontSize;
        }
    }


    public void SetColor(Color color)
    {
        txt_display.color = color;
    }
}
