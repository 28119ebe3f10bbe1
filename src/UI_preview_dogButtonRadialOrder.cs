/*
 * Handles one slot of the radial tower order in the preview. It works with the radial-order
 * singleton, which holds the shared selecting, dragging and tempIndex state. Selecting a slot
 * shows its tower name and whether it holds a dog. Submit works as pick up, then place: with
 * tempIndex at -1 it grabs this slot's dog, otherwise it assigns the held dog to this slot. Mouse
 * drag and drop do the same through SetDragging and DropDogSlot.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_preview_dogButtonRadialOrder : MonoBehaviour
{
    public UI_preview_dogButton dogButton;

    public int index;

    public TowerData towerInfo;

    public bool selected = true;

    public void SetSelected()
    {
        dogButton.SetSelected();

        if(towerInfo != null)
        {
            // displayName is a text key resolved through TextDatabase; an empty slot shows an
            // empty name instead.
            UI_OverworldLevelPreview_radialOrder.instance.ShowTowerName(TextDatabase.GetText(towerInfo.displayName));
            UI_OverworldLevelPreview_radialOrder.instance.SelectHasDog();
        }
        else
        {
            UI_OverworldLevelPreview_radialOrder.instance.ShowTowerName("");
            UI_OverworldLevelPreview_radialOrder.instance.SelectHasNoDog();
        }

        selected = true;
        UI_OverworldLevelPreview_radialOrder.instance.selecting = true;
    }

    public void SetAsEmpty()
    {
        // Race none with value 0 marks the slot as empty. towerInfo is cleared as well, so
        // selecting the slot reports no dog.
        dogButton.SetAssignedDog(DogRace.none, 0);
        towerInfo = null;
    }

    public void SetDeselected()
    {
        dogButton.SetDeselected();
        
        selected = false;
        UI_OverworldLevelPreview_radialOrder.instance.selecting = false;
    }

    public void OnClick()
    {
    }

    public void OnSubmit()
    {
        // Nothing happens when the slot is empty and no dog is held (tempIndex -1).
        if(dogButton.assignedDogRace == DogRace.none && UI_OverworldLevelPreview_radialOrder.instance.tempIndex == -1)
        {
            return;
        }

        if (selected && UI_OverworldLevelPreview_radialOrder.instance.tempIndex == -1)
        {
            UI_OverworldLevelPreview_radialOrder.instance.GrabDogSlot(index);
            UI_OverworldLevelPreview_radialOrder.instance.SelectHasNoDog();
        }
        else if (selected && UI_OverworldLevelPreview_radialOrder.instance.tempIndex != -1) 
        {
            UI_OverworldLevelPreview_radialOrder.instance.AssignDogSlot(index);
            UI_OverworldLevelPreview_radialOrder.instance.SelectHasDog();
        }
    }

    public void OnMouseDrag()
    {
        if(dogButton.assignedDogRace == DogRace.none)
        {
            return;
        }

        if (!UI_OverworldLevelPreview_radialOrder.instance.dragging)
        {
            UI_OverworldLevelPreview_radialOrder.instance.SetDragging(dogButton.assignedDogRace, index);
            // Clearing towerInfo once the dog is picked up makes this slot report no dog if it is
            // selected during the drag.
            towerInfo = null;
        }
    }

    public void OnMouseUp()
    {
        // Cancels only while a dog is held and no slot is marked as selecting.
        if (UI_OverworldLevelPreview_radialOrder.instance.dragging && !UI_OverworldLevelPreview_radialOrder.instance.selecting && UI_OverworldLevelPreview_radialOrder.instance.tempIndex != -1)
        {
            UI_OverworldLevelPreview_radialOrder.instance.CancelDragging();
        }
    }

    public void OnMouseDrop()
    {
        if (UI_OverworldLevelPreview_radialOrder.instance.dragging && UI_OverworldLevelPreview_radialOrder.instance.selecting)
        {
            UI_OverworldLevelPreview_radialOrder.instance.DropDogSlot(index);
        }
    }
}
