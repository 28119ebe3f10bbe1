/*
 * Tracks which options tab is selected and gives it UI focus. Awake numbers the tabs. On enable,
 * and when a sub-option returns focus through SetSelectedOption, the chosen tab's Selectable is
 * selected. SetSelectedIndex also deselects every other tab.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ui_mainOptionsPanel : MonoBehaviour
{
    public static ui_mainOptionsPanel instance;

    public ui_mainOptionsTab[] tabs;

    public int selectedIndex;
    private void Awake()
    {
        instance = this;
        for(int i = 0; i < tabs.Length; i++)
        {
            tabs[i].index = i;
        }
        selectedIndex = 0;
    }

    void OnEnable()
    {
        StartCoroutine(WaitOneFrame());
    }

    IEnumerator WaitOneFrame()
    {
        // Waiting for the end of the frame lets the rest of the menu finish enabling before focus
        // is set.
        yield return new WaitForEndOfFrame();

        tabs[selectedIndex].selectable.Select();
    }

    public void SetSelectedIndex(int index)
    {
        selectedIndex = index;
        DeselectOptions();
    }

    public void SetSelectedOption()
    {
        tabs[selectedIndex].selectable.Select();
    }

    public void DeselectOptions()
    {
        for (int i = 0; i < tabs.Length; i++)
        {
            if (selectedIndex != i)
            {
                tabs[i].OnDeselect();
            }
        }
    }
}
