/*
 * Drives the info panel for a tower. Callers fill in the name, category and scrap cost, then
 * choose which action buttons appear: confirm for a new tower, upgrade, or destroy. Other calls
 * switch colours and battery icons to show whether there is enough scrap and energy.
 * PositionInfoPanel places the whole panel at a point and lays out the panel and buttons around it
 * at a fixed offset. HideInfoPanel and CancelInfoPanel both close the panel and its confirm and
 * destroy buttons, but only HideInfoPanel also hides the upgrade button.
 */
using UnityEngine;
using UnityEngine.UI;

public class TowerDefInfoPanel : MonoBehaviour
{
    public RectTransform confirmButton;
    public RectTransform destroyButton;
    public RectTransform actualPanel;
    public RectTransform UpgradeButton;

    public Text tower_name;
    public Text tower_category;

    public GameObject containerScrap;
    public Text tower_scrap;

    public GameObject battery_visual;
    public GameObject battery_active;
    public GameObject battery_inactive;

    // Texts
    public Text txt_confirm;
    public Text txt_scrapRecovery;
    public Text txt_scrapUpgrade;
    public Text txt_upgradeText;

    //percentages
    public Image img_destroyFill;

    // Colors
    public Color enoughScrapColor = Color.cyan;
    public Color noScrapColor = Color.red;
    public Color disabledColor = Color.magenta;

    public GameObject maxedOut;

    int separation = 250;

    private bool upgradeMode = false;

    /// <summary>
    /// Resets the scrap colour to enoughScrapColor and hides the maxed-out marker. If it runs after
    /// SetNoScrap or SetMaxedout, it undoes their effect on those elements.
    /// </summary>
    public void SetGeneralInfo(TowerDefTowerDatabase.TowerType type, string name, string lvl, int scrap, int energy, int hp, Global.DamageType damageType = Global.DamageType.normal)
    {

        tower_category.text = type.ToString();
        tower_name.text = name;
        tower_scrap.text = scrap.ToString();

        // The same cost also labels the upgrade button, which SetAsUpgrade relies on after hiding
        // the scrap container.
        txt_scrapUpgrade.text = scrap.ToString();
        tower_scrap.color = enoughScrapColor;
        containerScrap.SetActive(true);

        maxedOut.SetActive(false);
    }

    public void SetAsNewTower()
    {
        confirmButton.gameObject.SetActive(true);
        UpgradeButton.gameObject.SetActive(false);
        containerScrap.SetActive(true);
    }

    public void SetAsUpgrade()
    {
        UpgradeButton.gameObject.SetActive(true);
        // While upgrading, the cost appears only on the upgrade button text.
        containerScrap.SetActive(false);
    }

    public void SetMaxedout()
    {
        containerScrap.SetActive(false);
        // Hides the scrap cost and shows the maxed-out marker in its place.
        maxedOut.SetActive(true);
    }

    public void SetAsDestroyable()
    {
        destroyButton.gameObject.SetActive(true);
    }

    public void SetDestroyPercent(float perc)
    {
        // perc drives an Image fill amount, which Unity clamps to the range 0 to 1.
        img_destroyFill.fillAmount = perc;
    }

    public void SetRecoverableScrap(int amount)
    {
        // Shown with a leading plus, so 15 displays as "+15".
        txt_scrapRecovery.text = "+" + amount.ToString();
    }

    public void SetNoScrap()
    {
        tower_scrap.color = noScrapColor;
        // The upgrade label takes disabledColor; SetEnoughScrap turns it back to white.
        txt_upgradeText.color = disabledColor;
    }

    public void SetEnoughScrap()
    {
        tower_scrap.color = enoughScrapColor;
        txt_upgradeText.color = Color.white;
    }

    public void SetNoEnergy()
    {
        // After either battery call, exactly one of the two battery icons is active.
        battery_active.SetActive(false);
        battery_inactive.SetActive(true);
    }

    public void SetHaveEnergy()
    {
        battery_active.SetActive(true);
        battery_inactive.SetActive(false);
    }

    public void SetAttackTowerInfo(float damage, float rateOfFire, int range)
    {
    }

    public void SetDefenseInfo()
    {
    }

    public void SetTrapInfo(float damage)
    {
    }

    public void SetBatteryInfo(int energyGiven)
    {
    }

    public void SetUtilityInfo(float extraDmg, float extraRoF, float extraRange)
    {
    }

    public void SetDescription(string desc)
    {
    }

    public void ShowInfoPanel()
    {
        actualPanel.gameObject.SetActive(true);
    }

    public void AnimateInfoPanel(float perc)
    {
    }

    public void HideInfoPanel()
    {
        actualPanel.gameObject.SetActive(false);
        confirmButton.gameObject.SetActive(false);
        destroyButton.gameObject.SetActive(false);
        UpgradeButton.gameObject.SetActive(false);
    }

    public void CancelInfoPanel()
    {
        actualPanel.gameObject.SetActive(false);
        confirmButton.gameObject.SetActive(false);
        destroyButton.gameObject.SetActive(false);
    }

    public void PositionInfoPanel(Vector2 startPoint)
    {
        // startPoint sets this transform's position. The offsets below are anchored positions
        // relative to it, each separation (250) away: panel and confirm button to the right,
        // destroy below, upgrade above.
        transform.position = startPoint;
        actualPanel.anchoredPosition = new Vector2(separation, actualPanel.anchoredPosition.y);
        confirmButton.anchoredPosition = new Vector2(separation, 0);
        destroyButton.anchoredPosition = new Vector2(0, -separation);
        UpgradeButton.anchoredPosition = new Vector2(0, separation);
    }
}
