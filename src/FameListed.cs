/*
 * A hall-of-fame list entry that, when selected, makes itself the UI selection and passes its
 * index to FameController.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class FameListed : MonoBehaviour
{
    /// <summary>
    /// Must equal this entry's slot in FameController.famers, because SelectEntry indexes that
    /// array with it.
    /// </summary>
    public int index;
    public GameObject selectedHighlight;
    public RectTransform rectTransform;

    public void OnSelected()
    {
        if (EventSystem.current.currentSelectedGameObject != gameObject)
        {
            EventSystem.current.SetSelectedGameObject(gameObject);
        }

        FameController.instance.SelectEntry(index);
    }
}
