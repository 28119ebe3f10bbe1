using UnityEngine;

/// <summary>
/// Persistent singleton holding the slots of the build menu: slot i offers towerOrder[i], shown
/// with the dog raceOrder[i] that unlocked it. Equipping a dog that unlocks a tower fills the first
/// free slot (Towers.none); unequipping it frees the slot. The number of slots is set in the
/// inspector.
/// </summary>
public class TowerDefRadialOrder : MonoBehaviour
{
    public static TowerDefRadialOrder instance;

    public TowerDefTowerDatabase.Towers[] towerOrder;
    public DogRace[] raceOrder;

    private void Awake()
    {
        // Duplicate copies destroy themselves, so the order chosen on the overworld survives.
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Puts the tower and its dog in the first free slot. A tower already in a slot only gets the
    /// dog; with no free slot nothing changes.
    /// </summary>
    public void AddTower(TowerDefTowerDatabase.Towers tower, DogRace race)
    {
        int index = System.Array.IndexOf(towerOrder, tower);
        if (index == -1)
        {
            index = System.Array.IndexOf(towerOrder, TowerDefTowerDatabase.Towers.none);
        }
        if (index == -1)
        {
            return;
        }
        towerOrder[index] = tower;
        raceOrder[index] = race;
    }

    /// <summary>
    /// Frees the slot of the tower; its place in the order stays empty.
    /// </summary>
    public void RemoveTower(TowerDefTowerDatabase.Towers tower)
    {
        int index = System.Array.IndexOf(towerOrder, tower);
        if (index == -1)
        {
            return;
        }
        towerOrder[index] = TowerDefTowerDatabase.Towers.none;
        raceOrder[index] = DogRace.none;
    }

    /// <summary>
    /// Swaps two slots, tower and dog together.
    /// </summary>
    public void Rearange(int from, int to)
    {
        TowerDefTowerDatabase.Towers tower = towerOrder[from];
        towerOrder[from] = towerOrder[to];
        towerOrder[to] = tower;

        DogRace race = raceOrder[from];
        raceOrder[from] = raceOrder[to];
        raceOrder[to] = race;
    }
}
