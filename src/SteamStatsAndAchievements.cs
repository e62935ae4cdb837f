using Steamworks;
using UnityEngine;

/// <summary>
/// Counts the game's Steam stats. The ids are those of Stats.cs; the stat's Steam name is its id.
/// </summary>
public class SteamStatsAndAchievements : MonoBehaviour
{
    public static class Stat
    {
        public const int PUZZLES_SOLVED = Stats.STAT_PUZZLE_USED;
        public const int TIMES_HEALED = Stats.STAT_HEAL_USED;
    }

    /// <summary>
    /// Adds amount to the stat and, when store is set, sends the stats to Steam. Does nothing while
    /// Steam is not running.
    /// </summary>
    public void IncrementStat(int id, int amount, bool store)
    {
        if (!SteamManager.Initialized)
        {
            return;
        }

        string statName = id.ToString();
        int value;
        SteamUserStats.GetStat(statName, out value);
        SteamUserStats.SetStat(statName, value + amount);

        if (store)
        {
            SteamUserStats.StoreStats();
        }
    }
}
