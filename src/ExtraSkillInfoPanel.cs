using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Info panel of the extra skills menu, the counterpart of TowerDefInfoPanel: the skill's name and
/// its scrap and stamina costs, at start and per second. A cost line is shown only when the skill
/// has that cost.
/// </summary>
public class ExtraSkillInfoPanel : MonoBehaviour
{
    public RectTransform actualPanel;
    public RectTransform confirmButton;

    public Text skill_name;

    public GameObject containerScrap;
    public Text txt_scrap;
    public Text txt_scrapPerSec;

    public GameObject containerStamina;
    public Text txt_stamina;
    public Text txt_staminaPerSec;

    int separation = 250;

    /// <summary>
    /// name is a TextDatabase ID.
    /// </summary>
    public void SetGeneralInfo(string name, int scrapCost, float scrapCostPerSec, float staminaCost, float staminaCostPerSec)
    {
        skill_name.text = TextDatabase.GetText(name);

        txt_scrap.text = scrapCost.ToString();
        txt_scrapPerSec.text = scrapCostPerSec.ToString();
        containerScrap.SetActive(scrapCost != 0 || scrapCostPerSec != 0);

        txt_stamina.text = staminaCost.ToString();
        txt_staminaPerSec.text = staminaCostPerSec.ToString();
        containerStamina.SetActive(staminaCost != 0 || staminaCostPerSec != 0);
    }

    public void ShowInfoPanel()
    {
        actualPanel.gameObject.SetActive(true);
        confirmButton.gameObject.SetActive(true);
    }

    public void HideInfoPanel()
    {
        actualPanel.gameObject.SetActive(false);
        confirmButton.gameObject.SetActive(false);
    }

    public void CancelInfoPanel()
    {
        HideInfoPanel();
    }

    /// <summary>
    /// Places the panel at startPoint with the panel and the confirm button 250 units to the right.
    /// </summary>
    public void PositionInfoPanel(Vector2 startPoint)
    {
        transform.position = startPoint;
        actualPanel.anchoredPosition = new Vector2(separation, actualPanel.anchoredPosition.y);
        confirmButton.anchoredPosition = new Vector2(separation, 0);
    }
}
