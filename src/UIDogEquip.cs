/*
 * Runs the dog equip screen. Awake registers this object as the shared instance and records the
 * current scene with the scene-progress tracker when one exists. BackToGame leaves by loading the
 * next scene. The three Select methods switch between the passives, actives and supers tabs. Each
 * one turns on one panel and its active tab graphic, and shows the inactive graphic for the other
 * two, so after any call exactly one tab looks selected.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIDogEquip : MonoBehaviour
{ 
    /// <summary>
    /// Set in Awake to the latest instance; other scripts reach the screen through this field.
    /// </summary>
    public static UIDogEquip instance;
    [Header("Lists")]
    public Image passivesList;
    public Image activesList;
    public Image supersList;
    [Header("Panels")]
    public GameObject passivesPanel;
    public GameObject activesPanel;
    public GameObject supersPanel;
    [Header("Panels stuff")]
    public GameObject passivesPanel_active;
    public GameObject passivesPanel_inactive;
    public GameObject activesPanel_active;
    public GameObject activesPanel_inactive;
    public GameObject supersPanel_active;
    public GameObject supersPanel_inactive;

    void Awake()
    {
        instance = this;
        //For debug purposes, other wise we SceneProgress
        if(SceneProgress.instance != null)
            SceneProgress.instance.SetCurrentScene();
    }

    public void BackToGame()
    {
        //For debug purposes, other wise we SceneProgress
        if (SceneProgress.instance != null)
            SceneManager.LoadScene(SceneProgress.instance.GetNextScene());
        else
            SceneManager.LoadScene("Start");
    }

    public void SelectPassivesPanel()
    {
        // Every object is set explicitly rather than toggled, so repeated calls leave the same
        // state.
        passivesPanel.SetActive(true);
        passivesPanel_active.SetActive(true);
        passivesPanel_inactive.SetActive(false);

        activesPanel.SetActive(false);
        activesPanel_active.SetActive(false);
        activesPanel_inactive.SetActive(true);

        supersPanel.SetActive(false);
        supersPanel_active.SetActive(false);
        supersPanel_inactive.SetActive(true);
    }

    public void SelectActivesPanel()
    {
        passivesPanel.SetActive(false);
        passivesPanel_active.SetActive(false);
        passivesPanel_inactive.SetActive(true);

        activesPanel.SetActive(true);
        activesPanel_active.SetActive(true);
        activesPanel_inactive.SetActive(false);

        supersPanel.SetActive(false);
        supersPanel_active.SetActive(false);
        supersPanel_inactive.SetActive(true);
    }

    public void SelectSupersPanel()
    {
        passivesPanel.SetActive(false);
        passivesPanel_active.SetActive(false);
        passivesPanel_inactive.SetActive(true);

        activesPanel.SetActive(false);
        activesPanel_active.SetActive(false);
        activesPanel_inactive.SetActive(true);

        supersPanel.SetActive(true);
        supersPanel_active.SetActive(true);
        supersPanel_inactive.SetActive(false);
    }

}
