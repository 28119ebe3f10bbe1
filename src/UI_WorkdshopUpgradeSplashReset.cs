/*
 * Shows the confirmation modal for resetting all van upgrades for a treat price. SetModal
 * computes, displays and stores the price. ConfirmModal charges that stored amount, resets the
 * upgrades and returns control through BackToReality, while CancelModal returns without charging.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_WorkdshopUpgradeSplashReset : MonoBehaviour
{
    [Header("UI")]
    public Image img_bgBlack;
    public Color color_bgBlack;

    [Space(10)]
    public GameObject animationTrigger;
    [Space(10)]
    public GameObject modal;
    public Text txt_price;

    float normalShrinkScale = 1f;
    float targetShrinkScale = 0.1825f;

    float finalAnimTime = 0.32f;

    Vector2 targetPos;
    bool finalAnim = false;

    float animationTimeCounter = 0;

    int currentUpgradeCost;

    /// <summary>
    /// Never assigned in this class, so BackToReality always reselects the first upgrade entry.
    /// </summary>
    int selectedIndex = 0;
    void OnEnable()
    {
        img_bgBlack.transform.localScale = Vector3.one;
        img_bgBlack.color = color_bgBlack;
    }

    void Update()
    {
        if (finalAnim == true)
        {
            animationTimeCounter += Time.deltaTime;
        }
    }

    public void SetModal()
    {
        // The price is the upgrade count times Global.treat_costPerUpgrade, kept so ConfirmModal
        // charges the displayed amount.
        currentUpgradeCost = VanUpgradeController.instance.GetVanUpgradeCount() * Global.treat_costPerUpgrade;
        txt_price.text = currentUpgradeCost.ToString();

        modal.SetActive(true);
    }

    public void ConfirmModal()
    {
        modal.SetActive(false);

        // Treats are removed and upgrades reset before BackToReality rebuilds the screen, so the
        // refreshed totals reflect both.
        if (GameSaveDataController.instance != null)
            GameSaveDataController.instance.RemoveTreats(currentUpgradeCost);
        VanUpgradeController.instance.ResetVanUpgrades();
        UI_VanUpgradesLevels.instance.BackToReality(selectedIndex);

        gameObject.SetActive(false);
    }

    void CleanUp()
    {
        animationTimeCounter = 0f;
        finalAnim = false;

        animationTrigger.gameObject.SetActive(false);
        img_bgBlack.transform.localScale = Vector3.one;

        UI_VanUpgradesLevels.instance.BackToReality(selectedIndex);
        TJuanReactsTo.instance.ShowLevelUpReaction();
        gameObject.SetActive(false);
    }

    public void CancelModal()
    {
        modal.SetActive(false);
        UI_VanUpgradesLevels.instance.BackToReality(selectedIndex);

        gameObject.SetActive(false);
    }

    public void TriggerFinalAnim()
    {
        finalAnim = true;
        animationTimeCounter = 0;
    }
}
