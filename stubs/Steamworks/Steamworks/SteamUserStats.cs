// Stand-in for Steamworks.NET's SteamUserStats (the Steam client can't be had here, so nothing reaches Steam).
using System.Collections.Generic;
using UnityEngine;

namespace Steamworks
{
    public static class SteamUserStats
    {
        static SteamUserStats()
        {
            Engine.Resetting += () => achievementsSet.Clear();
        }

        private static readonly List<string> achievementsSet = new List<string>();

        /// <summary>
        /// Records the achievement name and returns false: Steam is not running, so it is not set.
        /// </summary>
        public static bool SetAchievement(string pchName)
        {
            achievementsSet.Add(pchName);
            return false;
        }

        /// <summary>The names SetAchievement was given since the last reset, in order (for tests).</summary>
        public static IReadOnlyList<string> AchievementsSet
        {
            get { return achievementsSet; }
        }
    }
}
