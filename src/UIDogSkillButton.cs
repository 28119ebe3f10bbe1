/*
 * Holds a skill button's overlay images. Its setters toggle the selected, assigned and locked
 * overlays. The assigned and locked setters also set the matching flag, so each flag stays in line
 * with its image. Selection changes only the overlay and keeps no flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIDogSkillButton : MonoBehaviour
{
    public Button btn_skill;
    public Image dog_img;
    public Image img_selected;
    public Image img_assigned;
    public Image img_locked;

    public bool assigned;
    public bool locked;

    public void SetSelected()
    {
        img_selected.gameObject.SetActive(true);
    }

    public void SetUnselected()
    {
        img_selected.gameObject.SetActive(false);
    }

    public void SetAssigned()
    {
        img_assigned.gameObject.SetActive(true);
        assigned = true;
    }

    public void SetUnassiged()
    {
        img_assigned.gameObject.SetActive(false);
        assigned = false;
    }

    public void SetLocked()
    {
        img_locked.gameObject.SetActive(true);
        locked = true;
    }

    public void SetUnlocked()
    {
        img_locked.gameObject.SetActive(false);
        locked = false;
    }
}
