/// <summary>
/// The stat ids under the names XBLiveServices uses; each is the Stats.cs id of the same stat, so the
/// one list of ids stays in Stats.cs.
/// </summary>
public static class StatType
{
    public const int STAT_TOTAL_KILLS = Stats.STAT_ALL_KILLS;
    public const int STAT_SCENARIOS_CLEARED = Stats.STAT_SCENARIOS_CLEARED;
    public const int STAT_SCENARIOS_FAILED = Stats.STAT_SCENARIOS_FAILED;
    public const int STAT_TOTAL_ZOMBIE_KILLS = Stats.STAT_ZOMBIE_KILLS;
    public const int STAT_TOTAL_BRUTE_KILLS = Stats.STAT_BRUTE_KILLS;
    public const int STAT_TOTAL_SHOTS_FIRED = Stats.STAT_TOTAL_FIRE;
    public const int STAT_TOTAL_SHOTS_HIT = Stats.STAT_TOTAL_FIRE_HIT;
    public const int STAT_TOTAL_SHOTS_MISSED = Stats.STAT_TOTAL_FIRE_MISS;
    public const int STAT_TOTAL_HEAL_USED = Stats.STAT_HEAL_USED;
    public const int STAT_TOTAL_PUZZLE_USED = Stats.STAT_PUZZLE_USED;
    public const int STAT_TOTAL_DEATHS = Stats.STAT_TOTAL_DEATHS;
    public const int STAT_TOTAL_CRITICAL = Stats.STAT_TOTAL_CRITICAL;
    public const int STAT_TUTORIAL_CLEARS = Stats.STAT_TUTORIAL_CLEAR;
    public const int STAT_OUTBREAK_CLEARS = Stats.STAT_OUTBREAK_CLEAR;
    public const int STAT_NORMAL_CLEARS = Stats.STAT_NORMAL_CLEARS;
    public const int STAT_HARD_CLEARS = Stats.STAT_HARD_CLEARS;
    public const int STAT_BIOHAZARD_CLEARS = Stats.STAT_BIOHAZARD_CLEARS;
    public const int STAT_NIGHTMARE_CLEARS = Stats.STAT_NIGHTMARE_CLEARS;
    public const int STAT_ONSLAUGHT_MAX_WAVE = Stats.STAT_MAX_WAVE;
}
