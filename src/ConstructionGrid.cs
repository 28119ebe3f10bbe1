using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The grid the towers are built on: one space per GridSystem square, holding at most one tower or
/// trap. Building pays the tower's scrap price to GameController, dismantling gives back
/// returnResourcesRate of the scrap put into the space. Towers that give energy power the spaces
/// of their conectionType shape around them; a tower that uses energy works only on a powered
/// space. Row and grid-wide modifiers from the dogs are kept here, so towers built later get them
/// too, and a support tower's modifiers go to the towers in its shape.
/// </summary>
public class ConstructionGrid : MonoBehaviour
{
    /// <summary>
    /// The shapes of the spaces around a tower (its own space at the centre): none, the space
    /// itself, the space and its four neighbours, or the 3x3 or 5x5 block.
    /// </summary>
    public enum EnergyGridTypes
    {
        none,
        square,
        cross,
        threeByThree,
        fiveByFive,
    }

    /// <summary>
    /// What a space holds. A space is in use while towerObject exists: a tower destroyed without
    /// unregistering frees its space.
    /// </summary>
    [System.Serializable]
    public class GridSpace
    {
        public TowerDefTowerDatabase.Towers towerId;
        public GameObject towerObject;
        public Actor actor;
        public ActorTowerBehaviour tower;
        public bool givesEnergy;
        public int scrapInvested;

        // Support modifiers currently added to this space's tower by the support towers around it.
        public float supportDamage;
        public int supportRange;
        public float supportRateOfFire;
        public float supportReload;

        public bool InUse()
        {
            return towerObject != null;
        }
    }

    public static ConstructionGrid instance;

    [Tooltip("Columns and rows; left at zero, the size of the level's GridSystem is used")]
    public Vector2Int gridSize;

    [Tooltip("Part of the scrap put into a space that dismantling gives back")]
    [Range(0f, 1f)]
    public float returnResourcesRate = 0.5f;

    [Header("Grid colors")]
    public Color color_constructedSquare = Color.grey;
    public Color color_energizedSquare = Color.cyan;
    public Color color_upgradableSquare = Color.yellow;

    [Header("Achievements")]
    [Tooltip("At victory each gets the number of towers standing as its progress")]
    public List<string> towersStandingAchievements;

    List<List<GridSpace>> spaces;
    List<Vector2> upgradables = new List<Vector2>();

    float allDamageModifier;
    float[] rowDamageModifier;
    int[] rowRangeModifier;
    float[] rowRateOfFireModifier;
    float[] rowReloadModifier;

    private void Awake()
    {
        instance = this;
    }

    #region spaces
    /// <summary>
    /// Spaces are made on first use, so pre-placed towers can register from their Start whatever
    /// the order in which the scene's objects wake.
    /// </summary>
    void BuildSpaces()
    {
        if (spaces != null)
        {
            return;
        }

        if (gridSize.x <= 0 || gridSize.y <= 0)
        {
            // GridSystem loops while i < gridSize, so a fractional size counts one more square.
            gridSize = new Vector2Int(Mathf.CeilToInt(GridSystem.instance.gridSize.x), Mathf.CeilToInt(GridSystem.instance.gridSize.y));
        }

        spaces = new List<List<GridSpace>>();
        for (int x = 0; x < gridSize.x; x++)
        {
            List<GridSpace> column = new List<GridSpace>();
            for (int y = 0; y < gridSize.y; y++)
            {
                column.Add(new GridSpace());
            }
            spaces.Add(column);
        }

        rowDamageModifier = new float[gridSize.y];
        rowRangeModifier = new int[gridSize.y];
        rowRateOfFireModifier = new float[gridSize.y];
        rowReloadModifier = new float[gridSize.y];
    }

    /// <summary>
    /// The space at these grid coordinates, or null outside the grid.
    /// </summary>
    GridSpace GetSpace(Vector2 coords)
    {
        BuildSpaces();

        int x = Mathf.FloorToInt(coords.x);
        int y = Mathf.FloorToInt(coords.y);
        if (x < 0 || y < 0 || x >= gridSize.x || y >= gridSize.y)
        {
            return null;
        }
        return spaces[x][y];
    }

    /// <summary>
    /// Every space in use, with its coordinates.
    /// </summary>
    List<KeyValuePair<Vector2Int, GridSpace>> SpacesInUse()
    {
        BuildSpaces();

        List<KeyValuePair<Vector2Int, GridSpace>> inUse = new List<KeyValuePair<Vector2Int, GridSpace>>();
        for (int x = 0; x < gridSize.x; x++)
        {
            for (int y = 0; y < gridSize.y; y++)
            {
                if (spaces[x][y].InUse())
                {
                    inUse.Add(new KeyValuePair<Vector2Int, GridSpace>(new Vector2Int(x, y), spaces[x][y]));
                }
            }
        }
        return inUse;
    }

