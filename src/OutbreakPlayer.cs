/*
 * Controls the player character's interactions and status. On Start it either restores health,
 * poison state and position from the game state manager when a saved game is loading into its
 * spawn scene, or moves to the scene's default spawn markers and, outside onslaught mode, fills
 * starting storage. Two loops run while health is above zero: a poison loop and a low-health sound
 * loop. Each Action press, when allowed, casts a short forward ray and acts on the hit object's
 * tag, handling notes, inspectables, pickups, locks, doors, storage or save points. Trigger entry
 * handles inspectables that fire on entry, and music swaps.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Rewired;
using UnityEngine.SceneManagement;

using Opsive.UltimateCharacterController.Character.MovementTypes;
using Opsive.UltimateCharacterController.Traits;
using Opsive.UltimateCharacterController.Events;


using Opsive.UltimateCharacterController.Items;
using Opsive.UltimateCharacterController.Inventory;

public class OutbreakPlayer : MonoBehaviour
{
    public OutbreakUIManager outbreakUIManager;

    /// <summary>
    /// Rewired player 0; Update polls it each frame for the Action button.
    /// </summary>
    private Player player;
    private CharacterHealth health;

    /// <summary>
    /// Stays true for the whole of Use, including its trailing frame waits, so repeated Action
    /// presses cannot start overlapping uses.
    /// </summary>
    private bool isUsing;

    public bool isPoisoned;

    /// <summary>
    /// Updated through the OnEnableGameplayInput event; while false, Action presses are ignored.
    /// </summary>
    private bool isInputEnabled = true;

    private OutbreakMusicManager musicManager;

    public GameObject fireEffectDLC;

    private OutbreakPlayerSFX outbreakPlayerSFX;

    void Awake()
    {
        player = ReInput.players.GetPlayer(0);
        health = GetComponent<CharacterHealth>();
        outbreakPlayerSFX = FindObjectOfType<OutbreakPlayerSFX>();
        outbreakUIManager = FindObjectOfType<OutbreakUIManager>();
        musicManager = FindObjectOfType<OutbreakMusicManager>();
        gsm = FindObjectOfType<OutbreakGameStateManager>();
        // Registered on this object; OnDestroy unregisters the same handler so no event reaches a
        // destroyed component.
        EventHandler.RegisterEvent<bool>(gameObject, "OnEnableGameplayInput", OnEnableGameplayInput);
    }

    private OutbreakGameStateManager gsm;


    void Start()
    {
        // Saved state is restored only while a load is in progress and the saved spawn scene
        // matches the active scene; any other start uses the default spawn.
        if(gsm != null && gsm.gsm.spawnScene == SceneManager.GetActiveScene().name && gsm.gsm.gameIsLoading)
        {
            GetComponent<CharacterHealth>().m_HealthAttribute.Value = gsm.gsm.playerHealth;
            // BloodAmount is the missing share of a 100-point scale, so 70 health gives 0.3.
            FindObjectOfType<BleedBehavior>().BloodAmount = 1f - gsm.gsm.playerHealth/100f;
            isPoisoned = gsm.gsm.isPlayerPoisoned;

            transform.position = gsm.gsm.spawnPoint;
            // Zeroing y keeps the rotation around the vertical axis, so a spawn point and face
            // point at different heights do not tilt the character.
            Vector3 dir = gsm.gsm.faceDir - gsm.gsm.spawnPoint;
            dir.y = 0f;
            Quaternion rot = Quaternion.LookRotation(dir);
            transform.rotation = rot;
        }
        else{
            GameObject spawnObj = GameObject.Find("PlayerSpawn");
            GameObject faceSpawnObj = GameObject.Find("PlayerSpawnFace");
            if(spawnObj != null && faceSpawnObj != null)
            {
                transform.position = spawnObj.transform.position;
                Vector3 dir = faceSpawnObj.transform.position - spawnObj.transform.position;
                dir.y = 0f;
                Quaternion rot = Quaternion.LookRotation(dir);
                transform.rotation = rot;
                if(Debug.isDebugBuild)
                    Debug.Log("Spawned at default position");
            }

            // The preference defaults to 0, so starting storage is granted unless onslaught mode
            // was set.
            if(PlayerPrefs.GetInt("OnslaughtMode", 0) == 0){
                StartCoroutine(FirstTimeInventory());
            }

            if(gsm != null)
                gsm.gsm.timeAtStart = System.DateTime.Now;
        }

        StartCoroutine(Bleeding());

        StartCoroutine(PlayHealthSFX());

        bool dlcChecked = false;
        // Any exception from the Steam check leaves dlcChecked false, so the effect stays off.
        try
		{
            if (SteamManager.Initialized)
            {
                if (Steamworks.SteamApps.BIsDlcInstalled((Steamworks.AppId_t)1067230u))
                {
                    dlcChecked = true;
                }
            }
		}
        catch
        {

        }

        // The fire effect needs the DLC installed, skin preference 1 and an assigned object.
        if(dlcChecked)
            if(PlayerPrefs.GetInt("PlayerSkin", 0) == 1)
                if(fireEffectDLC != null)
                    fireEffectDLC.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
        // A use starts only if input is enabled and the player is not knocked down, not already
        // using and not aiming.
        if (player.GetButtonDown("Action"))
        {
            if (isInputEnabled)
            {
                if (!outbreakUIManager.inventoryManager.knockedDown)
                {
                    if (!isUsing)
                    {
                        if (!outbreakUIManager.inventoryManager.isAiming)
                        {
                            StartCoroutine(Use());
                        }
                    }
                }
            }
        }
    }

    public bool AreAnyUIMenusOpen()
    {
        return outbreakUIManager.AreAnyUIMenusOpen(false);
    }

    IEnumerator FirstTimeInventory()
    {
        // Storage is filled two frames after Start rather than straight away.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        OutbreakInventoryManager invManager = FindObjectOfType<OutbreakInventoryManager>();

        // Only difficulty 4 adds items, and the default of 1 adds none; each call adds one stack
        // with the given id and amount, and capLeftover is overwritten each time without being
        // read.
        int diffLevel = PlayerPrefs.GetInt("DifficultyLevel", 1);
        int capLeftover;

        if(diffLevel == 4)
        {
            if (Debug.isDebugBuild)
                Debug.Log("Adding Arrange Mode Content!");

            invManager.AddItemToStorage(20, 1, out capLeftover);
            invManager.AddItemToStorage(20, 1, out capLeftover);
            invManager.AddItemToStorage(20, 1, out capLeftover);
            invManager.AddItemToStorage(20, 1, out capLeftover);

            //30 LS
            invManager.AddItemToStorage(1, 30, out capLeftover);
            invManager.AddItemToStorage(1, 30, out capLeftover);

            //24 Handgun
            invManager.AddItemToStorage(4, 12, out capLeftover);
            invManager.AddItemToStorage(4, 12, out capLeftover);

            //120 Shotgun
            invManager.AddItemToStorage(6, 60, out capLeftover);
            invManager.AddItemToStorage(6, 60, out capLeftover);

            //12 Flares
            invManager.AddItemToStorage(8, 6, out capLeftover);
            invManager.AddItemToStorage(8, 6, out capLeftover);

            //24 Herbs
            invManager.AddItemToStorage(19, 6, out capLeftover);
            invManager.AddItemToStorage(19, 6, out capLeftover);
            invManager.AddItemToStorage(19, 6, out capLeftover);
            invManager.AddItemToStorage(19, 6, out capLeftover);

            //Maingore (5)
            invManager.AddItemToStorage(2, 1, out capLeftover);
            invManager.AddItemToStorage(2, 1, out capLeftover);
            invManager.AddItemToStorage(2, 1, out capLeftover);
            invManager.AddItemToStorage(2, 1, out capLeftover);
            invManager.AddItemToStorage(2, 1, out capLeftover);

            //Insecticide (5)
            invManager.AddItemToStorage(10, 1, out capLeftover);
            invManager.AddItemToStorage(10, 1, out capLeftover);
            invManager.AddItemToStorage(10, 1, out capLeftover);
            invManager.AddItemToStorage(10, 1, out capLeftover);
            invManager.AddItemToStorage(10, 1, out capLeftover);

            //Fuel (5)
            invManager.AddItemToStorage(11, 1, out capLeftover);
            invManager.AddItemToStorage(11, 1, out capLeftover);
            invManager.AddItemToStorage(11, 1, out capLeftover);
            invManager.AddItemToStorage(11, 1, out capLeftover);
            invManager.AddItemToStorage(11, 1, out capLeftover);

            //Battery (2)
            invManager.AddItemToStorage(12, 1, out capLeftover);
            invManager.AddItemToStorage(12, 1, out capLeftover);

            //Abdominal Crush Lockpick
            invManager.AddItemToStorage(14, 1, out capLeftover);
            invManager.AddItemToStorage(14, 1, out capLeftover);
        }

        yield return null;
    }

    /// <summary>
    /// Every 8 to 12 seconds, a hurt sound plays if health is 50 or less; the loop ends once health
    /// reaches 0.
    /// </summary>
    IEnumerator PlayHealthSFX()
    {
        while(health.HealthValue > 0)
        {
            yield return new WaitForSeconds(Random.Range(8f,12f));
            if(health.HealthValue <= 50)
            {
                outbreakPlayerSFX.PlayContinuousDamage();
            }
        }
    }

    /// <summary>
    /// While poisoned, 5 damage is dealt every 15 to 30 seconds, with a hurt sound and a message.
    /// </summary>
    IEnumerator Bleeding()
    {
        while(health.HealthValue > 0)
        {
            yield return new WaitForSeconds(Random.Range(15f,30f));
            if (isPoisoned)
            {
                // Worked example: at 7 health the damage leaves 2; at 6 or less nothing happens,
                // so this loop alone never brings health to zero.
                if(health.HealthValue > 6f) //Precaution for preventing auto death
                {
                    if(Debug.isDebugBuild)
                        Debug.Log("Bleeding Damage Sent");
                    health.Damage(5f);
                    outbreakPlayerSFX.PlayContinuousDamage();
                    outbreakUIManager.inspectManager.DisplayTextDirect(4f, "I need to find a coagulant to stop the bleeding...");
                }
            }
        }
    }

    IEnumerator Use()
    {
        isUsing = true;
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        // The ray only hits colliders on the Outbreak layer.
        int layerMask = 1 << LayerMask.NameToLayer("Outbreak");

        //Foward facing Ray - Most accurate detection for doors
        if (Physics.Raycast(transform.position - transform.forward + new Vector3(0,0.7f,0), transform.TransformDirection(Vector3.forward), out RaycastHit hit, 2f, layerMask))
        {
            Debug.Log("Hit: " + hit.collider.gameObject.name);
            if (hit.collider.gameObject.tag == "Note")
            {
                // Most branches do nothing while a menu is open; the Save branch shows its message
                // regardless.
                if (!AreAnyUIMenusOpen())
                {
                    outbreakUIManager.noteManager.OpenMenu(hit.collider.gameObject.GetComponent<OutbreakNote>().noteId);
                }
            }
            else if (hit.collider.gameObject.tag == "Inspectable")
            {
                if (!AreAnyUIMenusOpen())
                {
                    OutbreakInspectable inspectableObj = hit.collider.gameObject.GetComponent<OutbreakInspectable>();
                    // Inspectables marked onEntry are handled only by OnTriggerEnter, not by the
                    // Action button.
                    if (!inspectableObj.onEntry)
                    {
                        // A non-empty loadLevel turns the object into a level transition instead
                        // of a text display.
                        if(inspectableObj.loadLevel != "")
                        {
                            outbreakUIManager.uiFader.LoadLevel(inspectableObj.loadLevel, false);
                        }
                        else{
                            outbreakUIManager.inspectManager.DisplayText(4f, inspectableObj.inspectableId);
                        }
                        // A one-time inspectable is recorded by name and then destroyed, so it
                        // does not return.
                        if (inspectableObj.onlyDisplayOnce)
                        {
                            if (gsm != null && !gsm.gsm.forceObjDestroy.Contains(inspectableObj.gameObject.name))
                            {
                                gsm.gsm.forceObjDestroy.Add(inspectableObj.gameObject.name);
                                if (Debug.isDebugBuild)
                                    Debug.Log("Added " + inspectableObj.gameObject.name + " to the destroy list");
                            }
                            Destroy(inspectableObj.gameObject);
                        }
                    }
                }
            }
            else if (hit.collider.gameObject.tag == "Item")
            {
                OutbreakItem item = hit.collider.gameObject.GetComponent<OutbreakItem>();

                if (!AreAnyUIMenusOpen())
                {
                    // The pickup prompt receives the item's current capacity, which may already be
                    // reduced by an earlier partial pickup.
                    outbreakUIManager.pickupManager.OpenMenu(item.type, item.capacity, item);
                }
            }
            else if (hit.collider.gameObject.tag == "Lock")
            {
                OutbreakComboLock lockObj = hit.collider.gameObject.GetComponent<OutbreakComboLock>();

                if (!AreAnyUIMenusOpen())
                {
                    outbreakUIManager.comboManager.OpenMenu(lockObj);
                }
            }
            else if (hit.collider.gameObject.tag == "Door")
            {
                OutbreakDoor door = hit.collider.gameObject.GetComponent<OutbreakDoor>();

                if (!AreAnyUIMenusOpen())
                {
                    outbreakUIManager.inspectManager.DisplayTextDirect(4f, door.interactText);
                }
            }
            else if (hit.collider.gameObject.tag == "Chest")
            {
                if (!AreAnyUIMenusOpen())
                {
                    outbreakUIManager.inventoryManager.OpenStorageMenu();
                }
            }
            else if(hit.collider.gameObject.tag == "Save")
            {
                outbreakUIManager.inspectManager.DisplayTextDirect(4f, "I could save my game by using a Floppy Disk.");
            }
        }

        // Two more frames pass before isUsing clears, which acts as a short cooldown between uses.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        isUsing = false;
    }

    private void OnEnableGameplayInput(bool enable)
    {
        isInputEnabled = enable;
    }

    private void OnDestroy()
    {
        EventHandler.UnregisterEvent<bool>(gameObject, "OnEnableGameplayInput", OnEnableGameplayInput);
    }

    private void OnTriggerEnter(Collider other)
    {
        // Only triggers on the Outbreak and Outbreak2 layers are handled; all others return at
        // once.
        if (LayerMask.LayerToName(other.gameObject.layer) != "Outbreak" && LayerMask.LayerToName(other.gameObject.layer) != "Outbreak2")
            return;

        if(other.gameObject.tag == "Inspectable")
        {
            OutbreakInspectable inspectableObj = other.gameObject.GetComponent<OutbreakInspectable>();
            if (inspectableObj != null)
            {
                // Here only onEntry inspectables react; the rest wait for the Action button in
                // Use.
                if (inspectableObj.onEntry)
                {
                    if(inspectableObj.loadLevel != "")
                    {
                        outbreakUIManager.uiFader.LoadLevel(inspectableObj.loadLevel, false);
                    }
                    else{
                        outbreakUIManager.inspectManager.DisplayText(4f, inspectableObj.inspectableId);
                    }
                    if (inspectableObj.onlyDisplayOnce)
                    {
                        if (gsm != null && !gsm.gsm.forceObjDestroy.Contains(inspectableObj.gameObject.name))
                        {
                            gsm.gsm.forceObjDestroy.Add(inspectableObj.gameObject.name);
                            if (Debug.isDebugBuild)
                                Debug.Log("Added " + inspectableObj.gameObject.name + " to the destroy list");
                        }
                        Destroy(inspectableObj.gameObject);
                    }
                }
            }
        }
        else if(other.gameObject.tag == "MusicSwap")
        {
            OutbreakMusicChange changeObj = other.gameObject.GetComponent<OutbreakMusicChange>();
            // Both a music-change component and a music manager are required; if either is missing
            // the trigger is ignored.
            if ((changeObj != null) && (musicManager != null))
            {
                musicManager.SwitchTrack(changeObj.trackId);
                Debug.Log("Switching music to: " + changeObj.trackId);
            }
        }
    }
}
