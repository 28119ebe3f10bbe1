using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene singleton holding the game-over tips as the inspector fills "tips". A tip is unlocked
/// once the save says its level is completed (every tip is, without a save controller). GetTip
/// picks one at random among the unlocked tips, among all tips while none is unlocked, and gives
/// an empty tip when there are no tips at all (its caller does not test for null).
/// </summary>
public class GameOverTipsDatabase : MonoBehaviour
{
    public static GameOverTipsDatabase instance;

    public List<GameOverTip> tips;

    private List<GameOverTip> unlockedTips;

    private void Awake()
    {
        // The last instance to wake replaces any earlier one.
        instance = this;
    }

    /// <summary>
    /// Rebuilds the unlocked tips from the save; called after a level is won.
    /// </summary>
    public void UnlockTips()
    {
        unlockedTips = new List<GameOverTip>();
        for (int i = 0; i < tips.Count; i++)
        {
            if (GameSaveDataController.instance == null || GameSaveDataController.instance.IsLevelCompleted(tips[i].world, tips[i].level))
            {
                unlockedTips.Add(tips[i]);
            }
        }
    }

    public GameOverTip GetTip()
    {
        if (unlockedTips == null)
        {
            UnlockTips();
        }

        List<GameOverTip> candidates = unlockedTips.Count > 0 ? unlockedTips : tips;
        if (candidates.Count > 0)
        {
            return candidates[Random.Range(0, candidates.Count)];
        }
        GameOverTip tip = new GameOverTip();
        tip.title = "";
        tip.tip = "";
        return tip;
    }
}
