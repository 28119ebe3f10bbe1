/*
 * Sets a bar's localized label and its image fill amount.
 */
using UnityEngine;

public class UI_preview_barInfo : MonoBehaviour
{
    public UnityEngine.UI.Text txt_text;
    public UnityEngine.UI.Image img_barFill;

    public void SetInfo(string txt, float fill)
    {
        SetText(txt);
        SetFill(fill);
    }

    public void SetText(string txt)
    {
        txt_text.text = TextDatabase.GetText(txt);
    }

    public void SetFill(float fill)
    {
        // Image keeps fillAmount within 0 to 1.
        img_barFill.fillAmount = fill;
    }
}
