/*
 * Represents one equip slot in the preview. Submitting a dog, or dropping one on the slot, asks
 * the equip handler to place that dog at this slot's index. An index of -1 turns off submit, drop
 * and hover handling. While a drag is active, entering and leaving the slot selects and deselects
 * its button. HighlightEquipped raises the slot and shows the marker for its dog's category.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UI_preview_dogButtonEquippedSlot : MonoBehaviour
{

    public UI_preview_dogButton dogButton;

    public RectTransform container;

    public int index;

    public bool active;

    public GameObject turretObject;

    public GameObject skillObject;

    public GameObject superObject;

    /// <summary>
    /// Overload without a parameter; it passes DogRace.none, so the handler's currently selected
    /// dog is used.
    /// </summary>
    public void OnSubmit()
    {
        OnSubmit(DogRace.none);
    }

    public void OnSubmit(DogRace race = DogRace.none)
    {
        if(index == -1) { return; }

        if(race == DogRace.none)
        {
            race = UI_OverworldLevelPreview_equipHandler.instance.currentSelectedDog;
        }

        UI_OverworldLevelPreview_equipHandler.instance.EquipDog(race, index);
        // This slot is deselected before the handler selects the slot for the race just equipped.
        OnDeselect();
        UI_OverworldLevelPreview_equipHandler.instance.SelectDogSlot(race);
    }

    public void HighlightEquipped()
    {
        // Adds 12 units on every call. UnhighlightEquipped sets the position back to zero instead
        // of subtracting.
        container.anchoredPosition = container.anchoredPosition + new Vector2(0f, 12f);

        // Categories other than the three listed show no marker.
        switch (dogButton.category)
        {
            case DogCategory.turret:
                turretObject.SetActive(true);
                break;
            case DogCategory.skill:
                skillObject.SetActive(true);
                break;
            case DogCategory.super:
                superObject.SetActive(true);
                break;
        }

    }

    public void UnhighlightEquipped()
    {
        container.anchoredPosition = Vector2.zero;

        switch (dogButton.category)
        {
            case DogCategory.turret:
                turretObject.SetActive(false);
                break;
            case DogCategory.skill:
                skillObject.SetActive(false);
                break;
            case DogCategory.super:
                superObject.SetActive(false);
                break;
        }
    }

    public void OnSelected()
    {
        dogButton.SetSelected();
    }

    public void OnDeselect()
    {
        dogButton.SetDeselected();
    }
    
    public void OnMouseEnter()
    {
        if (index == -1) { return; }

        if (UI_OverworldLevelPreview_equipHandler.instance.dragging)
        {
            OnSelected();
        }
    }

    public void OnMouseExit()
    {
        if (index == -1) { return; }

        if (UI_OverworldLevelPreview_equipHandler.instance.dragging)
        {
            OnDeselect();
        }
    }

    public void OnMouseDrop()
    {
        if(index == -1) { return; }

        // A drop with no dragged race, such as a hover after OnMouseUp-only handling, does
        // nothing.
        if (UI_OverworldLevelPreview_equipHandler.instance.draggingRace != DogRace.none)
        {
            OnSubmit(UI_OverworldLevelPreview_equipHandler.instance.draggingRace);
            // Resetting draggingRace after use stops the same drag from being placed twice.
            UI_OverworldLevelPreview_equipHandler.instance.draggingRace = DogRace.none;
            OnDeselect();
        }
    }

    public void Unequip()
    {
        // The equipped flag is cleared before the assigned dog is removed.
        dogButton.SetAsEquipped(false);
        dogButton.ClearAssignedDog();
    }
}