    /// <summary>
    /// True for a space of the grid with nothing built on it.
    /// </summary>
    public bool CheckConstructionGridAvailability(Vector2 coords)
    {
        GridSpace space = GetSpace(coords);
        return space != null && !space.InUse();
    }

    /// <summary>
    /// True for a space of the grid with a tower or trap on it.
    /// </summary>
    public bool CheckConstructionGridConstructed(Vector2 coords)
    {
        GridSpace space = GetSpace(coords);
        return space != null && space.InUse();
    }

    /// <summary>
    /// The tower on the space, or Towers.none for a free space or one outside the grid.
    /// </summary>
    public TowerDefTowerDatabase.Towers GetTowerInGrid(Vector2 coords)
    {
        GridSpace space = GetSpace(coords);
        if (space == null || !space.InUse())
        {
            return TowerDefTowerDatabase.Towers.none;
        }
        return space.towerId;
    }

    /// <summary>
    /// The Actor of the tower or trap on the space, or null.
    /// </summary>
    public Actor GetTowerActorInGrid(Vector2 coords)
    {
        GridSpace space = GetSpace(coords);
        if (space == null || !space.InUse())
        {
            return null;
        }
        return space.actor;
    }

    /// <summary>
    /// The scrap that dismantling the space's tower gives back, or -1 when the space holds none.
    /// For example 150 scrap put in at a rate of 0.5 gives 75.
    /// </summary>
    public int GetReturnResourcesRate(Vector2 coords)
    {
        GridSpace space = GetSpace(coords);
        if (space == null || !space.InUse())
        {
            return -1;
        }
        return Mathf.FloorToInt(space.scrapInvested * returnResourcesRate);
    }
    #endregion

