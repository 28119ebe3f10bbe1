/*
 * One row of the remapping list, showing the input name bound to its action. While selected and
 * not listening, submit asks ui_controlRemapping to rebind this row's binding, and cancel
 * deselects the row and returns focus to the options tabs.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Rewired;

public class ui_controlButtonRemapping : MonoBehaviour
{
    public bool selected;
    public Image img_bg;
    public Color colorUnselected;
    public Color colorSelected;
    public Text buttonName;
 
    /// <summary>
    /// Set in the inspector; RedrawUI writes the matching element-map id into actionElementMap, or
    /// -1 when unbound.
    /// </summary>
    public int actionId;
    public int actionElementMap { get; set; }

    public int index { get; set; }

    void Update()
    {
        if(selected)
        {
            // Input is ignored while listening, so presses being captured do not also drive this
            // row.
            if(!ui_controlRemapping.instance.listening)
            {
                if(InputBuffer.instance.rewiredInput.GetButtonDown("UISubmit"))
                {
                    ChangeControlButton();
                }
                if(InputBuffer.instance.rewiredInput.GetButtonDown("UICancel"))
                {
                    OnDeselect();
                    ui_mainOptionsPanel.instance.SetSelectedOption();
                }
            }
        }
    }

    public void SetButtonText(string text)
    {
        buttonName.text = text;
    }

    public void SetActionElementMap(int action)
    {
        this.actionElementMap = action;
    }
    public void ChangeControlButton()
    {
        ui_controlRemapping.instance.OnInputFieldClicked(this.actionId, this.actionElementMap);
    }
    public void OnSelect()
    {
        selected = true;

        img_bg.color = colorSelected;
    }

    public void OnDeselect()
    {
        selected = false;
        img_bg.color = colorUnselected;
    }
}
