/*
 * A two-option modal dialog whose message, button labels and click handlers are all set by
 * callers.
 */
using UnityEngine;

using UnityEngine.UI;
using UnityEngine.Events;

public class UIModalMenu : UnityEngine.UI.Extensions.SimpleMenu<UIModalMenu>
{
    public Text modalMsg;
    public Button btn1;
    public Text txt_btn1;
    public Button btn2;
    public Text txt_btn2;

    public void SetMessage(string msg)
    {
        modalMsg.text = msg;
    }

    public void SetOption1Text(string txt)
    {
        txt_btn1.text = txt;
    }

    public void SetOption2Text(string txt)
    {
        txt_btn2.text = txt;
    }

    public void SetButton1Action(UnityAction call)
    {
        // AddListener accumulates, so calling this twice leaves both actions on the button.
        btn1.onClick.AddListener(call);
    }

    public void SetButton2Action(UnityAction call)
    {
        btn2.onClick.AddListener(call);
    }
}
