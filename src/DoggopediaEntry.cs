/*
 * Defines the list row used by the encyclopedia sections. The base class holds the row's name,
 * icon, unlocked flag, list position and selection marker. Each subclass sends a selection back to
 * its own section's static instance, passing index and unlocked. Sections call SetIndex while
 * building and SetBlocked for rows not yet discovered.
 */
using UnityEngine;
using UnityEngine.UI;

public class DoggopediaEntry : MonoBehaviour
{
    public bool unlocked = true;
    public Text txt_name;
    public Image img_icon;
    /// <summary>
    /// Stays -1 until a section calls SetIndex.
    /// </summary>
    public int index = -1;
    public GameObject selectedConfirm;
    public void SetName(string name)
    {
        txt_name.text = name;
    }
    public void SetImage(Sprite img)
    {
        img_icon.gameObject.SetActive(true);
        img_icon.sprite = img;
    }
    public void SetBlocked()
    {
        // A blocked row shows "???" with no icon, and its section receives unlocked as false.
        txt_name.text = "???";
        img_icon.gameObject.SetActive(false);
        unlocked = false;
    }
    public void SetIndex(int index)
    {
        this.index = index;
    }
    public void OnSelect()
    {
        selectedConfirm.SetActive(true);
    }
    public void OnDeselect()
    {
        selectedConfirm.SetActive(false);
    }
}
public class DoggopediaEntry_Dog : DoggopediaEntry
{
    public void OnSelectEntry()
    {
        // The marker turns on here even when the section ignores a repeated index.
        OnSelect();
        DoggopediaSection_Dogs.instance.SelectEntry(index, unlocked);
    }
}
public class DoggopediaEntry_Human : DoggopediaEntry
{
    public void OnSelectEntry()
    {
        OnSelect();
        DoggopediaSection_Humans.instance.SelectEntry(index, unlocked);
    }
}
public class DoggopediaEntry_Guide : DoggopediaEntry
{
    public void OnSelectEntry()
    {
        OnSelect();
        DoggopediaSection_Guides.instance.SelectEntry(index, unlocked);
    }
}
/// <summary>
/// World rows and enemy rows both report to the enemies section, through different methods.
/// </summary>
public class DoggopediaEntry_World : DoggopediaEntry
{
    public void OnSelectEntry()
    {
        OnSelect();
        DoggoPediaSection_Enemies.instance.SelectWorldEntry(index, unlocked);
    }
}
public class DoggopediaEntry_Turret : DoggopediaEntry
{
    public void OnSelectEntry()
    {
        OnSelect();
        DoggopediaSection_Turrets.instance.SelectEntry(index, unlocked);
    }
}
public class DoggopediaEntry_Enemy : DoggopediaEntry
{
    public void OnSelectEntry()
    {
        OnSelect();
        DoggoPediaSection_Enemies.instance.SelectEnemyEntry(index, unlocked);
    }
}
