/*
 * Switches the encyclopedia between its sections as tabs. BuildAllSections builds the sections one
 * after another and keeps sectionLoading true, so Update and the left/right methods ignore input
 * until all are done. On enable it returns to the first section and hides them all. Two frames
 * later it shows that section and refreshes the tab colours and neighbour labels. Left and right
 * wrap around the sections array.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using FMODUnity;

public class DoggopediaMainController : MonoBehaviour
{
    public static DoggopediaMainController instance;
    [Header("Control")]
    public DoggopediaSectionController[] doggopediaSections;
    /// <summary>
    /// Position in doggopediaSections, kept within 0 to Length-1 by the wrap in LeftSection and
    /// RightSection.
    /// </summary>
    public int selectedIndex;
    [Header("UI")]
    public Text txt_title;
    public Text txt_left;
    public Text txt_right;
    /// <summary>
    /// Both tab arrays are indexed with the same value as doggopediaSections and need at least as
    /// many elements.
    /// </summary>
    public Image[] sectionTabs;
    public Image[] sectionTabsBG;
    public Color tab_selectedColor;
    public Color tab_unselectedColor;
    public Color tab_BG_unselectedColor;
    [EventRef()]
    public string sfx_selected;
    /// <summary>
    /// -1 after enable, so the first PlaySelectedSound (the automatic selection when a section
    /// opens) is silent and every later call plays.
    /// </summary>
    private int selectedCount = -1;
    public bool sectionLoading { get; set; }
    void Awake()
    {
        instance = this;
    }
    public IEnumerator BuildAllSections()
    {
        sectionLoading = true;
        yield return new WaitForEndOfFrame();
        for (int i = 0; i < doggopediaSections.Length; i++)
        {
            // Yielding the nested IEnumerator makes Unity wait for it to finish, so sections build
            // strictly one after another.
            yield return doggopediaSections[i].BuildCurrentSection();
        }
        sectionLoading = false;
    }
    void OnEnable()
    {
        selectedIndex = 0;
        // Every section starts hidden; the chosen one is shown only after the end of the frame.
        HideAllSections();
        StartCoroutine(ContEnable());
        selectedCount = -1;
    }
    IEnumerator ContEnable()
    {
        yield return new WaitForEndOfFrame();
        ShowSection(selectedIndex);
        yield return new WaitForEndOfFrame();
        // Deactivating all sections and reactivating the chosen one runs that section's OnEnable a
        // second time.
        SetSectionSelection();
    }
    public void tabVisualActivation(bool state, int section)
    {

        if (state == true)
        {
            sectionTabs[section].color = tab_selectedColor;
            sectionTabsBG[section].color = tab_selectedColor;
        }
        else
        {
            sectionTabs[section].color = tab_unselectedColor;
            sectionTabsBG[section].color = tab_BG_unselectedColor;
        }
    }
    void HideAllSections()
    {
        for (int i = 0; i < doggopediaSections.Length; i++)
        {
            doggopediaSections[i].gameObject.SetActive(false);
            tabVisualActivation(false, i);
        }
    }
    void ShowSection(int section)
    {
        doggopediaSections[section].gameObject.SetActive(true);
        tabVisualActivation(true, section);
    }
    void Update()
    {
        if (sectionLoading)
        {
            return;
        }
        if (InputBuffer.instance.rewiredInput.GetButtonDown("Defense Mode") || InputBuffer.instance.rewiredInput.GetButtonDown("Start Wave"))
        {
            //LEFT Q
            LeftSection();
        }
        if (InputBuffer.instance.rewiredInput.GetButtonDown("Block") || InputBuffer.instance.rewiredInput.GetButtonDown("Special 4"))
        {
            //RIGHT E
            RightSection();
        }
        if (InputBuffer.instance.rewiredInput.GetButtonDown("UICancel"))
        {
            // Only starts the timed exit in DoggopediaController, which closes the canvas when the
            // fade ends.
            DoggopediaController.instance.Exit();
        }
    }
    public void LeftSection()
    {
        if (sectionLoading)
        {
            return;
        }
        // Example with 3 sections: index 0 becomes -1 and wraps to 2.
        selectedIndex--;
        if (selectedIndex < 0)
        {
            selectedIndex = doggopediaSections.Length - 1;
        }
        SetSectionSelection();
    }
    public void RightSection()
    {
        if (sectionLoading)
        {
            return;
        }
        selectedIndex++;
        if (selectedIndex >= doggopediaSections.Length)
        {
            selectedIndex = 0;
        }
        SetSectionSelection();
    }
    void SetSectionSelection()
    {
        for (int i = 0; i < doggopediaSections.Length; i++)
        {
            doggopediaSections[i].gameObject.SetActive(false);
            tabVisualActivation(false, i);
        }
        doggopediaSections[selectedIndex].gameObject.SetActive(true);
        tabVisualActivation(true, selectedIndex);
        // Labels wrap as well: with 3 sections at index 0, the left label shows section 2 and the
        // right one section 1. With a single section both labels show its own name.
        if (selectedIndex == 0)
        {
            txt_left.text = doggopediaSections[doggopediaSections.Length - 1].sectionName;
        }
        else
        {
            txt_left.text = doggopediaSections[selectedIndex - 1].sectionName;
        }
        if (selectedIndex == doggopediaSections.Length - 1)
        {
            txt_right.text = doggopediaSections[0].sectionName;
        }
        else
        {
            txt_right.text = doggopediaSections[selectedIndex + 1].sectionName;
        }
    }
    public void PlaySelectedSound()
    {
        selectedCount++;
        if (selectedCount > 0)
        {
            SoundEffectsHandler.instance.FMODPlaySfx(sfx_selected);
        }
    }
}
