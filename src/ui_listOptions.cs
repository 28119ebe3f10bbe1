/*
 * A horizontal picker that cycles through a list of strings. While active, a horizontal axis
 * beyond ±0.1 steps the index with wrap-around, shows the new text and raises leftEvent or
 * rightEvent. A frame cooldown follows each step so a held stick advances gradually. Cancel
 * deselects the picker and returns focus to the options tabs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class ui_listOptions : MonoBehaviour
{

    public bool active;
    public bool selected;
    public Text txt_text;
    public int selectedIndex;
    public List<string> list;
    public Image img_bg;
    public GameObject img_border;

    [Header("Selection Events")]
    public UnityEvent leftEvent;
    public UnityEvent rightEvent;

    private float hor;

    private int cooldownFramesCounter;
    /// <summary>
    /// After each text change, Update skips this many frames. With 10, a held stick steps every 11
    /// frames, about five to six entries per second at 60 fps.
    /// </summary>
    public int cooldownFrames = 10;

    private void Start()
    {
        if(list == null)
        {
            list = new List<string>();
        }
    }

    void Update()
    {
        if(active)
        {
            if(cooldownFramesCounter > 0)
            {
                cooldownFramesCounter--;
                return;
            }

            hor = InputBuffer.instance.rewiredInput.GetAxis("Horizontal");

            if(hor < -0.1f)
            {
                if(leftEvent != null)
                {
                    PrevInList();
                }
            } else if(hor > 0.1f)
            {
                if (rightEvent != null)
                {
                    NextInList();
                }
            }

            if(InputBuffer.instance.rewiredInput.GetButtonDown("UICancel"))
            {
                OnDeselect();
                ui_mainOptionsPanel.instance.SetSelectedOption();
            }
        }
    }

    public void AddToList(string item)
    {
        list.Add(item);
    }

    /// <summary>
    /// Copies the entries into a new list, so later changes to the caller's list do not affect this
    /// one.
    /// </summary>
    public void SetList(List<string> list)
    {
        this.list = new List<string>();
        for(int i = 0; i < list.Count; i++)
        {
            this.list.Add(list[i]);
        }
    }


    public void SetText()
    {
        // selectedIndex must lie within the list when this runs.
        txt_text.text = list[selectedIndex];
        cooldownFramesCounter = cooldownFrames;
    }

    public void SetText(int index)
    {
        // Also moves selectedIndex, so the next step starts from this entry.
        txt_text.text = list[index];
        selectedIndex = index;
        cooldownFramesCounter = cooldownFrames;
    }

    public void NextInList()
    {
        selectedIndex++;
        if(selectedIndex >= list.Count)
        {
            selectedIndex = 0;
        }
        SetText();
        // Calling OnSelect here plays the select sound on every step.
        OnSelect();
        rightEvent.Invoke();
    }
    public void PrevInList()
    {
        selectedIndex--;
        if (selectedIndex < 0)
        {
            selectedIndex = list.Count - 1;
        }
        SetText();
        OnSelect();
        leftEvent.Invoke();
    }

    /// <summary>
    /// Setting active as well as selected is what lets Update read the axis.
    /// </summary>
    public void OnSelect()
    {
        selected = true;
        active = true;
        img_border.SetActive(true);

        ui_options.instance.PlaySelectedSound();
    }

    public void OnDeselect()
    {
        selected = false;
        active = false;
        img_border.SetActive(false);
    }
}
