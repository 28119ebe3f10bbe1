using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// One option of the build menu: a tower (or upgrade) shown with the dog that unlocks it. Checks
/// enables the button while the level allows the tower, the scrap covers its price and, if it
/// needs energy, the square is powered. A disabled button runs no command, even when its onClick
/// is invoked directly.
/// </summary>
public class TowerDefRadialButton : MonoBehaviour
{
    public TowerDefTowerDatabase.Towers towerId;
    public Button button;
    public UI_preview_dogButton dogSlot;
    [Tooltip("Tower icon of the older category menus")]
    public Image image;
    [Tooltip("Tower name or category of the older category menus")]
    public Text txt_description;

    /// <summary>
    /// Set by SetAsUpgrade: the option upgrades the tower on the square.
    /// </summary>
    public bool upgradable;

    bool restricted;
    bool hasCosts;
    int scrapCost;
    int energyCost;
    Vector2 coordsInGrid;

    public void SetTowerId(TowerDefTowerDatabase.Towers towerId)
    {
        this.towerId = towerId;
    }

    /// <summary>
    /// Shows the dog's mugshot; level picks the mugshot of the tower's level (0 for a base tower).
    /// </summary>
    public void SetDogRace(DogRace race, int level)
    {
        if (dogSlot != null)
        {
            dogSlot.SetAssignedDog(race, level);
        }
    }

    /// <summary>
    /// Keeps the costs of the option on this square and checks them. energyCost is the energy the
    /// option adds (for an upgrade, over the tower it replaces).
    /// </summary>
    public bool Checks(int scrapCost, int energyCost, Vector2 coordsInGrid)
    {
        this.scrapCost = scrapCost;
        this.energyCost = energyCost;
        this.coordsInGrid = coordsInGrid;
        hasCosts = true;
        return Checks();
    }

    /// <summary>
    /// Checks the kept costs again and enables or disables the button (and locks the dog slot)
    /// to match. A restricted slot stays disabled; a button given no costs (a category button of
    /// the older menus) is left as it is.
    /// </summary>
    public bool Checks()
    {
        if (restricted)
        {
            return false;
        }
        if (!hasCosts)
        {
            return button.interactable;
        }

        bool allowed = !TowerDefRestrictions.instance.CheckTowerRestriction(towerId);
        bool enoughScrap = GameController.instance.CheckAvailableScrap(scrapCost);
        bool enoughEnergy = energyCost <= 0 || ConstructionGrid.instance.CheckEnergyGrid(coordsInGrid);
        bool available = allowed && enoughScrap && enoughEnergy;

        button.interactable = available;
        if (dogSlot != null)
        {
            if (available)
            {
                dogSlot.SetUnlocked();
            }
            else
            {
                dogSlot.SetLocked();
            }
        }
        return available;
    }

    public void AddButtonCommand(UnityAction command)
    {
        button.onClick.AddListener(() =>
        {
            if (button.interactable)
            {
                command();
            }
        });
    }

    public void ClearButtonCommands()
    {
        button.onClick.RemoveAllListeners();
    }

    public void DisableButton()
    {
        button.interactable = false;
    }

    /// <summary>
    /// Marks an empty slot of the menu: it stays disabled until ResetButton.
    /// </summary>
    public void SetRestricted()
    {
        restricted = true;
    }

    public void SetAsUpgrade()
    {
        upgradable = true;
    }

    /// <summary>
    /// Makes a pooled button blank again for its next use (its commands are cleared apart, with
    /// ClearButtonCommands).
    /// </summary>
    public void ResetButton()
    {
        towerId = TowerDefTowerDatabase.Towers.none;
        upgradable = false;
        restricted = false;
        hasCosts = false;
        button.interactable = true;

        if (dogSlot != null)
        {
            dogSlot.ClearAssignedDog();
            dogSlot.SetDeselected();
        }
    }
}
