/*
 * Focuses firstSelected on activation and, while active, deactivates on Cancel. Deactivate also
 * clears ui_options.inMenu, which lets HideOptionsMenu close the options again.
 */
using UnityEngine;
using UnityEngine.UI;

public class ui_subOptionsPanel : MonoBehaviour
{
    public Selectable firstSelected;
    public bool active;

    public void Activate()
    {
        if(firstSelected != null)
        {
            firstSelected.Select();
        }
        active = true;
    }

    public void Deactivate()
    {
        active = false;
        ui_options.instance.inMenu = false;
    }

    void Update()
    {
        if(active)
        {
            if(InputBuffer.instance.rewiredInput.GetButtonDown("Cancel"))
            {
                Deactivate();
            }
        }
    }
}
