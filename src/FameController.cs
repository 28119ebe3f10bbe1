/*
 * Keeps one entry of the hall-of-fame list selected: it shows that entry's highlight and detail
 * panel, hides every other one, and scrolls the list to it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class FameController : MonoBehaviour
{
    public static FameController instance;

    public ScrollRect scrollRect;
    public RectTransform container;

    RectTransform scrollRectTransform;

    [Header("List of Fame")]
    public HallOfFamer[] famers;
    int selectedIndex;

    void Awake()
    {
        instance = this;

        scrollRectTransform = scrollRect.GetComponent<RectTransform>();
    }

    void OnEnable()
    {
        StartCoroutine(WaitOneFrame());

    }

    /// <summary>
    /// The selection is cleared first and set again after the frame ends, so the remembered entry
    /// is selected anew each time the panel is enabled.
    /// </summary>
    IEnumerator WaitOneFrame()
    {
        EventSystem.current.SetSelectedGameObject(null);

        yield return new WaitForEndOfFrame();
        EventSystem.current.SetSelectedGameObject(famers[selectedIndex].listObject.gameObject);
    }

    public void SelectEntry(int index)
    {
        // Stored so that re-enabling the panel returns to this entry. The index must be a valid
        // slot in famers.
        selectedIndex = index;
        for (int i = 0; i < famers.Length; i++)
        {
            famers[i].listObject.selectedHighlight.SetActive(false);
            famers[i].detailsObject.SetActive(false);
        }

        famers[index].listObject.selectedHighlight.SetActive(true);
        famers[index].detailsObject.SetActive(true);


        UtilUi.ScrollSnapTo(famers[index].listObject.rectTransform, container, scrollRect, scrollRectTransform);
    }
}
