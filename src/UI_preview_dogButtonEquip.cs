/*
 * Handles input on a dog button in the equip preview, turning select, submit, click and mouse drag
 * events into calls on the equip handler singleton. Locked buttons are ignored by every action
 * except OnDeselect and OnMouseUp. TJuan triggers a reaction instead of being equipped. Super dogs
 * are equipped directly and cannot be dragged. Drag state lives on the handler, where the equipped
 * slot reads the dragged race when a dog is dropped.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UI_preview_dogButtonEquip : MonoBehaviour
{
    public UI_preview_dogButton dogButton;

    public void OnSelect()
    {
        // Locked dogs are neither highlighted nor reported to the handler.
        if (!dogButton.locked)
        {
            dogButton.SetSelected();
            UI_OverworldLevelPreview_equipHandler.instance.SelectDog(dogButton.assignedDogRace);
        }
    }

    public void OnDeselect()
    {
        dogButton.SetDeselected();
    }

    public void OnSubmit()
    {
        if (dogButton.locked)
        {
            return;
        }

        // Disabled dogs still give feedback: TJuan reacts, and every disabled dog plays the
        // handler's try-disabled sound.
        if (dogButton.disabled)
        {
            if (dogButton.assignedDogRace == DogRace.TJuan)
            {
                UI_TJuanReactsTo_equip.instance.Reaction();
            }

            SoundEffectsHandler.instance.Play2DSfx(UI_OverworldLevelPreview_equipHandler.instance.sfx_tryDisabled);
            return;
        }

        if (dogButton.assignedDogRace == DogRace.TJuan)
        {
            UI_TJuanReactsTo_equip.instance.Reaction();
            return;
        }

        if (dogButton.super)
        {
            UI_OverworldLevelPreview_equipHandler.instance.EquipSuper(dogButton.assignedDogRace);
        }
        else if(!UI_OverworldLevelPreview_equipHandler.instance.TryEquipDog(dogButton.assignedDogRace, dogButton.equipped))
        {
            UI_OverworldLevelPreview_equipHandler.instance.ChooseEquipSlot(dogButton.assignedDogRace);
        }
    }

    public void OnClick()
    {
        if (dogButton.locked)
        {
            return;
        }

        if (dogButton.disabled)
        {
            return;
        }

        if (dogButton.assignedDogRace == DogRace.TJuan)
        {
            UI_TJuanReactsTo_equip.instance.Reaction();
            return;
        }

        if (dogButton.super)
        {
            UI_OverworldLevelPreview_equipHandler.instance.EquipSuper(dogButton.assignedDogRace);
        }
        else
        {
            UI_OverworldLevelPreview_equipHandler.instance.TryEquipDog(dogButton.assignedDogRace, dogButton.equipped);
        }
    }

    public void OnMouseDrag()
    {
        if (dogButton.locked)
        {
            return;
        }

        if (dogButton.disabled)
        {
            return;
        }

        if (dogButton.super)
        {
            return;
        }

        // The handler owns the drag. draggingRace is read by the slot's OnMouseDrop, and
        // draggableContainer is shown as the visual being dragged.
        UI_OverworldLevelPreview_equipHandler.instance.dragging = true;
        UI_OverworldLevelPreview_equipHandler.instance.draggingObject = dogButton.draggableContainer;
        UI_OverworldLevelPreview_equipHandler.instance.draggingRace = dogButton.assignedDogRace;
        UI_OverworldLevelPreview_equipHandler.instance.draggingObject.gameObject.SetActive(true);
    }

    public void OnMouseUp()
    {
        // draggingRace is not reset here; the slot's OnMouseDrop resets it after using it.
        if (UI_OverworldLevelPreview_equipHandler.instance.dragging)
        {
            UI_OverworldLevelPreview_equipHandler.instance.dragging = false;
            UI_OverworldLevelPreview_equipHandler.instance.draggingObject = null;
            dogButton.draggableContainer.gameObject.SetActive(false);
        }
    }

    public void OnMouseOver()
    {
        if (dogButton.locked)
        {
            return;
        }

        if (dogButton.disabled)
        {
            return;
        }

        // Hover selects only when no drag is in progress, so dragging across other buttons does
        // not change the selected dog.
        if (!UI_OverworldLevelPreview_equipHandler.instance.dragging)
        {
            OnSelect();
        }
    }

    public void SetAsEquipped()
    {
        dogButton.SetAsEquipped(true);
    }

    public void SetAsUnequipped()
    {
        dogButton.SetAsEquipped(false);
    }

    public void SetAsDisabled(bool disabled)
    {
        dogButton.SetDisabled(disabled);
    }
}
