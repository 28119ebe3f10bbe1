using UnityEngine;

/// <summary>
/// Scene singleton of the overworld and camp: interacting is true while a screen, menu or dialog is
/// open on the map, which stops the van, the unlock sequence and the pause. It also switches the
/// dog-equip and van-upgrade canvases.
/// </summary>
public class OverworldInteraction : MonoBehaviour
{
    public static OverworldInteraction instance;

    public bool interacting;

    [Header("Canvases")]
    public GameObject equipCanvas;
    public GameObject upgradeCanvas;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Shows or hides the dog-equip canvas; the map is interacted with while it shows.
    /// </summary>
    public void ShowEquipCanvas(bool show)
    {
        equipCanvas.SetActive(show);
        interacting = show;
    }

    /// <summary>
    /// Shows or hides the van-upgrade canvas. Closing it also leaves the menu state that the
    /// upgrade screen set when it opened.
    /// </summary>
    public void ShowUpgradeCanvas(bool show)
    {
        upgradeCanvas.SetActive(show);
        interacting = show;
        if (!show)
        {
            GeneralGameController.instance.inMenu = false;
        }
    }
}
