/*
 * One tab of the options menu. Selecting it shows its sub-panel and reports its index to
 * ui_mainOptionsPanel, which deselects the other tabs. At the end of that frame the final back
 * button is shown. While selected, submit or pushing right past 0.5 activates the tab. At the end
 * of that frame the sub-panel is activated and the in-panel back button replaces the final one,
 * wired to deactivate the sub-panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ui_mainOptionsTab : MonoBehaviour
{
    public UnityEngine.UI.Selectable selectable;
    /// <summary>
    /// Assigned by ui_mainOptionsPanel.Awake; -1 until then.
    /// </summary>
    public int index = -1;

    public Image img_tab;
    public Image img_arrow;
    public GameObject tabBoeder;
    public Color color_normalArrow;
    public Color color_selectedArrow;
    public ui_subOptionsPanel optionTab;
    public bool selected;
    public Button inOptionBackButton;
    public GameObject finalBackButton;

    void Update()
    {
        if(selected)
        {
            if (InputBuffer.instance.rewiredInput.GetButtonDown("UISubmit"))
            {
                Activate();
            }
            if (InputBuffer.instance.rewiredInput.GetAxis("UIHorizontal") > 0.5f)
            {
                Activate();
            }
        }
    }

    public void OnSelect()
    {
        img_arrow.color = color_selectedArrow;
        tabBoeder.SetActive(true);
        optionTab.gameObject.SetActive(true);
        ui_mainOptionsPanel.instance.SetSelectedIndex(index);
        selected = true;
        StartCoroutine(WaitOneFrame2());
        ui_options.instance.PlaySelectedSound();
    }

    public void OnDeselect()
    {
        img_arrow.color = color_normalArrow;
        tabBoeder.SetActive(false);
        optionTab.gameObject.SetActive(false);
        selected = false;
    }

    private void SetInOptionBackButtonFunction()
    {
        // Clearing listeners first keeps a single handler after repeated activations.
        inOptionBackButton.onClick.RemoveAllListeners();
        inOptionBackButton.onClick.AddListener(() => {
            optionTab.Deactivate();
        });
    }

    public void Activate()
    {
        StartCoroutine(WaitOneFrame());
        // Set immediately, one frame before the sub-panel is activated.
        ui_options.instance.inMenu = true;
    }

    IEnumerator WaitOneFrame()
    {
        yield return new WaitForEndOfFrame();

        optionTab.Activate();

        SetInOptionBackButtonFunction();
        inOptionBackButton.gameObject.SetActive(true);
        finalBackButton.gameObject.SetActive(false);

        // Clearing selected stops this tab from reacting while the sub-panel has control.
        selected = false;
    }

    IEnumerator WaitOneFrame2()
    {
        yield return new WaitForEndOfFrame();

        inOptionBackButton.gameObject.SetActive(false);
        finalBackButton.gameObject.SetActive(true);
    }

    public void Deactivate()
    {

    }
}
