/*
 * Holds achievement and statistic descriptions and a set of private counters, and answers
 * read-only queries on them. GetStatValue maps a StatType id to a counter, while GetAchCount,
 * GetAchName, GetAchDesc and GetAchUnlocked index into m_Achievements. Awake starts a coroutine
 * that destroys the component's own GameObject and sets awakeDone. XBStorageRW and
 * XboxOnePlayerPrefs look for this component on a scene object named XboxLiveServices. If it sits
 * on that object, their GameObject.Find calls return null once it is gone, and their cached
 * reference stays unset.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

using Rewired;
using Microsoft.Xbox.Services.Statistics.Manager;


public class XBLiveServices : MonoBehaviour
{

    /// <summary>
    /// One achievement entry: an ID string, a display name, a description and an unlocked flag.
    /// </summary>
    public class XboxAchievement_t
    {
        /// <summary>
        /// Holds one of the XboxAchievements strings.
        /// </summary>
        public string m_eAchievementID;
        public string m_strName;
        public string m_strDescription;
        public bool m_bAchieved;

        /// <summary>
        /// Starts the entry as not achieved; every entry in m_Achievements is built with this form.
        /// </summary>
        public XboxAchievement_t(string achievementID, string name, string desc)
        {
            m_eAchievementID = achievementID;
            m_strName = name;
            m_strDescription = desc;
            m_bAchieved = false;
        }

        /// <summary>
        /// Builds an entry with a known unlocked state.
        /// </summary>
        public XboxAchievement_t(string achievementID, string name, string desc, bool achieved)
        {
            m_eAchievementID = achievementID;
            m_strName = name;
            m_strDescription = desc;
            m_bAchieved = achieved;
        }

    }

    /// <summary>
    /// String IDs for the achievements. Each value is its display text, spaces and apostrophes
    /// included, so any comparison against an ID must use that exact text.
    /// </summary>
    public class XboxAchievements
    {
        public const string Arborist = "Arborist";
        public const string Artisan = "Artisan";
        public const string BargainHunter = "Bargain Hunter";
        public const string BlackFriday = "Black Friday";
        public const string Botanist = "Botanist";
        public const string BrightFuture = "Bright Future";
        public const string Carpenter = "Carpenter";
        public const string Chasmal = "Chasmal";
        public const string Consumer = "Consumer";
        public const string CoreConcept = "Core Concept";
        public const string Craftsman = "Craftsman";
        public const string Enduring = "Enduring";
        public const string Enkindle = "Enkindle";
        public const string FirstKill = "First Kill";
        public const string FirstWave = "First Wave";
        public const string Hardened = "Hardened";
        public const string Hero = "Hero";
        public const string Intrepid = "Intrepid";
        public const string Marksman = "Marksman";
        public const string MasterofUnlocking = "Master of Unlocking";
        public const string Miasma = "Miasma";
        public const string NowWereTalking = "Now We're Talking";
        public const string Nutritionist = "Nutritionist";
        public const string Outbreak = "Outbreak";
        public const string Pacifist = "Pacifist";
        public const string Prepared = "Prepared";
        public const string Puzzler = "Puzzler";
        public const string Recruit = "Recruit";
        public const string Resourceful = "Resourceful";
        public const string SecretShopper = "Secret Shopper";
        public const string SurvivaloftheFittest = "Survival of the Fittest";
        public const string Survivor = "Survivor";
        public const string TheBeginning = "The Beginning";
        public const string TheBestDefense = "The Best Defense";
        public const string Tutorial = "Tutorial";
        public const string UndeadDestroyer = "Undead Destroyer";
        public const string UndeadObliterator = "Undead Obliterator";
        public const string UndeadSlayer = "Undead Slayer";
        public const string Unstoppable = "Unstoppable";
    }
    //Stats

    private int m_nAllKills = 0;
    /// <summary>
    /// All counters start at 0, and GetStatValue reads them by StatType id.
    /// </summary>
    private int m_nScenariosCleared = 0;
    private int m_nScenariosFailed = 0;
    private int m_nZombieKills = 0;
    private int m_nBruteKills = 0;
    private int m_nHoundKills = 0;
    private int m_nMonstrosityKills = 0;
    private int m_nTotalFire = 0;
    private int m_nTotalFireHit = 0;
    private int m_nTotalFireMiss = 0;
    private int m_nHealUsed = 0;
    private int m_nPuzzleUsed = 0;
    private int m_nTotalDeaths = 0;
    private int m_nTutorialClear = 0;
    private int m_nOutbreakClear = 0;
    private int m_nChasmalClear = 0;
    private int m_nMiasmaClear = 0;
    private int m_nEnkindleClear = 0;
    private int m_nNormalClears = 0;
    private int m_nHardClears = 0;
    private int m_nNightmareClears = 0;
    private int m_nBiohazardClears = 0;
    private int m_nPacifismClears = 0;
    private int m_nTotalCritical = 0;
    private int m_nAllScnClear = 0;
    private int m_nMaxWave = 0;
    private int m_nBarBuilt = 0;
    private int m_nOnBuy = 0;


    //For build cert purposes
    private bool debugAward = false;



    //create any object references we need here.
    public Rewired.Player rwPlayer;

    private OutbreakTitleScreen outbreakTitleScreen;


    /// <summary>
    /// Display metadata for the statistics: each Stat_t pairs a StatType id with a name and a
    /// description. The array order is independent of GetStatValue, which switches on the id
    /// instead of using a position.
    /// </summary>
    public Stat_t[] m_Stats = new Stat_t[]{
            new Stat_t(StatType.STAT_SCENARIOS_CLEARED, "Scenarios Cleared", "Clears of non-tutorial scenarios."),
            new Stat_t(StatType.STAT_SCENARIOS_FAILED, "Scenarios Failed", "Failures across non-tutorial scenarios."),
            new Stat_t(StatType.STAT_TOTAL_DEATHS, "Deaths", "Times the player has died."),
            new Stat_t(StatType.STAT_TOTAL_KILLS, "Total Kills", "Kills across all enemy types."),
            new Stat_t(StatType.STAT_TOTAL_ZOMBIE_KILLS, "Zombie Kills", "Kills across all basic zombie types."),
            new Stat_t(StatType.STAT_TOTAL_BRUTE_KILLS, "Brute Kills", "Kills across all brute types."),
            new Stat_t(StatType.STAT_TOTAL_SHOTS_FIRED, "Total Attacks", "Attacks across melee and ranged weapons."),
            new Stat_t(StatType.STAT_TOTAL_SHOTS_HIT, "Successful Hits", "Attacks that landed on enemies."),
            new Stat_t(StatType.STAT_TOTAL_SHOTS_MISSED, "Missed Hits", "Attacks that didn't hit an enemy."),
            new Stat_t(StatType.STAT_TOTAL_CRITICAL, "Critical Hits", "Critical hits on an enemy."),
            new Stat_t(StatType.STAT_TOTAL_HEAL_USED, "Heals", "Healing items across all types used."),
            new Stat_t(StatType.STAT_TOTAL_PUZZLE_USED, "Puzzles Solved", "Puzzles of any type solved."),
            new Stat_t(StatType.STAT_TUTORIAL_CLEARS, "Tutorial Clears", "Clears of the Tutorial scenario."),
            new Stat_t(StatType.STAT_OUTBREAK_CLEARS, "Outbreak Clears", "Clears of the Outbreak scenario."),
            new Stat_t(StatType.STAT_NORMAL_CLEARS, "Normal Clears", "Non-tutorial clears on Normal difficulty."),
            new Stat_t(StatType.STAT_HARD_CLEARS, "Hard Clears", "Non-tutorial clears on Hard difficulty."),
            new Stat_t(StatType.STAT_BIOHAZARD_CLEARS, "Biohazard Clears", "Non-tutorial clears on Biohazard difficulty."),
            new Stat_t(StatType.STAT_NIGHTMARE_CLEARS, "Nightmare Clears", "Non-tutorial clears on Nightmare difficulty."),
            new Stat_t(StatType.STAT_ONSLAUGHT_MAX_WAVE, "Max Onslaught Wave", "Highest Onslaught wave survived on any map.")

        };

    /// <summary>
    /// The index in this array is the id used by GetAchName, GetAchDesc and GetAchUnlocked. It
    /// holds 39 entries, so valid ids run from 0 to 38, and inserting an entry shifts every later
    /// id.
    /// </summary>
    private XboxAchievement_t[] m_Achievements = new XboxAchievement_t[]{
            new XboxAchievement_t( XboxAchievements.FirstKill, "First Kill", "Defeated your first undead threat." ),
            new XboxAchievement_t( XboxAchievements.UndeadSlayer, "Undead Slayer", "Defeated 20 undead threats." ),
            new XboxAchievement_t( XboxAchievements.UndeadDestroyer, "Undead Destroyer", "Defeated 100 undead threats." ),
            new XboxAchievement_t( XboxAchievements.UndeadObliterator, "Undead Obliterator", "Defeated 1000 undead threats." ),
            new XboxAchievement_t( XboxAchievements.Marksman, "Marksman", "Land 10 critical hits." ),
            new XboxAchievement_t( XboxAchievements.CoreConcept, "Core Concept", "You failed to survive." ),
            new XboxAchievement_t( XboxAchievements.Nutritionist, "Nutritionist", "Healed yourself." ),
            new XboxAchievement_t( XboxAchievements.Arborist, "Arborist", "Healed yourself 20 times." ),
            new XboxAchievement_t( XboxAchievements.Botanist, "Botanist", "Healed yourself 200 times." ),
            new XboxAchievement_t( XboxAchievements.Puzzler, "Puzzler", "Successfully overcame a puzzle." ),
            new XboxAchievement_t( XboxAchievements.MasterofUnlocking, "Master of Unlocking", "Solved 100 puzzles." ),
            new XboxAchievement_t( XboxAchievements.TheBestDefense, "The Best Defense", "Constructed your first barricade." ),
            new XboxAchievement_t( XboxAchievements.Carpenter, "Carpenter", "Constructed 10 barricades." ),
            new XboxAchievement_t( XboxAchievements.Craftsman, "Craftsman", "Constructed 50 barricades." ),
            new XboxAchievement_t( XboxAchievements.Artisan, "Artisan", "Constructed 100 barricades." ),
            new XboxAchievement_t( XboxAchievements.TheBeginning, "The Beginning", "Cleared your first scenario!" ),
            new XboxAchievement_t( XboxAchievements.NowWereTalking, "Now We're Talking", "Cleared 10 scenarios." ),
            new XboxAchievement_t( XboxAchievements.SurvivaloftheFittest, "Survival of the Fittest", "Cleared 100 scenarios." ),
            new XboxAchievement_t( XboxAchievements.Tutorial, "Tutorial", "Cleared the Tutorial scenario." ),
            new XboxAchievement_t( XboxAchievements.Outbreak, "Outbreak", "Cleared the Outbreak scenario." ),
            new XboxAchievement_t( XboxAchievements.Chasmal, "Chasmal", "Cleared the Chasmal scenario." ),
            new XboxAchievement_t( XboxAchievements.Miasma, "Miasma", "Cleared the Miasma scenario." ),
            new XboxAchievement_t( XboxAchievements.Enkindle, "Enkindle", "Cleared the Enkindle scenario." ),
            new XboxAchievement_t( XboxAchievements.BrightFuture, "Bright Future", "Cleared all campaign scenarios." ),
            new XboxAchievement_t( XboxAchievements.Recruit, "Recruit", "Survived 5 scenarios on Normal Difficulty." ),
            new XboxAchievement_t( XboxAchievements.Survivor, "Survivor", "Survived 3 scenarios on Hard Difficulty." ),
            new XboxAchievement_t( XboxAchievements.Hero, "Hero", "Survived a scenario on Biohazard Difficulty." ),
            new XboxAchievement_t( XboxAchievements.Pacifist, "Pacifist", "Survived a scenario on Hard or Biohazard Difficulty with one or fewer kills."),
            new XboxAchievement_t( XboxAchievements.FirstWave, "First Wave", "Cleared a wave in Onslaught." ),
            new XboxAchievement_t( XboxAchievements.Intrepid, "Intrepid", "Survived the first five waves in Onslaught." ),
            new XboxAchievement_t( XboxAchievements.Enduring, "Enduring", "Survived the first ten waves in Onslaught." ),
            new XboxAchievement_t( XboxAchievements.Resourceful, "Resourceful", "Survived the first fifteen waves in Onslaught." ),
            new XboxAchievement_t( XboxAchievements.Prepared, "Prepared", "Survived the first twenty waves in Onslaught." ),
            new XboxAchievement_t( XboxAchievements.Hardened, "Hardened", "Survived the first twenty five waves in Onslaught." ),
            new XboxAchievement_t( XboxAchievements.Unstoppable, "Unstoppable", "Survived the thirtieth wave in Onslaught." ),
            new XboxAchievement_t( XboxAchievements.Consumer, "Consumer", "Purchased a piece of equipment in Onslaught." ),
            new XboxAchievement_t( XboxAchievements.BargainHunter, "Bargain Hunter", "Purchased 20 pieces of equipment in Onslaught." ),
            new XboxAchievement_t( XboxAchievements.SecretShopper, "Secret Shopper", "Purchased 100 pieces of equipment in Onslaught." ),
            new XboxAchievement_t( XboxAchievements.BlackFriday, "Black Friday", "Purchased 200 pieces of equipment in Onslaught." )

        };

    /// <summary>
    /// Set by the awake coroutine right after it requests the destroy.
    /// </summary>
    public bool awakeDone;

    /// <summary>
    /// Destroy only marks the GameObject for removal at the end of the current frame, so awakeDone
    /// is still set and the object stays reachable until then. The yield ends the first step, and a
    /// coroutine does not resume once its host object is destroyed.
    /// </summary>
    IEnumerator XBLServicesAwakeCoroutine()
    {
        Destroy(gameObject);
        awakeDone = true;
        yield return null;
    }

    void Awake()
    {

        // StartCoroutine runs the coroutine up to its first yield immediately, so both Destroy and
        // the awakeDone assignment happen inside this Awake call.
        StartCoroutine(XBLServicesAwakeCoroutine());
    }

    public void Update()
    {
    }

    /// <summary>
    /// Matches the SceneManager.sceneLoaded callback signature and only writes a log line.
    /// </summary>
    void sceneLoaded(Scene scene, LoadSceneMode loadMode)
    {
        Debug.Log("Finding new main menu entrance");
    }

    /// <summary>
    /// Returns the counter for a StatType id, and any id without a case here returns 0. For
    /// example, GetStatValue(StatType.STAT_ONSLAUGHT_MAX_WAVE) returns m_nMaxWave. The case labels
    /// require the StatType ids to be distinct compile-time constants.
    /// </summary>
    public int GetStatValue(int id)
    {
        int value = 0;

        switch (id)
        {
            // Total kills come from their own counter rather than a sum of the per-enemy counters
            // below.
            case StatType.STAT_TOTAL_KILLS:
                value = m_nAllKills;
                break;
            case StatType.STAT_SCENARIOS_CLEARED:
                value = m_nScenariosCleared;
                break;
            case StatType.STAT_SCENARIOS_FAILED:
                value = m_nScenariosFailed;
                break;
            case StatType.STAT_TOTAL_ZOMBIE_KILLS:
                value = m_nZombieKills;
                break;
            case StatType.STAT_TOTAL_BRUTE_KILLS:
                value = m_nBruteKills;
                break;
            case StatType.STAT_TOTAL_SHOTS_FIRED:
                value = m_nTotalFire;
                break;
            case StatType.STAT_TOTAL_SHOTS_HIT:
                value = m_nTotalFireHit;
                break;
            case StatType.STAT_TOTAL_SHOTS_MISSED:
                value = m_nTotalFireMiss;
                break;
            case StatType.STAT_TOTAL_HEAL_USED:
                value = m_nHealUsed;
                break;
            case StatType.STAT_TOTAL_PUZZLE_USED:
                value = m_nPuzzleUsed;
                break;
            case StatType.STAT_TOTAL_DEATHS:
                value = m_nTotalDeaths;
                break;
            case StatType.STAT_TUTORIAL_CLEARS:
                value = m_nTutorialClear;
                break;
            case StatType.STAT_OUTBREAK_CLEARS:
                value = m_nOutbreakClear;
                break;
            case StatType.STAT_NORMAL_CLEARS:
                value = m_nNormalClears;
                break;
            case StatType.STAT_HARD_CLEARS:
                value = m_nHardClears;
                break;
            case StatType.STAT_NIGHTMARE_CLEARS:
                value = m_nNightmareClears;
                break;
            case StatType.STAT_BIOHAZARD_CLEARS:
                value = m_nBiohazardClears;
                break;
            case StatType.STAT_TOTAL_CRITICAL:
                value = m_nTotalCritical;
                break;
            case StatType.STAT_ONSLAUGHT_MAX_WAVE:
                value = m_nMaxWave;
                break;
        }
        return value;
    }

    /// <summary>
    /// Returns 39 with the array as declared.
    /// </summary>
    public int  GetAchCount()
    {
        return m_Achievements.Length;
    }

    /// <summary>
    /// Out-of-range ids return null instead of throwing: GetAchName(0) returns "First Kill" and
    /// GetAchName(39) returns null.
    /// </summary>
    public string GetAchName(int id)
    {
        // The negative check matters because indexing the array with a negative id would throw
        // IndexOutOfRangeException.
        if (id < 0 || id >= m_Achievements.Length)
            return null;

        return m_Achievements[id].m_strName;
    }

    /// <summary>
    /// Uses the same bounds as GetAchName; GetAchDesc(4) returns "Land 10 critical hits.".
    /// </summary>
    public string GetAchDesc(int id)
    {
        if (id < 0 || id >= m_Achievements.Length)
            return null;

        return m_Achievements[id].m_strDescription;
    }

    /// <summary>
    /// Out-of-range ids report false, the same as a locked achievement, so callers cannot tell the
    /// two cases apart.
    /// </summary>
    public bool GetAchUnlocked(int id)
    {
        if (id < 0 || id >= m_Achievements.Length)
            return false;

        return m_Achievements[id].m_bAchieved;
    }
} //---( end of class )---
