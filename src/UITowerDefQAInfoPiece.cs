/*
 * One tile in the tower quick-access bar. It stores a tower id, icon and scrap cost, and its
 * setters show the tile as locked, powered or unpowered, affordable or too expensive by toggling
 * child images and recolouring the icon and cost text.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITowerDefQAInfoPiece : MonoBehaviour
{
    [Header("Editor Assigned")]
    public Image img_towerIcon;
    public Text txt_towerCost;
    public Image img_locked;
    public Image img_towerEnergy;
    public Image img_towerNoEnergy;
    public GameObject container_cost;

    public Color disabledColor = Color.grey;
    public Color normalScrapColor = Color.white;
    public Color noScrapColor = Color.red;

    public TowerDefTowerDatabase.Towers id;

    private void Start()
    {
        // Overwrites the inspector value with the cost text's own colour, so SetSuficientScrap
        // restores the text's original look.
        normalScrapColor = txt_towerCost.color;
    }

    public void SetInfo(TowerDefTowerDatabase.Towers towerId, Sprite icon, int cost, bool energyRequired)
    {
        id = towerId;
        img_towerIcon.sprite = icon;
        txt_towerCost.text = cost.ToString();
    }

    public void SetLocked()
    {
        img_locked.gameObject.SetActive(true);
        container_cost.gameObject.SetActive(false);
    }

    public void SetAvailable()
    {
        img_towerIcon.color = Color.white;
    }

    /// <summary>
    /// Being unpowered greys the icon, but being powered does not restore its colour; only
    /// SetAvailable sets it back to white.
    /// </summary>
    public void SetEnergy(bool energized)
    {
        if (energized)
        {
            img_towerEnergy.gameObject.SetActive(true);
            img_towerNoEnergy.gameObject.SetActive(false);
        }
        else
        {
            img_towerEnergy.gameObject.SetActive(false);
            img_towerNoEnergy.gameObject.SetActive(true);
            img_towerIcon.color = disabledColor;
        }
    }

    public void SetSuficientScrap()
    {
        txt_towerCost.color = normalScrapColor;
    }

    /// <summary>
    /// The greyed icon comes back only through SetAvailable, which the quick-access bar calls only
    /// when the tower is affordable.
    /// </summary>
    public void SetInsuficientScrap()
    {
        img_towerIcon.color = disabledColor;
        txt_towerCost.color = noScrapColor;
    }
}
