/*
 * Singleton quick-access bar showing the towers the player can build. UpdateInfo rebuilds one
 * hidden tile per database tower, then fills onDisplay with the available ids. ShowAvailable moves
 * those tiles into quickAccessContainer, one per frame. Every updateDelay frames, Update
 * recomputes availability and recolours the shown tiles against the current scrap. With autoHide,
 * the container slides left when the list is empty and back when it is not; both slides share one
 * counter.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UITowerDefQuickAccessInfo : MonoBehaviour
{
    public static UITowerDefQuickAccessInfo instance;
    public float timeToAnimate = 0.1f;

    public RectTransform fullContainer;
    public bool autoHide;
    public Transform quickAccessContainer;
    public UITowerDefQAInfoPiece infoPiecePrefab;

    /// <summary>
    /// While this is null, UpdateTowersAvailable does nothing, so the bar never switches between
    /// lists on its own.
    /// </summary>
    public Actor playerActor { get; set; }

    Dictionary<TowerDefTowerDatabase.Towers, UITowerDefQAInfoPiece> towersDictionary;
    List<UITowerDefQAInfoPiece> towersPieces;
    List<TowerDefTowerDatabase.Towers> onDisplay;
    bool basicsDisplay;
    TowerDefTowerDatabase.Towers upgradeDisplay;
    /// <summary>
    /// Number of unrestricted upgrades found by the last ShowUpgrade.
    /// </summary>
    int upgradeCount = -1;
    int updateCounter;
    /// <summary>
    /// Counted in frames, not seconds: at 60 fps, 5 frames is about every 83 ms.
    /// </summary>
    int updateDelay = 5;

    /// <summary>
    /// Handle to the running slide, so it can be stopped before the opposite slide starts.
    /// </summary>
    Coroutine animateContainer;
    /// <summary>
    /// Shared slide position: 0 is fully shown and timeToAnimate is fully hidden; HideOptions
    /// counts up and ShowOptions counts down.
    /// </summary>
    float animationTImeCounter;
    bool containerShown;
    bool containerHidden;

    private void Awake()
    {
        instance = this;
    }

    void Start()
    {
        if (Player.instance != null)
        {
            playerActor = Player.instance.GetComponent<Actor>();
        }

        towersDictionary = new Dictionary<TowerDefTowerDatabase.Towers, UITowerDefQAInfoPiece>();
        towersPieces = new List<UITowerDefQAInfoPiece>();
        onDisplay = new List<TowerDefTowerDatabase.Towers>();

        if (TowerDefRestrictions.instance != null)
        {
            // The bar starts hidden when the restrictions report nothing available, or when there
            // is no restrictions object at all.
            if (TowerDefRestrictions.instance.CheckAvailableEmpty())
            {
                StartCoroutine(HideOptions());
            }
        }
        else
        {
            StartCoroutine(HideOptions());
        }
    }

    /// <summary>
    /// Destroys the previous tiles, then creates one inactive tile per database tower under this
    /// object, keyed by tower id; a duplicate id would make Dictionary.Add throw. Tiles are only
    /// created when a restrictions object exists, and restricted towers are marked locked.
    /// </summary>
    void BuildTowerDictionary()
    {
        // Covers a call that comes before Start has created the collections.
        if (towersDictionary == null)
        {
            towersDictionary = new Dictionary<TowerDefTowerDatabase.Towers, UITowerDefQAInfoPiece>();
            towersPieces = new List<UITowerDefQAInfoPiece>();
        }
        towersDictionary.Clear();
        for (int i = 0; i < towersPieces.Count; i++)
        {
            if (towersPieces[i] != null)
            {
                Destroy(towersPieces[i].gameObject);
            }
        }
        towersPieces.Clear();

        for (int i = 0; i < TowerDefTowerDatabase.instance.towers.Count; i++)
        {
            TowerData towerData = TowerDefTowerDatabase.instance.towers[i];

            if (TowerDefRestrictions.instance != null)
            {
                UITowerDefQAInfoPiece piece = Instantiate(infoPiecePrefab, this.transform);
                // Any energyUse above zero counts as requiring energy.
                piece.SetInfo(towerData.towerId, towerData.towerIcon, towerData.towerObject.scrapCost, towerData.towerObject.energyUse > 0 ? true : false);
                piece.gameObject.SetActive(false);
                piece.transform.localScale = Vector3.one;
                towersPieces.Add(piece);
                towersDictionary.Add(towerData.towerId, piece);

                if (TowerDefRestrictions.instance != null)
                {
                    if (TowerDefRestrictions.instance.CheckTowerRestriction(towerData.towerId))
                    {
                        piece.SetLocked();
                    }
                }
            }
        }
    }

    /// <summary>
    /// The rebuild must come first, so the availability check and refresh find the new tiles.
    /// </summary>
    public void UpdateInfo()
    {
        BuildTowerDictionary();

        UpdateTowersAvailable();
        RefreshOptions();
    }

    void Update()
    {
        //Return when no towers
        if (towersDictionary.Count == 0)
        {
            return;
        }

        updateCounter++;

        //Check to Show / Hide on time delay:
        if (updateCounter >= updateDelay)
        {
            updateCounter = 0;

            UpdateTowersAvailable();
            UpdateTowersInfo();
        }
    }

    bool check;
    /// <summary>
    /// For each shown id that has a tile: if its price is at most the current scrap, the cost text
    /// gets its normal colour and the icon turns white. Otherwise the cost turns red and the icon
    /// grey. For example, price 50 with 40 scrap gives a red, greyed tile. check is a shared field
    /// reset for every tile.
    /// </summary>
    void UpdateTowersInfo()
    {
        for (int i = 0; i < onDisplay.Count; i++)
        {
            check = true;
            if (towersDictionary.ContainsKey(onDisplay[i]))
            {
                if (TowerDefTowerDatabase.instance.GetTowerScrapPrice(onDisplay[i]) <= GameController.instance.GetScrap())
                {
                    towersDictionary[onDisplay[i]].SetSuficientScrap();
                }
                else
                {
                    towersDictionary[onDisplay[i]].SetInsuficientScrap();
                    check = false;
                }

                if (check)
                {
                    towersDictionary[onDisplay[i]].SetAvailable();
                }
            }
        }
    }

    /// <summary>
    /// Shows the basic list when the restrictions offer any towers and clears the bar when they
    /// offer none.
    /// </summary>
    void UpdateTowersAvailable()
    {
        if (playerActor != null)
        {
            if (TowerDefRestrictions.instance != null && TowerDefRestrictions.instance.availableTowers.Count > 0)
            {
                ShowBasicOptions();
            }
            else
            {
                ClearOptions();
            }
        }
    }

    /// <summary>
    /// Empties the display in basics mode, hiding all tiles. The next ShowBasicOptions call then
    /// sees an empty list and refills it.
    /// </summary>
    public void RefreshOptions()
    {
        upgradeDisplay = TowerDefTowerDatabase.Towers.none;
        basicsDisplay = true;
        onDisplay.Clear();
        StartCoroutine(ShowAvailable());
    }

    void ShowBasicOptions()
    {
        // While the basic list is already showing, this returns at once, so tiles are not
        // reparented every 5 frames. Changes to availableTowers are therefore not picked up until
        // the list is cleared.
        if (onDisplay.Count > 0 && basicsDisplay)
        {
            return;
        }

        upgradeDisplay = TowerDefTowerDatabase.Towers.none;
        basicsDisplay = true;
        onDisplay.Clear();
        onDisplay.AddRange(TowerDefRestrictions.instance.availableTowers);
        StartCoroutine(ShowAvailable());
    }

    /// <summary>
    /// Runs only when a different id is asked for. The first unrestricted upgrade clears the old
    /// list, so if none qualify the old list stays. basicsDisplay is then set before
    /// ShowBasicOptions, so a non-empty list remains as it is and only an empty one is refilled
    /// with the basics.
    /// </summary>
    void ShowUpgrade(TowerDefTowerDatabase.Towers id)
    {
        if (upgradeDisplay != id)
        {
            basicsDisplay = false;
            upgradeDisplay = id;
            List<TowerDefTowerDatabase.Towers> upgrades = TowerDefTowerDatabase.instance.GetTowerUpgrades(id);
            upgradeCount = 0;

            if (TowerDefRestrictions.instance != null)
            {
                for (int i = 0; i < upgrades.Count; i++)
                {
                    if (TowerDefRestrictions.instance.CheckTowerRestriction(upgrades[i]) == false)
                    {
                        if (upgradeCount == 0)
                        {
                            onDisplay.Clear();
                        }

                        onDisplay.Add(upgrades[i]);
                        upgradeCount++;
                    }
                }
            }

            if (upgradeCount == 0)
            {
                basicsDisplay = true;
                ShowBasicOptions();
            }
            else
            {
                StartCoroutine(ShowAvailable());
            }
        }
    }

    IEnumerator ShowAvailable()
    {
        // Runs backwards because SetParent removes each child from the container and shifts the
        // indices of those after it.
        for (int i = quickAccessContainer.childCount - 1; i >= 0; i--)
        {
            quickAccessContainer.GetChild(i).gameObject.SetActive(false);
            quickAccessContainer.GetChild(i).transform.SetParent(this.transform);
        }

        for (int i = 0; i < onDisplay.Count; i++)
        {
            if (towersDictionary.ContainsKey(onDisplay[i]))
            {
                Transform t = towersDictionary[onDisplay[i]].transform;
                t.SetParent(quickAccessContainer);
                t.localScale = Vector3.one;
                t.gameObject.SetActive(true);
                // Adds one tile per frame rather than all at once.
                yield return new WaitForEndOfFrame();
            }
        }

        // Any running slide is stopped first. The show slide starts only from fully hidden and the
        // hide slide only from fully shown; at any other point the stopped slide stays where it
        // stopped.
        if (autoHide)
        {
            if (onDisplay.Count > 0)
            {
                if (animateContainer != null)
                {
                    StopCoroutine(animateContainer);
                }

                if (containerHidden)
                {
                    animateContainer = StartCoroutine(ShowOptions());
                }
            }
            else
            {
                if (animateContainer != null)
                {
                    StopCoroutine(animateContainer);
                }
                
                if (containerShown)
                {
                    animateContainer = StartCoroutine(HideOptions());
                }
            }
        }
    }

    /// <summary>
    /// Does nothing if the display is already empty; otherwise it empties it and hides all tiles.
    /// </summary>
    void ClearOptions()
    {
        if (onDisplay.Count == 0)
        {
            return;
        }

        upgradeDisplay = TowerDefTowerDatabase.Towers.none;
        basicsDisplay = false;

        upgradeDisplay = TowerDefTowerDatabase.Towers.none;
        onDisplay.Clear();
        StartCoroutine(ShowAvailable());
    }

    /// <summary>
    /// Moves the counter up from its current value to timeToAnimate and places the container's
    /// world x at the lerp from 0 to -width. For example, with width 300 and 0.1 s, a counter of
    /// 0.05 gives x -150. z is forced to 0, and containerHidden is set only when the slide is
    /// complete.
    /// </summary>
    IEnumerator HideOptions()
    {
        containerShown = false;
        while(animationTImeCounter < timeToAnimate)
        {
            animationTImeCounter += Time.deltaTime;
            animationTImeCounter = animationTImeCounter > timeToAnimate ? timeToAnimate : animationTImeCounter;

            fullContainer.position = new Vector3(
                Mathf.Lerp(0, -fullContainer.rect.width, animationTImeCounter / timeToAnimate),
                fullContainer.position.y, 
                0);

            yield return new WaitForEndOfFrame();
        }
        containerHidden = true;
    }

    /// <summary>
    /// Activates the objects and marks the bar as shown, but leaves the slide counter and position
    /// unchanged.
    /// </summary>
    public void ShowOptionsInstant()
    {
        this.gameObject.SetActive(true);
        fullContainer.gameObject.SetActive(true);
        containerShown = true;
    }

    /// <summary>
    /// Runs the same counter back to 0, so a slide stopped partway continues from its current
    /// position instead of jumping.
    /// </summary>
    public IEnumerator ShowOptions()
    {
        containerHidden = false;
        while (animationTImeCounter > 0f)
        {
            animationTImeCounter -= Time.deltaTime;
            animationTImeCounter = animationTImeCounter < 0f ? 0f : animationTImeCounter;

            fullContainer.position = new Vector3(
               Mathf.Lerp(0, -fullContainer.rect.width, animationTImeCounter / timeToAnimate),
               fullContainer.position.y,
               0);
            yield return new WaitForEndOfFrame();
        }
        containerShown = true;
    }
}
