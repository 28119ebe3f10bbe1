/*
 * Passes EventSystem selection of this object to TowerDefUI for its radial button; deselection is
 * ignored.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TowerDefRadialButtonSelected : MonoBehaviour, ISelectHandler, IDeselectHandler
{
    public TowerDefRadialButton radialButton;

    public void OnSelect(BaseEventData eventData)
    {
        TowerDefUI.instance.StartSelectedButton(radialButton);
    }

    public void OnDeselect(BaseEventData eventData)
    {
        
    }

}
