/*
 * One step of a combo display: a name, a controller button graphic, and three images whose
 * visibility encodes the state.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIComboSequenceIndicator : MonoBehaviour
{
    public Image bgImg;
    public Image highlight;
    public Image mistake;
    public ButtonGraphicAssignment buttonGraphicAssignment;
    public Text sequenceName;

    private void Start()
    {
    }

    public void SetSequence(string attackName, ControllerButtons button)
    {
        sequenceName.text = attackName;
        buttonGraphicAssignment.button = button;
    }

    /// <summary>
    /// Each state method sets all three images, so the result never depends on the previous state.
    /// Activate shows only the highlight, Mistate shows the background and mistake marker, Normal
    /// shows none, and Deactivate shows only the background.
    /// </summary>
    public void Activate()
    {
        highlight.gameObject.SetActive(true);
        bgImg.gameObject.SetActive(false);
        mistake.gameObject.SetActive(false);
    }

    public void Mistate()
    {
        highlight.gameObject.SetActive(false);
        bgImg.gameObject.SetActive(true);
        mistake.gameObject.SetActive(true);
    }

    public void Normal()
    {
        highlight.gameObject.SetActive(false);
        bgImg.gameObject.SetActive(false);
        mistake.gameObject.SetActive(false);
    }

    public void Deactivate()
    {
        highlight.gameObject.SetActive(false);
        bgImg.gameObject.SetActive(true);
        mistake.gameObject.SetActive(false);
    }
}
