/*
 * Keeps a single serialisable snapshot of a play session, survives scene changes, and moves that
 * snapshot between live scene objects and a JSON file. UpdateGSMOnGameState copies health, poison
 * state and inventory from components found in the scene into gsm. SaveGamePermenant calls it and
 * writes gsm to save.dat, while LoadGamePermenant replaces gsm from that file. On each scene load
 * outside the menu scenes, the name lists in gsm are replayed: named objects are destroyed, combo
 * locks opened and doors unlocked. gsm is a public field that other code reads and writes
 * directly.
 */
using System.Collections.Generic;
using UnityEngine;

using System;
using System.IO;

using Opsive.UltimateCharacterController.Character;
using Opsive.UltimateCharacterController.Traits;
using Opsive.UltimateCharacterController.Traits.Damage;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class OutbreakGameStateManager : MonoBehaviour
{
    /// <summary>
    /// One inventory slot as stored; the defaults, type -1 and capacity 0, are the values written
    /// for an empty slot.
    /// </summary>
    [Serializable]
    public class InventorySlotState
    {
        public int type = -1;
        public int capacity = 0;
    }


    /// <summary>
    /// Plain data class that JsonUtility turns to and from JSON; only its public serialisable
    /// fields reach save.dat.
    /// </summary>
    [Serializable]
    public class GameStateManager
    {
        public float playerHealth = 100f;
        public bool isPlayerPoisoned = false;
        public bool safeToRetryOnDeath = false;
        public bool gameIsLoading = false;

        public int inventorySize = 4;
        public int equippedSlot = -1;
        public List<InventorySlotState> inventorySlots = new List<InventorySlotState>();
        public List<InventorySlotState> storageInventorySlots = new List<InventorySlotState>();

        public List<string> forceObjDestroy = new List<string>();
        public List<string> forceComboLockSolve = new List<string>();
        public List<string> forceDoorSolve = new List<string>();

        public string spawnScene = "";
        public Vector3 spawnPoint = Vector3.zero;
        public Vector3 faceDir = Vector3.zero;

        public List<string> enemyHealthKey = new List<string>();
        public List<float> enemyHealthValue = new List<float>();

        public List<string> itemCapacityKey = new List<string>();
        public List<int> itemCapacityValue = new List<int>();

        // 26 notes in the game
        public List<bool> notesFound = new List<bool>();

        /// <summary>
        /// Marked NonSerialized, so JsonUtility leaves it out of save.dat.
        /// </summary>
        [NonSerialized]
        public System.DateTime timeAtStart = DateTime.MinValue;

        public int shotsFired = 0;
        public long enemiesKilled = 0;
        public long timesHealed = 0;
        public long puzzlesSolved = 0;

        public bool doesSaveGameExist = false;


        /// <summary>
        /// Runs ResetAllData so a new instance starts with 26 note flags rather than the empty list
        /// from the field initialiser.
        /// </summary>
        public GameStateManager()
        {
            ResetAllData();
        }

        /// <summary>
        /// Clean up all data related to the current game.  This will reset the game.
        /// </summary>
        public void ResetGameData()
        {
            // Resets per-run values only; spawnScene, spawnPoint, faceDir, safeToRetryOnDeath,
            // gameIsLoading and doesSaveGameExist keep their values.
            playerHealth = 100;
            isPlayerPoisoned = false;

            inventorySize = 4;
            equippedSlot = -1;

            // Fresh lists are assigned rather than cleared, so a list a caller took from the old
            // fields keeps its contents.
            inventorySlots = new List<InventorySlotState>();
            storageInventorySlots = new List<InventorySlotState>();

            forceObjDestroy = new List<string>();
            forceComboLockSolve = new List<string>();
            forceDoorSolve = new List<string>();

            enemyHealthKey = new List<string>();
            enemyHealthValue = new List<float>();
            itemCapacityKey = new List<string>();
            itemCapacityValue = new List<int>();

            // 26 notes in the game
            notesFound = new List<bool>();
            for (int i = 0; i < 26; ++i)
            {
                if (i == 0)
                    notesFound.Add(true); // note 0 is the starting note
                else
                    notesFound.Add(false);
            }

            shotsFired = 0;
            enemiesKilled = 0;
            timesHealed = 0;
            puzzlesSolved = 0;

            // Game specific
            timeAtStart = DateTime.MinValue;
        }

        /// <summary>
        /// Complete wipe of the GameStateManager; we're starting fresh
        /// </summary>
        public void ResetAllData()
        {
            // Clears the per-run data first, then the spawn and loading fields; doesSaveGameExist
            // is still left as it was.
            ResetGameData();

            safeToRetryOnDeath = false;
            spawnScene = "";
            spawnPoint = Vector3.zero;
            faceDir = Vector3.zero;
            gameIsLoading = false;
        }
    };

    /// <summary>
    /// Replaced wholesale by LoadGamePermenant and ClearGameStateManager, so code holding an older
    /// reference to gsm will not see later changes.
    /// </summary>
    public GameStateManager gsm = new GameStateManager();

    /// <summary>
    /// DontDestroyOnLoad keeps this component and gsm alive across scene loads; the sceneLoaded
    /// handler is removed again in OnDestroy.
    /// </summary>
    void Awake()
    {
        // Persist GameStateManager
        DontDestroyOnLoad(this.gameObject);
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    /// <summary>
    /// Update the GameStateManager with data from the current level.  GSM is used to save data.
    /// </summary>
    /// <returns>bool Whether or not the update was successful</returns>
    public bool UpdateGSMOnGameState()
    {
        // Don't run in main menus
        if (SceneManager.GetActiveScene().name == "Initial" ||
            SceneManager.GetActiveScene().name == "TitleScreen")
        {
            return false;
        }


        // Each lookup below can fail and return false, but fields copied before the failure stay
        // written; for example, if no OutbreakPlayer is found, playerHealth is already updated and
        // the inventory is not.
        GameObject player = GameObject.Find("Gwen");
        CharacterHealth playerHealth = player != null ? player.GetComponent<CharacterHealth>() : null;
        if (playerHealth == null)
        {
            return false;
        }
        gsm.playerHealth = playerHealth.HealthValue;

        OutbreakPlayer op = GameObject.FindObjectOfType<OutbreakPlayer>();
        if (op == null)
        {
            return false;
        }
        gsm.isPlayerPoisoned = op.isPoisoned;

        OutbreakInventoryManager im = GameObject.FindObjectOfType<OutbreakInventoryManager>();
        if (im == null)
        {
            return false;
        }
        gsm.inventorySize = im.inventorySize;
        gsm.equippedSlot = im.equippedSlot;

        // New lists are assigned before filling, so the stored slots never mix with an earlier
        // snapshot.
        gsm.inventorySlots = new List<InventorySlotState>();
        gsm.storageInventorySlots = new List<InventorySlotState>();

        // Always writes 16 slots. Indices at or above inventorySize are stored as empty; with
        // inventorySize 4, slots 4 to 15 get type -1 and capacity 0. im.inventorySlots must hold
        // at least that many entries below 16.
        for (int i = 0; i < 16; ++i)
        {
            InventorySlotState iss = new InventorySlotState();
            if (i >= gsm.inventorySize)
            {
                iss.type = -1;
                iss.capacity = 0;
            }
            else
            {
                iss.type = im.inventorySlots[i].type;
                iss.capacity = im.inventorySlots[i].capacity;
            }
            gsm.inventorySlots.Add(iss);
        }

        // Copies exactly 63 storage slots regardless of inventorySize; im.storageInventorySlots
        // must hold at least 63 entries.
        for (int i = 0; i < 63; ++i)
        {
            InventorySlotState iss = new InventorySlotState();
            iss.type = im.storageInventorySlots[i].type;
            iss.capacity = im.storageInventorySlots[i].capacity;
            gsm.storageInventorySlots.Add(iss);
        }

        return true;
    }

    /// <summary>
    /// Serialize the GameStateManager as JSON to save.dat in the persistent data path.
    /// </summary>
    /// <returns>bool Whether or not the save was a success</returns>
    public bool SaveGamePermenant()
    {
        // Ensure all data is updated from the current level before saving GSM
        UpdateGSMOnGameState();

        // The same path is built in DoesSaveGameExist and LoadGamePermenant; all three must agree
        // on the file name.
        string path = Application.persistentDataPath + "/save.dat";
        string json = JsonUtility.ToJson(this.gsm);
        // WriteAllText replaces any earlier save; an IO failure throws rather than returning
        // false.
        File.WriteAllText(path, json);
        Debug.Log("Saved: " + path);
        // Set after ToJson, so the file holds the flag as it was before this call;
        // LoadGamePermenant sets it to true again when reading the file.
        gsm.safeToRetryOnDeath = true;
        return true;
    }

    /// <summary>
    /// Checks only that save.dat exists, not that it parses; gsm.doesSaveGameExist is not touched.
    /// </summary>
    public bool DoesSaveGameExist()
    {
        string path = Application.persistentDataPath + "/save.dat";
        if (File.Exists(path))
        {
            return true;
        }
        return false;
    }

    public bool LoadGamePermenant()
    {
        string path = Application.persistentDataPath + "/save.dat";
        if (File.Exists(path))
        {
            string json = File.ReadAllText(path);
            gsm = JsonUtility.FromJson<GameStateManager>(json);
            // Both flags are forced after parsing, so whatever the file stored for them is
            // overridden.
            gsm.safeToRetryOnDeath = true;
            gsm.gameIsLoading = true;
        }
        else
        {
            // Without a file gsm starts fresh and the method still returns true, so the result
            // cannot tell the two cases apart; DoesSaveGameExist can.
            gsm = new GameStateManager();
            gsm.safeToRetryOnDeath = false;
            gsm.gameIsLoading = false;
        }
        return true;
    }

    public void ClearGameStateManager()
    {
        // A new instance runs ResetAllData, giving 26 note flags, empty lists and zero counters,
        // with doesSaveGameExist back at false.
        gsm = new GameStateManager();
    }

    /// <summary>
    /// Checks the active scene's name rather than the scene argument; Onslaught is skipped here as
    /// well, unlike in UpdateGSMOnGameState.
    /// </summary>
    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        // Don't run in main menus
        if (SceneManager.GetActiveScene().name == "Initial" ||
            SceneManager.GetActiveScene().name == "TitleScreen" ||
            SceneManager.GetActiveScene().name == "Onslaught")
        {
            if (Debug.isDebugBuild)
            {
                Debug.Log("No onscene loading in the main menus.");
            }
            return;
        }

        if (gsm == null)
        {
            if (Debug.isDebugBuild)
            {
                Debug.Log("GSM isn't enabled...");
            }
            return;
        }

        // Destroy any objects that need to be destroyed (enemies ect)
        for (int i = 0; i < gsm.forceObjDestroy.Count; ++i)
        {
            // GameObject.Find matches by name and only finds active objects, so a name that is
            // absent or inactive is skipped silently.
            GameObject t = GameObject.Find(gsm.forceObjDestroy[i]);
            if (t != null)
            {
                GameObject.Destroy(t);
            }
        }

        // Solve any mini-puzzles that need to be solved
        ComboManager cm = GameObject.FindObjectOfType<ComboManager>();
        // Combo locks are opened only when the scene has a ComboManager; otherwise the whole list
        // is ignored, while the doors below need no manager.
        if (cm != null)
        {
            for (int i = 0; i < gsm.forceComboLockSolve.Count; ++i)
            {
                GameObject t = GameObject.Find(gsm.forceComboLockSolve[i]);
                if (t != null)
                {
                    OutbreakComboLock ocl = t.GetComponent<OutbreakComboLock>();
                    if (ocl != null)
                    {
                        cm.UnlockSpecific(ocl);
                    }
                }
            }
        }

        for (int i = 0; i < gsm.forceDoorSolve.Count; ++i)
        {
            GameObject t = GameObject.Find(gsm.forceDoorSolve[i]);
            if (t != null)
            {
                OutbreakDoor od = t.GetComponent<OutbreakDoor>();
                if (od != null)
                {
                    // Each listed door with an OutbreakDoor component is unlocked on every scene
                    // load that contains it.
                    od.Unlock();
                }
            }
        }
    }

    /// <summary>
    /// Unregister scene loaded event
    /// </summary>
    void OnDestroy()
    {
        // Matches the subscription in Awake so a destroyed instance is not called on later loads.
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    #region For DLC

    public void SaveGame()
    {
        return;
    }

    public GameStateManager LoadGame( bool apply = false )
    {
        return null;
    }

    #endregion

    #region For Xbox
    public void XboxOneLoadGameCallback(GameStateManager data)
    {
    }

    public bool DoesSaveGameExistXbox()
    {
        // In the Onslaught scene this reports true without looking at gsm; elsewhere it reads the
        // stored flag, not the file on disk.
        if (SceneManager.GetActiveScene().name == "Onslaught")
            return true;

        return gsm.doesSaveGameExist;
    }
    #endregion
}
