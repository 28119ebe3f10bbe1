/*
 * Lets the player choose a resolution and fullscreen mode, applying them only when the panel is
 * disabled. On enable it lists Screen.resolutions as "WxH" strings, finds the current resolution's
 * index and mirrors Screen.fullScreen into the switch. NextResolution and PrevResolution move the
 * index. Update copies the switch state while the sub-panel is active.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class ui_graphicsOptions : MonoBehaviour
{
    public ui_subOptionsPanel subOptionsPanel;
    public ui_listOptions resolutionOption;
    public ui_gameplayOptionsSwitch fullScreenSwitch;

    private List<string> options = new List<string>();
    
    private Resolution[] resolutions;

    private bool fullscreen;
    private int resolutionIndex;

    private int originalResolutionIndex;
    private bool fullScreenOriginal;

    private float hor;

    private int cooldownFramesCounter;
    private int cooldownFrames = 10;

    private void OnEnable()
    {
        GetAvailableResolutions();
    }

    void Update()
    {
        if(subOptionsPanel.active)
        {
            fullscreen = fullScreenSwitch.active;
        }
    }

    private void GetAvailableResolutions()
    {
        resolutions = Screen.resolutions;
        options.Clear();
        for(int i = 0; i < resolutions.Length; i++)
        {
            options.Add(resolutions[i].width + "x" + resolutions[i].height);
            // If no entry matches the current resolution, resolutionIndex keeps its previous
            // value, 0 on first use.
            if(Screen.currentResolution.width == resolutions[i].width)
            {
                if (Screen.currentResolution.height == resolutions[i].height)
                {
                    resolutionIndex = i;
                }
            }
        }

        originalResolutionIndex = resolutionIndex;

        resolutionOption.SetList(options);
        resolutionOption.SetText(resolutionIndex);

        fullscreen = Screen.fullScreen;
        fullScreenOriginal = fullscreen;
        fullScreenSwitch.SetOption(fullscreen);
    }

    public void SetResolution()
   {
       // Passes 60 as the refresh rate together with the chosen size and fullscreen flag.
       Screen.SetResolution(resolutions[resolutionIndex].width, resolutions[resolutionIndex].height, fullscreen, 60);
    }

    public void NextResolution()
    {
        resolutionIndex++;
        // Wraps around: with five resolutions, index 4 steps to 0, and PrevResolution takes 0 to
        // 4.
        if (resolutionIndex >= resolutions.Length)
        {
            resolutionIndex = 0;
        }
    }
    public void PrevResolution()
    {
        resolutionIndex--;
        if (resolutionIndex < 0)
        {
            resolutionIndex = resolutions.Length - 1;
        }
    }

    public void OnDisable()
    {
        // Comparing with the values captured on enable avoids resetting the display when nothing
        // changed.
        if (originalResolutionIndex != resolutionIndex || fullscreen != fullScreenOriginal)
        {
            SetResolution();
        }
    }
}
