/*
 * Each time it is enabled, it looks up textToShow in TextDatabase and has the number shoot-out
 * singleton fire it from this position, if that singleton exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITextShootOut : MonoBehaviour
{
    public string textToShow;
    public int fontSize;
    public Color fontColor = Color.white;
    public float force;

    public void OnEnable()
    {
        if (UINumbersShootingOutSystem.instance != null)
        {
            UINumbersShootingOutSystem.instance.ShootText(TextDatabase.GetText(textToShow), this.transform.position, fontSize, fontColor, force);
        }
    }
}
