/*
 * Runs a survival mode that spawns a set number of enemies out of sight, tracks which are still
 * alive, shows the kill count and ends the level once all are dead. Awake gathers scene managers
 * and the tagged spawn points, shuffles the points once and starts OnslaughtSpawnLogic, while
 * Start hands out a starting kit picked by difficulty. The spawn loop alternates ForceEnemyCull,
 * which prunes dead entries and writes the kill count to the state manager and UI, with
 * SpawnEnemy, which picks an enemy pool and speed boost from the fraction already spawned.
 * spawnCount and livingEnemies are the state both read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Opsive.UltimateCharacterController.Character;
using Opsive.UltimateCharacterController.Traits;
using UnityEngine;
using UnityEngine.SceneManagement;

public class OnslaughtGameManager : MonoBehaviour
{
    /// <summary>
    /// Ids used in the per-intensity arrays set in the inspector; SpawnEnemy maps each one to a
    /// prefab name under Resources.
    /// </summary>
    public static class EnemyTypes
    {
        public const int BasicZombie = 0;
        public const int BasicReptile = 1;
        public const int BasicBrute = 2;
        public const int BasicFireZombie = 3;
        public const int BasicFireReptile = 4;
        public const int BasicFireBrute = 5;
        public const int BasicZombie2 = 6;
        public const int BasicFireZombie2 = 7;
        public const int BasicZombie3 = 8;
        public const int BasicFireZombie3 = 9;
        public const int BasicEnforcer = 10;
        public const int BasicFireEnforcer = 11;
    }

    /// <summary>
    /// Ranks chosen by SpawnEnemy from the spawned fraction; Medium and High also raise the new
    /// enemy's motor acceleration.
    /// </summary>
    public static class OnslaughtIntensity
    {
        public const int Low = 0;
        public const int Medium = 1;
        public const int High = 2;
    }

    public int maxSpawns = 100;
    /// <summary>
    /// While livingEnemies holds this many, the spawn loop skips spawning but keeps culling and
    /// waiting.
    /// </summary>
    public int maxConcurrentLivingEnemies = 7;

    public int[] lowIntensityEnemyTypes;
    public int[] mediumIntensityEnemyTypes;
    public int[] highIntensityEnemyTypes;

    /// <summary>
    /// Every enemy spawned here stays in this list until ForceEnemyCull finds its health at zero or
    /// below.
    /// </summary>
    List<CharacterHealth> livingEnemies = new List<CharacterHealth>();

    Camera mainCamera;

    GameObject[] enemySpawnPoints;
    int spawnCount = 0;

    OutbreakInspectManager inspectManager;
    OutbreakInventoryManager inventoryManager;
    OutbreakGameStateManager gsm;

    void Awake()
    {
        mainCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
        uiManager = FindObjectOfType<OutbreakUIManager>();
        inspectManager = FindObjectOfType<OutbreakInspectManager>();
        inventoryManager = FindObjectOfType<OutbreakInventoryManager>();
        gsm = FindObjectOfType<OutbreakGameStateManager>();
        enemySpawnPoints = GameObject.FindGameObjectsWithTag("Enemy Spawn");

        // randomize spawn points
        System.Random rnd = new System.Random();
        // Orders by a fresh random key per point, a one-time shuffle; SpawnEnemy then walks this
        // order in a cycle from spawnPointIndex.
        enemySpawnPoints = enemySpawnPoints.OrderBy(x => rnd.Next()).ToArray();

        // Started from Awake, so the coroutine's first message shows before Start runs and its 20
        // second wait begins at load.
        StartCoroutine(OnslaughtSpawnLogic());
    }

    void Start()
    {
        if (SceneManager.GetActiveScene().name == "Onslaught")
        {
            // Defaults to 1 when unset. Level 3 gives a lean kit, 4 a large one, and any other
            // value the standard kit. The amount not distributed is not used.
            int difficulty = PlayerPrefs.GetInt("DifficultyLevel", 1);

            int amountNotDistributed = 0;

            if(difficulty == 3)
            {
                inventoryManager.AddItemToInventory(0, 15, out amountNotDistributed);

                inventoryManager.AddItemToInventory(9, 1, out amountNotDistributed);

                inventoryManager.AddItemToStorage(11, 1, out amountNotDistributed);
            }
            else if(difficulty == 4)
            {
                // Set before any item is added, so every add below sees the larger inventory.
                inventoryManager.inventorySize = 14;

                inventoryManager.AddItemToInventory(0, 15, out amountNotDistributed);
                inventoryManager.AddItemToInventory(1, 30, out amountNotDistributed);
                inventoryManager.AddItemToInventory(1, 30, out amountNotDistributed);
                inventoryManager.AddItemToInventory(1, 30, out amountNotDistributed);

                inventoryManager.AddItemToStorage(1, 30, out amountNotDistributed);
                inventoryManager.AddItemToStorage(1, 30, out amountNotDistributed);

                inventoryManager.AddItemToStorage(4, 12, out amountNotDistributed);
                inventoryManager.AddItemToStorage(4, 12, out amountNotDistributed);

                inventoryManager.AddItemToStorage(6, 60, out amountNotDistributed);
                inventoryManager.AddItemToStorage(6, 60, out amountNotDistributed);

                inventoryManager.AddItemToStorage(8, 6, out amountNotDistributed);
                inventoryManager.AddItemToStorage(8, 6, out amountNotDistributed);

                inventoryManager.AddItemToStorage(19, 6, out amountNotDistributed);
                inventoryManager.AddItemToStorage(19, 6, out amountNotDistributed);
                inventoryManager.AddItemToStorage(19, 6, out amountNotDistributed);
                inventoryManager.AddItemToStorage(19, 6, out amountNotDistributed);

                inventoryManager.AddItemToStorage(2, 1, out amountNotDistributed);
                inventoryManager.AddItemToStorage(2, 1, out amountNotDistributed);
                inventoryManager.AddItemToStorage(2, 1, out amountNotDistributed);
                inventoryManager.AddItemToStorage(2, 1, out amountNotDistributed);
                inventoryManager.AddItemToStorage(2, 1, out amountNotDistributed);

                inventoryManager.AddItemToStorage(10, 1, out amountNotDistributed);
                inventoryManager.AddItemToStorage(10, 1, out amountNotDistributed);
                inventoryManager.AddItemToStorage(10, 1, out amountNotDistributed);
                inventoryManager.AddItemToStorage(10, 1, out amountNotDistributed);
                inventoryManager.AddItemToStorage(10, 1, out amountNotDistributed);

                inventoryManager.AddItemToStorage(11, 1, out amountNotDistributed);
                inventoryManager.AddItemToStorage(11, 1, out amountNotDistributed);
                inventoryManager.AddItemToStorage(11, 1, out amountNotDistributed);
                inventoryManager.AddItemToStorage(11, 1, out amountNotDistributed);
                inventoryManager.AddItemToStorage(11, 1, out amountNotDistributed);

                inventoryManager.AddItemToStorage(12, 1, out amountNotDistributed);
                inventoryManager.AddItemToStorage(12, 1, out amountNotDistributed);

                inventoryManager.AddItemToStorage(14, 1, out amountNotDistributed);
                inventoryManager.AddItemToStorage(14, 1, out amountNotDistributed);
            }
            else
            {
                inventoryManager.AddItemToInventory(0, 15, out amountNotDistributed);


                inventoryManager.AddItemToInventory(1, 30, out amountNotDistributed);

                inventoryManager.AddItemToInventory(9, 1, out amountNotDistributed);

                inventoryManager.AddItemToStorage(2, 1, out amountNotDistributed);

                inventoryManager.AddItemToStorage(10, 1, out amountNotDistributed);
                inventoryManager.AddItemToStorage(11, 1, out amountNotDistributed);
            }

        }

        // Shows 0 kills at the start when the OnslaughtMode preference is 1; ForceEnemyCull
        // rewrites the same text later.
        if(PlayerPrefs.GetInt("OnslaughtMode", 0) == 1)
        {
            uiManager.ingameMenuManager.gameInfoText.text = "<color=orange>Onslaught Mode</color>\nEnemies Killed: 0/" + maxSpawns;
        }
    }

    IEnumerator OnslaughtSpawnLogic()
    {
        inspectManager.DisplayTextDirect(4f, "Prepare for the onslaught...");

        yield return new WaitForSeconds(20f);

        inspectManager.DisplayTextDirect(4f, "They have arrived...");
        
        // Runs until every spawn has been used and every tracked enemy has died, so the last phase
        // only culls and waits.
        while (spawnCount < maxSpawns || livingEnemies.Count > 0)
        {
            ForceEnemyCull();

            if (spawnCount < maxSpawns && livingEnemies.Count < maxConcurrentLivingEnemies)
            {
                SpawnEnemy();
            }

            // Pace tightens with progress: with maxSpawns 100, spawnCount 30 gives 0.3 and 4
            // waits, 45 gives 3 and 70 gives 2; each wait lasts 1 to 2 seconds, so a cycle takes 4
            // to 8, 3 to 6 or 2 to 4 seconds.
            float spawnPct = (float)spawnCount / maxSpawns;

            int waitCycles = 4;

            if(spawnPct <= 0.3f)
            {
                waitCycles = 4;
            }
            else if(spawnPct <= 0.6f)
            {
                waitCycles = 3;
            }
            else
            {
                waitCycles = 2;
            }

            for(int i = 0; i < waitCycles; i ++)
            {
                ForceEnemyCull();
                // Stops waiting once the last enemy has been culled, so the end-of-level step
                // follows without a further pause.
                if (spawnCount < maxSpawns || livingEnemies.Count > 0)
                {
                    yield return new WaitForSeconds(UnityEngine.Random.Range(1f, 2f));
                }
            }
                
        }

        // With quitGameOnSuccess set, the fader loads OnslaughtEnd and this object is switched
        // off; otherwise the coroutine just ends.
        if (quitGameOnSuccess)
        {
            FindObjectOfType<OutbreakUIManager>().uiFader.LoadLevel("OnslaughtEnd", false);
            this.gameObject.SetActive(false);
        }
    }

  public bool quitGameOnSuccess = true;

    public void ForceEnemyCull()
    {
        // Dead entries are gathered first and removed afterwards, since a List cannot be changed
        // while foreach walks it.
        List<CharacterHealth> deadZombies = new List<CharacterHealth>();

        foreach (var e in livingEnemies)
        {
            if (e == null) continue;
            if (e.HealthValue <= 0)
            {
                deadZombies.Add(e);
                if (Debug.isDebugBuild)
                {
                    Debug.Log("Removing dead enemy from Onslaught list");
                }
            }

        }

        for (int i = 0; i < deadZombies.Count; i++)
        {
            if (livingEnemies.Contains(deadZombies[i]))
            {
                livingEnemies.Remove(deadZombies[i]);
            }
        }

        // For example, 40 spawned with 6 alive gives 34 killed.
        int killed = spawnCount - livingEnemies.Count;
        // The results page (OnslaughtEnd) reads the kills from the state manager.
        gsm.gsm.enemiesKilled = killed;
        // Shows the same count written to the state manager, over maxSpawns, for example Enemies
        // Killed: 34/100.
        uiManager.ingameMenuManager.gameInfoText.text = "<color=orange>Onslaught Mode</color>\nEnemies Killed: " + killed + "/" + maxSpawns;
    }

    public void SpawnEnemy()
    {
        // Uses the same thresholds as the wait pacing: up to 0.3 draws from the low pool, up to
        // 0.6 the medium pool, above that the high pool; with maxSpawns 100 the 31st spawn
        // (spawnCount 30, 0.3) is still low and the 32nd is medium.
        float spawnPct = (float)spawnCount / maxSpawns;
        

        if (Debug.isDebugBuild)
        {
            Debug.Log("Onslaught Intensity Pct: " + spawnPct);
        }

        int[] enemies = null;
        int intensityType = OnslaughtIntensity.Low;

        if(spawnPct <= 0.3f)
        {
            enemies = lowIntensityEnemyTypes;
            intensityType = OnslaughtIntensity.Low;
        }
        else if(spawnPct <=  0.6f)
        {
            enemies = mediumIntensityEnemyTypes;
            intensityType = OnslaughtIntensity.Medium;
        }
        else
        {
            enemies = highIntensityEnemyTypes;
            intensityType = OnslaughtIntensity.High;
        }


        // get enemy
        int pick = enemies[UnityEngine.Random.Range(0, enemies.Length)];
        // Starts at the BasicZombie prefab, so a picked id that matches none of the checks below
        // still spawns that one.
        string enemyname = "Zombie AC Seek";

        if (pick == EnemyTypes.BasicZombie)
        {
            enemyname = "Zombie AC Seek";
        }
        else if (pick == EnemyTypes.BasicReptile)
        {
            enemyname = "Zombie Reptile Seek";
        }
        else if (pick == EnemyTypes.BasicBrute)
        {
            enemyname = "Zombie Brute Seek";
        }
        else if (pick == EnemyTypes.BasicFireZombie)
        {
            enemyname = "Zombie AC Fire Seek";
        }
        else if (pick == EnemyTypes.BasicFireReptile)
        {
            enemyname = "Zombie Reptile Fire Seek";
        }
        else if (pick == EnemyTypes.BasicFireBrute)
        {
            enemyname = "Zombie Brute Fire Seek";
        }
        else if (pick == EnemyTypes.BasicZombie2)
        {
            enemyname = "Zombie AA Seek";
        }
        else if (pick == EnemyTypes.BasicFireZombie2)
        {
            enemyname = "Zombie AA Fire Seek";
        }
        else if (pick == EnemyTypes.BasicZombie3)
        {
            enemyname = "Zombie AD Seek";
        }
        else if (pick == EnemyTypes.BasicFireZombie3)
        {

            enemyname = "Zombie AD Fire Seek";
        }
        else if (pick == EnemyTypes.BasicEnforcer)
        {
            enemyname = "Zombie Enforcer Seek";
        }
        else if (pick == EnemyTypes.BasicFireEnforcer)
        {
            enemyname = "Zombie Enforcer Fire Seek";
        }

        // get spawnpoint
        Vector3 spawnPos = Vector3.zero;

        // Each pass advances spawnPointIndex by exactly one, whichever branch runs, so the loop
        // tries every point once from where the last spawn left off and leaves the index just past
        // the chosen point.
        for (int i = 0; i < enemySpawnPoints.Length; i++)
        {
            // Viewport x or y outside 0 to 1 means the point lies beyond the screen edges, and z
            // below 0 means it is behind the camera; only such points can be used.
            Vector3 screenPos = mainCamera.WorldToViewportPoint(enemySpawnPoints[spawnPointIndex].transform.position);


            // is off screen?
            if ((screenPos.x < 0 || screenPos.x > 1) || (screenPos.y < 0 || screenPos.y > 1) || screenPos.z < 0)
            {
                // collision sphere check - is anyone too close?
                int layerMask = 1 << LayerMask.NameToLayer("Character");
                // Any collider on the Character layer within 10 units of the point rules it out.
                var collisions = Physics.OverlapSphere(enemySpawnPoints[spawnPointIndex].transform.position, 10f, layerMask);
                if (collisions != null && collisions.Length > 0)
                {
                    if (Debug.isDebugBuild)
                    {
                        Debug.Log("Character too close to spawn point. Can't use!!!");
                    }
                    spawnPointIndex++;

                    if (spawnPointIndex >= enemySpawnPoints.Length)
                    {
                        spawnPointIndex = 0;
                    }
                    continue;
                }

                spawnPos = enemySpawnPoints[spawnPointIndex].transform.position;


                spawnPointIndex++;

                if (spawnPointIndex >= enemySpawnPoints.Length)
                {
                    spawnPointIndex = 0;
                }

                if (Debug.isDebugBuild)
                {
                    Debug.Log("Spawning Enemy at Index: " + spawnPointIndex);
                }
                break;
            }

            spawnPointIndex++;

            if (spawnPointIndex >= enemySpawnPoints.Length)
            {
                spawnPointIndex = 0;
            }

        }

        // Vector3.zero means no point passed both checks; nothing spawns and spawnCount stays put,
        // so the next loop pass tries again.
        if (spawnPos == Vector3.zero)
        {
            return;
        }

        // Loads the prefab by name from Resources on each call and places it unrotated at the
        // chosen point.
        var o = Instantiate(Resources.Load(enemyname, typeof(GameObject)), spawnPos, Quaternion.identity) as GameObject;


        if(intensityType == OnslaughtIntensity.Medium)
        {
            Vector3 motorAcceleration = o.GetComponent<UltimateCharacterLocomotion>().MotorAcceleration;
            // Medium adds 30 percent to each axis, so (10, 0, 10) becomes (13, 0, 13); High adds
            // 60 percent, giving (16, 0, 16).
            motorAcceleration = motorAcceleration + (motorAcceleration * 0.30f);
            o.GetComponent<UltimateCharacterLocomotion>().MotorAcceleration = motorAcceleration;
        }
        else if (intensityType == OnslaughtIntensity.High)
        {
            Vector3 motorAcceleration = o.GetComponent<UltimateCharacterLocomotion>().MotorAcceleration;
            motorAcceleration = motorAcceleration + (motorAcceleration * 0.60f);
            o.GetComponent<UltimateCharacterLocomotion>().MotorAcceleration = motorAcceleration;
        }

        // Tracked and counted only after a successful spawn, which is why kills equal spawnCount
        // minus this list's size.
        livingEnemies.Add(o.GetComponent<CharacterHealth>());
        spawnCount++;
    }

    /// <summary>
    /// Cursor into the shuffled spawn points, kept between calls so successive spawns rotate
    /// through them.
    /// </summary>
    int spawnPointIndex = 0;

    OutbreakUIManager uiManager;
}
