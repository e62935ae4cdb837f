/*
 * On Awake, marks the game complete in player preferences and, when Steam is initialized and a
 * stats object exists, adds one cleared scenario.
 */
using UnityEngine;

public class OutbreakGameComplete : MonoBehaviour
{
    private void Awake()
    {
        PlayerPrefs.SetInt("GameComplete", 1);

        SteamStatsAndAchievements stats = FindObjectOfType<SteamStatsAndAchievements>();
        if(SteamManager.Initialized && stats != null)
        {
            stats.IncrementStat(Stats.STAT_SCENARIOS_CLEARED,1,true); //Outbreak win counter
        }
    }
}
