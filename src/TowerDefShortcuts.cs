using UnityEngine;

/// <summary>
/// Scene singleton holding the towers of the four build shortcuts (up, right, down, left on the
/// HUD); Towers.none leaves a shortcut unused.
/// </summary>
public class TowerDefShortcuts : MonoBehaviour
{
    public static TowerDefShortcuts instance;

    public TowerDefTowerDatabase.Towers shortcut1;
    public TowerDefTowerDatabase.Towers shortcut2;
    public TowerDefTowerDatabase.Towers shortcut3;
    public TowerDefTowerDatabase.Towers shortcut4;

    private void Awake()
    {
        instance = this;
    }

    public TowerDefTowerDatabase.Towers GetShortcut1()
    {
        return shortcut1;
    }

    public TowerDefTowerDatabase.Towers GetShortcut2()
    {
        return shortcut2;
    }

    public TowerDefTowerDatabase.Towers GetShortcut3()
    {
        return shortcut3;
    }

    public TowerDefTowerDatabase.Towers GetShortcut4()
    {
        return shortcut4;
    }
}