    #region energy
    /// <summary>
    /// True when a tower that gives energy covers the space with its shape.
    /// </summary>
    public bool CheckEnergyGrid(Vector2 coords)
    {
        Vector2Int cell = new Vector2Int(Mathf.FloorToInt(coords.x), Mathf.FloorToInt(coords.y));
        List<KeyValuePair<Vector2Int, GridSpace>> inUse = SpacesInUse();
        for (int i = 0; i < inUse.Count; i++)
        {
            GridSpace source = inUse[i].Value;
            if (source.givesEnergy && InShape(source.tower.conectionType, inUse[i].Key, cell))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Whether cell lies in the shape drawn around center.
    /// </summary>
    static bool InShape(EnergyGridTypes shape, Vector2Int center, Vector2Int cell)
    {
        int dx = Mathf.Abs(cell.x - center.x);
        int dy = Mathf.Abs(cell.y - center.y);
        switch (shape)
        {
            case EnergyGridTypes.square:
                return dx == 0 && dy == 0;
            case EnergyGridTypes.cross:
                return dx + dy <= 1;
            case EnergyGridTypes.threeByThree:
                return dx <= 1 && dy <= 1;
            case EnergyGridTypes.fiveByFive:
                return dx <= 2 && dy <= 2;
        }
        return false;
    }
    #endregion

    #region building
    /// <summary>
    /// Builds the tower on a free space and pays its scrap price. Refused (null, nothing paid)
    /// when the space is outside the grid or in use, the tower is unknown or restricted in this
    /// level, the scrap does not cover the price, or the tower uses energy and the space is not
    /// powered.
    /// </summary>
    public GameObject ConstructTower(Vector2 coords, TowerDefTowerDatabase.Towers towerId, Global.Factions faction)
    {
        GridSpace space = GetSpace(coords);
        if (space == null || space.InUse())
        {
            return null;
        }

        ActorTowerBehaviour prefab = TowerDefTowerDatabase.instance.GetTowerObject(towerId);
        int price = TowerDefTowerDatabase.instance.GetTowerScrapPrice(towerId);
        if (!CanPay(prefab, towerId, price, prefab != null ? prefab.energyUse : 0, coords))
        {
            return null;
        }

        GameObject towerObject = Build(space, prefab, coords, towerId, faction, price, price);
        if (ObjectiveSystem.instance != null)
        {
            ObjectiveSystem.instance.AddConstructedTower(towerId);
        }
        return towerObject;
    }

    /// <summary>
    /// Replaces the space's tower with one of its upgrades and pays the upgrade's price. Refused
    /// when the space holds no tower, the new tower is not one of its upgrades or is restricted,
    /// the scrap does not cover the price, or the upgrade uses more energy on an unpowered space.
    /// The scrap of the old tower stays counted in the space for dismantling.
    /// </summary>
    public void UpgradeTower(Vector2 coords, TowerDefTowerDatabase.Towers towerId, Global.Factions faction)
    {
        GridSpace space = GetSpace(coords);
        if (space == null || !space.InUse())
        {
            return;
        }
        if (!TowerDefTowerDatabase.instance.GetTowerUpgrades(space.towerId).Contains(towerId))
        {
            return;
        }

        ActorTowerBehaviour prefab = TowerDefTowerDatabase.instance.GetTowerObject(towerId);
        int price = TowerDefTowerDatabase.instance.GetTowerScrapPrice(towerId);
        int extraEnergy = (prefab != null ? prefab.energyUse : 0) - (space.tower != null ? space.tower.energyUse : 0);
        if (!CanPay(prefab, towerId, price, extraEnergy, coords))
        {
            return;
        }

        int invested = space.scrapInvested + price;
        TakeDown(space);
        Release(space);

        Build(space, prefab, coords, towerId, faction, price, invested);
    }

    bool CanPay(ActorTowerBehaviour prefab, TowerDefTowerDatabase.Towers towerId, int price, int energyNeeded, Vector2 coords)
    {
        if (prefab == null)
        {
            return false;
        }
        if (TowerDefRestrictions.instance != null && TowerDefRestrictions.instance.CheckTowerRestriction(towerId))
        {
            return false;
        }
        if (!GameController.instance.CheckAvailableScrap(price))
        {
            return false;
        }
        if (energyNeeded > 0 && !CheckEnergyGrid(coords))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Places a copy of the prefab on the centre of the space, with the builder's faction, pays
    /// the price and registers it with scrapInvested.
    /// </summary>
    GameObject Build(GridSpace space, ActorTowerBehaviour prefab, Vector2 coords, TowerDefTowerDatabase.Towers towerId, Global.Factions faction, int price, int scrapInvested)
    {
        GameObject towerObject = Instantiate(prefab.gameObject, GridSystem.instance.TrueCoords(coords), prefab.transform.rotation);
        towerObject.SetActive(true);

        Actor actor = towerObject.GetComponent<Actor>();
        actor.faction = faction;
        actor.gridCoords = new Vector2(Mathf.Floor(coords.x), Mathf.Floor(coords.y));

        GameController.instance.UseScrap(price);
        ActorTowerBehaviour tower = towerObject.GetComponent<ActorTowerBehaviour>();
        Register(space, coords, towerId, towerObject, tower, tower.energyGiven > 0, scrapInvested);
        return towerObject;
    }

    /// <summary>
    /// Registers a tower placed in the scene (prePlaced), without paying for it. It counts its own
    /// scrap cost for dismantling; givesEnergy makes it power the spaces of its shape.
    /// </summary>
    public void AddToConstructionGrid(ActorTowerBehaviour tower, Vector2 coords, bool givesEnergy = false)
    {
        GridSpace space = GetSpace(coords);
        if (space == null || space.InUse())
        {
            return;
        }
        Register(space, coords, tower.id, tower.gameObject, tower, givesEnergy, tower.scrapCost);
    }

    /// <summary>
    /// Registers a trap placed in the scene (prePlaced).
    /// </summary>
    public void AddToConstructionGrid(ActorTrapBehaviour trap, Vector2 coords)
    {
        GridSpace space = GetSpace(coords);
        if (space == null || space.InUse())
        {
            return;
        }
        ActorTowerBehaviour tower = trap.GetComponent<ActorTowerBehaviour>();
        Register(space, coords, trap.id, trap.gameObject, tower, false, tower != null ? tower.scrapCost : 0);
    }

    void Register(GridSpace space, Vector2 coords, TowerDefTowerDatabase.Towers towerId, GameObject towerObject, ActorTowerBehaviour tower, bool givesEnergy, int scrapInvested)
    {
        space.towerId = towerId;
        space.towerObject = towerObject;
        space.actor = towerObject.GetComponent<Actor>();
        space.tower = tower;
        space.givesEnergy = givesEnergy;
        space.scrapInvested = scrapInvested;
        space.supportDamage = 0;
        space.supportRange = 0;
        space.supportRateOfFire = 0;
        space.supportReload = 0;

        if (tower != null)
        {
            if (tower.energyUse > 0)
            {
                GameController.instance.UseEnergy(tower.energyUse);
            }
            if (givesEnergy)
            {
                GameController.instance.IncreaseMaxEnergy(tower.energyGiven);
            }

            // The modifiers of the dogs standing now apply to a tower built now too.
            int row = Mathf.FloorToInt(coords.y);
            float damage = allDamageModifier + rowDamageModifier[row];
            if (damage != 0 || rowRangeModifier[row] != 0 || rowRateOfFireModifier[row] != 0 || rowReloadModifier[row] != 0)
            {
                tower.SetModifiers(damage, rowRangeModifier[row], rowRateOfFireModifier[row], rowReloadModifier[row]);
            }
        }

        RefreshSupportModifiers();
    }
    #endregion

    #region removing
    /// <summary>
    /// Frees the space. dismantle is the player taking the tower down: the scrap of
    /// GetReturnResourcesRate comes back and the tower object is destroyed. Without it (a trap
    /// that used itself up) only the space is freed.
    /// </summary>
    public void RemoveFromConstructionGrid(Vector2 coords, bool dismantle)
    {
        GridSpace space = GetSpace(coords);
        if (space == null || !space.InUse())
        {
            return;
        }

        if (dismantle)
        {
            int refund = GetReturnResourcesRate(coords);
            if (refund > 0)
            {
                GameController.instance.AddScrap(refund);
            }
            TakeDown(space);
        }

        Release(space);
    }

    /// <summary>
    /// Frees the space of a tower destroyed in battle: nothing comes back.
    /// </summary>
    public void UnregisterFromConstructionGrid(Vector2 coords)
    {
        GridSpace space = GetSpace(coords);
        if (space == null || !space.InUse())
        {
            return;
        }
        if (space.tower != null)
        {
            space.tower.unregistered = true;
        }
        Release(space);
    }

    /// <summary>
    /// Destroys the space's tower object. It is marked unregistered first, so its own death
    /// handling does not free the space again once another tower stands there.
    /// </summary>
    void TakeDown(GridSpace space)
    {
        if (space.tower != null)
        {
            space.tower.unregistered = true;
        }
        Destroy(space.towerObject);
    }

    void Release(GridSpace space)
    {
        if (space.tower != null)
        {
            if (space.tower.energyUse > 0)
            {
                GameController.instance.ReduceEnergy(space.tower.energyUse);
            }
            if (space.givesEnergy)
            {
                GameController.instance.ReduceMaxEnergy(space.tower.energyGiven);
            }
        }

        space.towerId = TowerDefTowerDatabase.Towers.none;
        space.towerObject = null;
        space.actor = null;
        space.tower = null;
        space.givesEnergy = false;
        space.scrapInvested = 0;

        RefreshSupportModifiers();
    }
    #endregion

    #region modifiers
    /// <summary>
    /// Adds damage to every tower, now and built later.
    /// </summary>
    public void UpdateModifierInAll(float damage)
    {
        allDamageModifier += damage;

        List<KeyValuePair<Vector2Int, GridSpace>> inUse = SpacesInUse();
        for (int i = 0; i < inUse.Count; i++)
        {
            if (inUse[i].Value.tower != null)
            {
                inUse[i].Value.tower.SetModifiers(damage, 0, 0, 0);
            }
        }
    }

    /// <summary>
    /// Adds modifiers to the towers of one row, now and built later; the same call with the
    /// negated values takes them off. A row outside the grid is ignored.
    /// </summary>
    public void UpdateModifiersInRow(int row, float damage, int range, float rateOfFire, float reload)
    {
        BuildSpaces();
        if (row < 0 || row >= gridSize.y)
        {
            return;
        }

        rowDamageModifier[row] += damage;
        rowRangeModifier[row] += range;
        rowRateOfFireModifier[row] += rateOfFire;
        rowReloadModifier[row] += reload;

        for (int x = 0; x < gridSize.x; x++)
        {
            GridSpace space = spaces[x][row];
            if (space.InUse() && space.tower != null)
            {
                space.tower.SetModifiers(damage, range, rateOfFire, reload);
            }
        }
    }

    /// <summary>
    /// Sets the extra rate of fire and reload modifiers of every turret (a tower with a
    /// projectile) and returns those turrets; (0, 0) ends it.
    /// </summary>
    public List<ActorTowerBehaviour> SetExtraModifiers(float rateOfFire, int reload)
    {
        List<ActorTowerBehaviour> turrets = new List<ActorTowerBehaviour>();
        List<KeyValuePair<Vector2Int, GridSpace>> inUse = SpacesInUse();
        for (int i = 0; i < inUse.Count; i++)
        {
            ActorTowerBehaviour tower = inUse[i].Value.tower;
            if (tower != null && tower.projectile != null)
            {
                tower.extraRateOfFireModifier = rateOfFire;
                tower.extraReloadModifier = reload;
                tower.RefreshFinalValues();
                turrets.Add(tower);
            }
        }
        return turrets;
    }

    /// <summary>
    /// Brings each tower's support modifiers to the sum given by the support towers whose shape
    /// covers it (not counting itself), adding only the difference to what it had.
    /// </summary>
    void RefreshSupportModifiers()
    {
        List<KeyValuePair<Vector2Int, GridSpace>> inUse = SpacesInUse();
        for (int i = 0; i < inUse.Count; i++)
        {
            GridSpace target = inUse[i].Value;
            if (target.tower == null)
            {
                continue;
            }

            float damage = 0;
            int range = 0;
            float rateOfFire = 0;
            float reload = 0;
            for (int s = 0; s < inUse.Count; s++)
            {
                ActorTowerBehaviour support = inUse[s].Value.tower;
                if (s == i || support == null || !InShape(support.conectionType, inUse[s].Key, inUse[i].Key))
                {
                    continue;
                }
                damage += support.damageModifier;
                range += support.rangeModifier;
                rateOfFire += support.rateOfFireModifier;
                reload += support.reloadModifier;
            }

            if (damage != target.supportDamage || range != target.supportRange || rateOfFire != target.supportRateOfFire || reload != target.supportReload)
            {
                target.tower.SetModifiers(damage - target.supportDamage, range - target.supportRange, rateOfFire - target.supportRateOfFire, reload - target.supportReload);
                target.supportDamage = damage;
                target.supportRange = range;
                target.supportRateOfFire = rateOfFire;
                target.supportReload = reload;
            }
        }
    }
    #endregion

    #region grid display
    /// <summary>
    /// Colours the squares of GridSystem: spaces in use, then free powered spaces.
    /// </summary>
    public void ColorGrid()
    {
        BuildSpaces();
        GridSystem.instance.ResetGridColor();

        for (int x = 0; x < gridSize.x; x++)
        {
            for (int y = 0; y < gridSize.y; y++)
            {
                Vector2 coords = new Vector2(x, y);
                if (spaces[x][y].InUse())
                {
                    GridSystem.instance.ColorSquare(coords, color_constructedSquare);
                }
                else if (CheckEnergyGrid(coords))
                {
                    GridSystem.instance.ColorSquare(coords, color_energizedSquare);
                }
            }
        }
    }

    /// <summary>
    /// Lists the spaces whose tower has an upgrade the level allows and the scrap covers now.
    /// </summary>
    public void CheckUpgradables()
    {
        upgradables.Clear();

        List<KeyValuePair<Vector2Int, GridSpace>> inUse = SpacesInUse();
        for (int i = 0; i < inUse.Count; i++)
        {
            List<TowerDefTowerDatabase.Towers> upgrades = TowerDefTowerDatabase.instance.GetTowerUpgrades(inUse[i].Value.towerId);
            for (int u = 0; u < upgrades.Count; u++)
            {
                bool restricted = TowerDefRestrictions.instance != null && TowerDefRestrictions.instance.CheckTowerRestriction(upgrades[u]);
                bool affordable = GameController.instance.CheckAvailableScrap(TowerDefTowerDatabase.instance.GetTowerScrapPrice(upgrades[u]));
                if (!restricted && affordable)
                {
                    upgradables.Add(inUse[i].Key);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Fills the squares found by CheckUpgradables.
    /// </summary>
    public void ShowUpgradables()
    {
        for (int i = 0; i < upgradables.Count; i++)
        {
            GridSystem.instance.FillSquare(upgradables[i], color_upgradableSquare);
        }
    }

    /// <summary>
    /// Clears the fills of ShowUpgradables (GridSystem resets every square's colours).
    /// </summary>
    public void HideUpgradables()
    {
        if (upgradables.Count > 0)
        {
            GridSystem.instance.ResetGridColor();
        }
        upgradables.Clear();
    }
    #endregion

    /// <summary>
    /// At victory: the number of towers still standing goes to each of towersStandingAchievements
    /// (an achievement unlocks when it reaches its fullProgress).
    /// </summary>
    public void CheckTurretsAchievements()
    {
        int standing = 0;
        List<KeyValuePair<Vector2Int, GridSpace>> inUse = SpacesInUse();
        for (int i = 0; i < inUse.Count; i++)
        {
            if (inUse[i].Value.actor != null && inUse[i].Value.actor.HP > 0)
            {
                standing++;
            }
        }

        for (int i = 0; i < towersStandingAchievements.Count; i++)
        {
            AchievementsDatabase.instance.SetAchievementProgressHighest(towersStandingAchievements[i], standing);
        }
    }
}
