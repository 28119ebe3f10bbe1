using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene singleton holding the tips each level teaches, as the inspector fills "levelTips". When
/// a level is won its tips join "pool", the tips learnt so far; a level without tips adds nothing.
/// </summary>
public class TipsDatabase : MonoBehaviour
{
    /// <summary>
    /// The tips of one level.
    /// </summary>
    [System.Serializable]
    public class LevelTips
    {
        public GameWorlds world;
        public GameLevels level;
        public List<Tip> tips;
    }

    public static TipsDatabase instance;

    public List<LevelTips> levelTips;
    [HideInInspector]
    public List<Tip> pool;

    private void Awake()
    {
        // The last instance to wake replaces any earlier one.
        instance = this;
    }

    /// <summary>
    /// Adds the tips of the level to the pool, each once.
    /// </summary>
    public void AddTipsToPool(GameWorlds world, GameLevels level)
    {
        if (levelTips == null)
        {
            return;
        }
        if (pool == null)
        {
            pool = new List<Tip>();
        }
        for (int i = 0; i < levelTips.Count; i++)
        {
            LevelTips entry = levelTips[i];
            if (entry == null || entry.tips == null || entry.world != world || entry.level != level)
            {
                continue;
            }
            for (int j = 0; j < entry.tips.Count; j++)
            {
                if (entry.tips[j] != null && !pool.Contains(entry.tips[j]))
                {
                    pool.Add(entry.tips[j]);
                }
            }
        }
    }
}
