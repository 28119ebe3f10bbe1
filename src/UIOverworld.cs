using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene singleton of the overworld's own interface: the camp and enter prompts, the map legend,
/// the dog-equip panel, the briefing cards of a new level and the stars and treats the player holds.
/// </summary>
public class UIOverworld : MonoBehaviour
{
    public static UIOverworld instance;

    [Header("Prompts")]
    public GameObject campPrompt;
    public GameObject enterPrompt;

    [Header("Panels")]
    public GameObject legend;
    public GameObject dogsEquip;

    [Header("Briefing")]
    public UIOverworldTowerBrief towerBrief;
    public UIOverworldSkillsBrief skillsBrief;

    [Header("Currency")]
    public Text txt_stars;
    public Text txt_treats;

    /// <summary>
    /// True while a level's information is open over the map; the level screens clear it when they
    /// close.
    /// </summary>
    public bool showingLevelInfo;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        UpdateCurrency();
    }

    /// <summary>
    /// The camp can be entered while the van stands on a stop.
    /// </summary>
    public void EnableCamp()
    {
        campPrompt.SetActive(true);
    }

    public void DisableCamp()
    {
        campPrompt.SetActive(false);
    }

    public void DisableEnter()
    {
        enterPrompt.SetActive(false);
    }

    public void ShowLegend()
    {
        legend.SetActive(true);
    }

    public void HideLegend()
    {
        legend.SetActive(false);
    }

    public void ShowDogsEquip(bool show)
    {
        dogsEquip.SetActive(show);
    }

    /// <summary>
    /// Shows the stars left to spend and the treats held, as the save data has them.
    /// </summary>
    public void UpdateCurrency()
    {
        txt_stars.text = GameSaveDataController.instance.GetAvailableStars().ToString();
        txt_treats.text = GameSaveDataController.instance.GetTreats().ToString();
    }
}
