/*
 * A dog button that shows one dog's mugshot and toggles groups of indicator objects for the
 * selected, equipped, locked and new states. SetAssignedDog resolves the race through the passive
 * and super dog lists and caches the dog's bark and category. Each other setter flips one flag and
 * its indicator group. The radial and skill screens in this code call SetAssignedDog to show a
 * dog.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UI_preview_dogButton : MonoBehaviour
{
    public DogRace assignedDogRace;
    public DogCategory category;

    public Button button;
    public Image img_dogMugshot;

    public GameObject[] selected_gameobjects;
    public GameObject[] equiped_gameobjects;
    public GameObject[] disabled_gameobjects;
    public GameObject[] newDog_gameobjects;
    public GameObject vital;

    public RectTransform draggableContainer;
    public Image img_dogMugshot_draggable;

    public Material mat_disabled;

    #region boolses
    public bool canPlaySelected { get; set; }

    public bool selected;

    public bool super;

    public bool locked;
    public bool equipped;
    public bool disabled;
    #endregion

    private string dogBark;

    #region enableDisableSets
    /// <summary>
    /// Sets every object in the list active or inactive; entries must not be null.
    /// </summary>
    public void EnableDisableSets(GameObject[] list, bool enableDisable)
    {
        if (enableDisable)
        {
            for(int i = 0; i < list.Length; i++)
            {
                list[i].SetActive(true);
            }
        }
        else
        {
            for (int i = 0; i < list.Length; i++)
            {
                list[i].SetActive(false);
            }
        }
    }
    #endregion

    #region setting dog
    /// <summary>
    /// level indexes the mugshot array, so it must be below that array's length. A race found only
    /// in the super list also sets super. A race of none hides the mugshot but keeps the sprite.
    /// </summary>
    public void SetAssignedDog(DogRace race, int level = 0)
    {
        assignedDogRace = race;

        SetVital(false);

        if (race != DogRace.none)
        {
            img_dogMugshot.gameObject.SetActive(true);

            DogRecord dog = DogListPassive.instance.GetDog(race);

            if(dog == null)
            {
                dog = DogListSuper.instance.GetDog(race);
                super = true;
            }

            img_dogMugshot.sprite = dog.img_skill_mugshot[level];

            if (img_dogMugshot_draggable != null)
                img_dogMugshot_draggable.sprite = dog.img_skill_mugshot[level];

            dogBark = dog.dogBark;
            category = dog.category;

            // New-dog markers change only when the save system exists; otherwise they keep their
            // previous state.
            if (DogDataSave.instance != null)
            {
                if (DogDataSave.instance.IsDogNew(race))
                {
                    EnableDisableSets(newDog_gameobjects, true);
                }
                else
                {
                    EnableDisableSets(newDog_gameobjects, false);
                }
            }

            canPlaySelected = true;
        }
        else
        {
            img_dogMugshot.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Buttons without a vital object ignore this call.
    /// </summary>
    public void SetVital(bool check)
    {
        if (vital == null)
            return;

        if (check)
            vital.SetActive(true);
        else
            vital.SetActive(false);
    }

    public void SetAsEquipped(bool equipped)
    {
        this.equipped = equipped;
        if (equipped)
        {
            EnableDisableSets(equiped_gameobjects, true);
        }
        else
        {
            EnableDisableSets(equiped_gameobjects, false);
        }
    }

    /// <summary>
    /// Unlike assigning none, this also clears the sprite and the bark.
    /// </summary>
    public void ClearAssignedDog()
    {
        assignedDogRace = DogRace.none;
        img_dogMugshot.sprite = null;
        img_dogMugshot.gameObject.SetActive(false);
        dogBark = null;
    }
    #endregion

    #region selected or not
    public void SetSelected()
    {
        selected = true;
        EnableDisableSets(selected_gameobjects, true);
    }

    public void SetDeselected()
    {
        selected = false;
        EnableDisableSets(selected_gameobjects, false);
    }

    public void Click()
    {
        SetSubmit();
    }

    public void SetSubmit()
    {
    }

    public void SetCancel()
    {
    }
    #endregion

    #region locked or not
    /// <summary>
    /// Locking disables the Button component, if there is one, and shows the disabled group.
    /// </summary>
    public void SetLocked()
    {
        locked = true;
        if (button != null)
            button.enabled = false;
        EnableDisableSets(disabled_gameobjects, true);
    }

    public void SetUnlocked()
    {
        locked = false;
        if (button != null)
            button.enabled = true;
        EnableDisableSets(disabled_gameobjects, false);
    }

    public void SetNew()
    {
    }

    /// <summary>
    /// Disabling swaps in the disabled material only if one is set; enabling resets the material to
    /// null, the image's default.
    /// </summary>
    public void SetDisabled(bool disabled)
    {
        this.disabled = disabled;
        if (disabled)
        {
            if (mat_disabled != null)
                img_dogMugshot.material = mat_disabled;
        }
        else
        {
            img_dogMugshot.material = null;
        }
    }
    #endregion


}
