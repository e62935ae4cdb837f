/*
 * Runs the player's inventory grid and a separate storage box as one Unity component. It restores
 * both from the game-state manager at start, opens and closes the menu from Rewired input, and
 * routes button presses through use, equip, discard, combine and transfer. Most actions read the
 * shared currentSlot, which DetermineAndSetSelectedSlotID or UseSlot sets from the name of the
 * selected UI object, then reset it to -1 and call UpdateInventoryUI to redraw from the slot
 * arrays. Equip choices only change equippedSlot while the menu is open; CloseMenuCoroutine
 * compares it with the value saved on open and then runs the character controller's equip
 * abilities. A coroutine keeps the vitals display animated and colored from health and the poison
 * flag.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Opsive.UltimateCharacterController.Integrations.Rewired;
using Opsive.UltimateCharacterController.Character;
using Opsive.UltimateCharacterController.Events;
using Opsive.UltimateCharacterController.Traits;
using UnityEngine.SceneManagement;

public class OutbreakInventoryManager : MonoBehaviour {

    /// <summary>
    /// Number of usable slots, counted from the start of inventorySlots. UpdateInventoryUI disables
    /// and wipes every slot at or past this index. Inventory search, add, remove and count loops
    /// stop here, while the storage loops scan the whole storage array.
    /// </summary>
    public int inventorySize = 16;
    /// <summary>
    /// Index in inventorySlots of the equipped item, or -1 for none. Using an equippable item
    /// toggles this value, but the character only changes what it holds when the menu closes.
    /// </summary>
    public int equippedSlot = -1;
    /// <summary>
    /// Copy of equippedSlot taken when either menu opens. On close it is compared with equippedSlot
    /// to choose which equip ability to run, then reset to -1.
    /// </summary>
    public int equippedSlotOnOpen = -1;
    public InventoryInfo ii = new InventoryInfo();

    /// <summary>
    /// Rewired player 0. Update polls it every frame for the Inventory, InventoryQuickUse and
    /// InventoryQuickCombine buttons.
    /// </summary>
    private Rewired.Player player;
    public OutbreakUIManager outbreakUIManager;
    public OutbreakGameStateManager gsm;
    public AudioSource audioSource;
    public GameObject visibilityObj;
    public GameObject buttonSelectedOnOpen;
    public GameObject useButtonObj;
    public GameObject combineButtonObj;
    public GameObject discardButtonObj;
    /// <summary>
    /// Set by OpenMenu or OpenStorageMenu and cleared at the end of CloseMenuCoroutine. Update
    /// polls the quick-use and quick-combine buttons only while it is true, and polls the Inventory
    /// button only while it is false.
    /// </summary>
    public bool isOpen;
    /// <summary>
    /// While true, the Inventory button does not open the menu.
    /// </summary>
    public bool knockedDown;
    /// <summary>
    /// Its DisableCursor flag is cleared when a menu opens and set again when it closes.
    /// </summary>
    private Opsive.UltimateCharacterController.Integrations.Rewired.RewiredInput rewiredInput;
    private GameObject playerObj;
    /// <summary>
    /// Inventory UI slots. Indices 0 to 15 are the range checked everywhere in this class. Each
    /// slot's GameObject name must be its index, because DetermineAndSetSelectedSlotID reads the
    /// index from the selected object's name.
    /// </summary>
    public OutbreakInventorySlot[] inventorySlots;
    public Sprite transparentImg;
    public Image equipImage;
    public Text currentSlotItemName;
    public Text currentSlotItemDescription;
    public Image currentSlotItemImage;
    public Image vitalsImage;
    public Text vitalsText;
    /// <summary>
    /// Animation frames that VitalsUpdate cycles through in order.
    /// </summary>
    public Sprite[] vitalsAlive;
    private int currentVitalImage;
    /// <summary>
    /// Inventory slot the next action applies to: 0 to 15, or -1 for none. The value survives while
    /// selection moves from a slot to the USE, COMBINE or DISCARD buttons, and that is how those
    /// buttons know which item to act on.
    /// </summary>
    public int currentSlot;
    private Opsive.UltimateCharacterController.Character.UltimateCharacterLocomotion ucl;
    public Opsive.UltimateCharacterController.Traits.CharacterHealth playerHealth;
    /// <summary>
    /// Indexed by item type. Slots whose type falls outside this array show the blank sprite.
    /// </summary>
    public Sprite[] itemSprites;
    /// <summary>
    /// Set by StartCombine. While it is true, the next slot picked through UseSlot becomes the
    /// second item for FinishCombine instead of opening the action buttons.
    /// </summary>
    private bool isCombineModeEnabled;
    public OutbreakPlayer outbreakPlayer;
    private Opsive.UltimateCharacterController.Inventory.Inventory tpcInventory;
    /// <summary>
    /// True while the storage menu is open. In this mode UseItem stores the current item instead of
    /// using it, and a selected storage slot is transferred into the inventory.
    /// </summary>
    public bool isStorageMode;
    public GameObject useVisibilityObj;
    public GameObject storageVisibilityObj;
    public Text storageItemNameText;
    public Text useGamePadPromptText;
    public GameObject combineGamePadPromptObj;
    /// <summary>
    /// Storage UI slots, addressed by index 0 to 62 in UseStorageSlot and
    /// RemoveStorageItemAtSlotID. The room, add, remove and count routines scan the whole array.
    /// </summary>
    public OutbreakInventorySlot[] storageInventorySlots;
    /// <summary>
    /// If either this flag or isReloading is true, OpenMenu and OpenStorageMenu return without
    /// opening.
    /// </summary>
    public bool isAiming;
    public bool isReloading;
    /// <summary>
    /// Seconds left before the Inventory button can open the menu again. It is set to 1 on open, on
    /// close and on each handled aim event, and Update counts it down.
    /// </summary>
    public float inventoryCooldown;
    private OutbreakUIFadeInAndOut savingIndicatorFader;
    private SteamStatsAndAchievements steamStats;

    void Awake()
    {
        // Looks up the scene-wide managers once. The later code dereferences these references
        // without a null check, except for gsm and steamStats.
        player = Rewired.ReInput.players.GetPlayer(0);
        gsm = FindObjectOfType<OutbreakGameStateManager>();
        steamStats = FindObjectOfType<SteamStatsAndAchievements>();
        savingIndicatorFader = FindObjectOfType<OutbreakUIFadeInAndOut>();

        rewiredInput = FindObjectOfType<Opsive.UltimateCharacterController.Integrations.Rewired.RewiredInput>();


        // The character is found by object name. All later GetComponent calls and the aim event
        // registration use this object.
        playerObj = GameObject.Find("Gwen");
        if (playerObj != null)
        {
            outbreakPlayer = playerObj.GetComponent<OutbreakPlayer>();

        }

        tpcInventory = playerObj.GetComponent<Opsive.UltimateCharacterController.Inventory.Inventory>();

        ucl = playerObj.GetComponent<Opsive.UltimateCharacterController.Character.UltimateCharacterLocomotion>();
        playerHealth = playerObj.GetComponent<Opsive.UltimateCharacterController.Traits.CharacterHealth>();
        // Started in Awake, so the vitals display animates from the first frames. The coroutine is
        // never stopped here.
        StartCoroutine(VitalsUpdate());

        // OnAim is registered on the character object. OnDestroy removes it using the same object,
        // event name and handler.
        Opsive.UltimateCharacterController.Events.EventHandler.RegisterEvent<bool, bool>(playerObj, "OnAimAbilityStart", OnAim);
    }

    void Start()
    {
        // Slots are restored before StartUnEquip runs, because that coroutine reads equippedSlot
        // and the type stored in the slot it points to.
        SetupInventory();
        SetupStorageBox();
        // Syncs the character's held item with the restored equip state after a short delay.
        StartCoroutine(StartUnEquip());
    }

    void Update()
    {
        // Counts down by frame time and can drop below zero. The open check only asks whether it
        // is at or below zero.
        if (inventoryCooldown > 0)
        {
            inventoryCooldown -= Time.deltaTime;
        }
        if (!isOpen)
        {
            // Opens only when the menu is closed, the cooldown has run out, the character is not
            // knocked down, and none of the note, in-game, controls or note-selector menus is
            // open.
            if (player.GetButtonDown("Inventory") && !knockedDown && !isOpen && inventoryCooldown <= 0 && !outbreakUIManager.noteManager.isOpen && !outbreakUIManager.ingameMenuManager.isOpen && !outbreakUIManager.controlsManager.isOpen && !outbreakUIManager.noteSelectorManager.isOpen)
            {
                OpenMenu();
            }
        }
        else
        {
            if (player.GetButtonDown("InventoryQuickUse"))
            {   
                // Quick-use acts on whatever is selected now. In storage mode a selected storage
                // slot is transferred right away inside this call, and currentSlot comes back as
                // -1, so nothing further happens.
                DetermineAndSetSelectedSlotID();
                UpdateInventoryUI();
                // The index is saved first because UseItem resets currentSlot to -1. Selection is
                // then put back on this slot.
                int slotToUse = currentSlot;
            
                if ( slotToUse != -1)
                {
                    UseItem();
                    EventSystem.current.SetSelectedGameObject(inventorySlots[slotToUse].gameObject);   
                }              
            }
            else if (player.GetButtonDown("InventoryQuickCombine") && !isStorageMode)
            {
                // Quick-combine is only polled outside storage mode. It starts combine mode on the
                // selected slot if that slot index is valid.
                DetermineAndSetSelectedSlotID();
                UpdateInventoryUI();
                if (currentSlot != -1)
                {
                    StartCombine();
                }              
            }
        }
    }

    /// <summary>
    /// Follows the same opening steps as OpenMenu, but shows the storage panel, relabels the use
    /// button TRANSFER, and hides combine, discard and the combine prompt. Unlike OpenMenu, it does
    /// not set inventoryCooldown.
    /// </summary>
    public void OpenStorageMenu()
    {
        // Returns if any other UI menu is open. The inspect text is hidden before the aim and
        // reload checks, so a refused open still clears it.
        if (outbreakUIManager.AreAnyUIMenusOpen(false))
        {
            return;
        }
        outbreakUIManager.inspectManager.HideText();
        if (isAiming)
        {
            return;
        }
        if (isReloading)
        {
            return;
        }
        // The game is paused before the panels change and the storage flag is set. Closing later
        // unpauses it.
        outbreakUIManager.PauseGame();
        isOpen = true;
        visibilityObj.SetActive(true);
        storageVisibilityObj.SetActive(true);
        useVisibilityObj.SetActive(false);
        useButtonObj.GetComponentInChildren<Text>().text = "TRANSFER";
        isStorageMode = true;
        combineButtonObj.gameObject.SetActive(false);
        discardButtonObj.gameObject.SetActive(false);
        useGamePadPromptText.text = "Transfer";
        combineGamePadPromptObj.SetActive(false);
        // Gamepad navigation starts on this object, and the mouse cursor is enabled for the menu.
        EventSystem.current.SetSelectedGameObject(buttonSelectedOnOpen);
        rewiredInput.DisableCursor = false;
        // Snapshot used by CloseMenuCoroutine to detect an equip change made while the menu was
        // open.
        equippedSlotOnOpen = equippedSlot;
        UpdateInventoryUI();
        audioSource.Play();
    }


    public void OpenMenu()
    {
        if (outbreakUIManager.AreAnyUIMenusOpen(false))
        {
            return;
        }
        outbreakUIManager.inspectManager.HideText();
        if (isAiming)
        {
            return;
        }
        if (isReloading)
        {
            return;
        }
        outbreakUIManager.PauseGame();
        isOpen = true;
        // Blocks the Inventory button for one second. Update checks this only while the menu is
        // closed, so it matters after a quick close.
        inventoryCooldown = 1.0f;
        visibilityObj.SetActive(true);
        storageVisibilityObj.SetActive(false);
        useVisibilityObj.SetActive(true);
        useButtonObj.GetComponentInChildren<Text>().text = "USE/EQUIP";
        isStorageMode = false;
        combineButtonObj.gameObject.SetActive(true);
        discardButtonObj.gameObject.SetActive(true);
        useGamePadPromptText.text = "Use/Equip";
        combineGamePadPromptObj.SetActive(true);
        EventSystem.current.SetSelectedGameObject(buttonSelectedOnOpen);
        rewiredInput.DisableCursor = false;
        // Snapshot used by CloseMenuCoroutine to detect an equip change made while the menu was
        // open.
        equippedSlotOnOpen = equippedSlot;
        UpdateInventoryUI();
        audioSource.Play();
    }

    public void CloseMenu()
    {
        // While a close is pending, further calls do nothing, so the equip change and unpause run
        // once per close.
        if (!closeMenuCoroutineIsRunning)
        {
            StartCoroutine(CloseMenuCoroutine());
        }
    }

    private bool closeMenuCoroutineIsRunning;

    /// <summary>
    /// Waits two end-of-frame points before changing anything. If the menu is already closed by
    /// then, the sound, equip change and unpause are skipped, but selection, currentSlot, the
    /// cooldown and the cursor are still reset.
    /// </summary>
    IEnumerator CloseMenuCoroutine()
    {
        closeMenuCoroutineIsRunning = true;
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        bool ignoreFX = false;
    
        if (!isOpen) {
            ignoreFX = true;
        }
    
        if (!ignoreFX) {
            audioSource.Play();
        }
        visibilityObj.SetActive(false);
        if (!ignoreFX) {
            // Case: an item was held when the menu opened and nothing is equipped now, so
            // ToggleEquip runs to put it away. Example: equippedSlotOnOpen 3, equippedSlot -1.
            if (equippedSlot == -1 && equippedSlotOnOpen != -1)
            {
                Opsive.UltimateCharacterController.Character.Abilities.Items.ToggleEquip tpcEquip = ucl.GetAbility<Opsive.UltimateCharacterController.Character.Abilities.Items.ToggleEquip>();
                if (tpcEquip != null)
                {
                    tpcEquip.StartAbility();
                }
            }
            else if (equippedSlot != equippedSlotOnOpen)
            {
                // Case: a different slot is equipped than on open, including equipping from
                // nothing (-1 on open, 5 now). The slot's item type is mapped to a
                // character-controller item ID for EquipUnequip. When the two values are equal,
                // including both -1, neither branch runs.
                int tpcEquipID = ii.IdToTPCInventoryID(inventorySlots[equippedSlot].type);
                Opsive.UltimateCharacterController.Character.Abilities.Items.EquipUnequip tpcEquip = ucl.GetAbility<Opsive.UltimateCharacterController.Character.Abilities.Items.EquipUnequip>();
                if (tpcEquip != null)
                {
                    Debug.Log("<color=yellow>Trying with slot " + tpcEquipID + "</color>");
                    tpcEquip.StartEquipUnequip(tpcEquipID);
                }

                // Two more frames pass after the equip starts, before selection and pause state
                // are reset.
                yield return new WaitForEndOfFrame();
                yield return new WaitForEndOfFrame();
            }
        }

        // Clears UI selection and the per-open state so the next open starts fresh.
        EventSystem.current.SetSelectedGameObject(null);
        currentSlot = -1;
        equippedSlotOnOpen = -1;
        isOpen = false;
        // Blocks the Inventory button for one second after closing.
        inventoryCooldown = 1;
        rewiredInput.DisableCursor = true;
        if (!ignoreFX)
        {
            // Unpauses only on a real close, matching the PauseGame call made when the menu
            // opened.
            outbreakUIManager.UnPauseGame();
        }
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        // The guard is released only after two more frames, so a CloseMenu call in that window is
        // ignored.
        closeMenuCoroutineIsRunning = false;
    }

    /// <summary>
    /// Waits 0.2 seconds of scaled game time, then brings the character's held item in line with
    /// the restored equippedSlot.
    /// </summary>
    IEnumerator StartUnEquip()
    {
        yield return new WaitForSeconds(0.2f);
        // With nothing equipped, ToggleEquip runs. Otherwise the equipped slot's type is mapped to
        // an item ID and passed to EquipUnequip.
        if (equippedSlot == -1)
        {
            Opsive.UltimateCharacterController.Character.Abilities.Items.ToggleEquip tpcEquip = ucl.GetAbility<Opsive.UltimateCharacterController.Character.Abilities.Items.ToggleEquip>();
            if (tpcEquip != null)
            {
                tpcEquip.StartAbility();
            }
        }
        else
        {
            int tpcEquipID = ii.IdToTPCInventoryID(inventorySlots[equippedSlot].type);
            Opsive.UltimateCharacterController.Character.Abilities.Items.EquipUnequip tpcEquip = ucl.GetAbility<Opsive.UltimateCharacterController.Character.Abilities.Items.EquipUnequip>();
            if (tpcEquip != null)
            {
                Debug.Log("<color=yellow>Trying with slot " + tpcEquipID + "</color>");
                tpcEquip.StartEquipUnequip(tpcEquipID);
            }
        }
    }

    /// <summary>
    /// With a game-state manager, copies each saved slot's type and capacity into the matching UI
    /// slot and disables slots past the saved size. Images and counts are blanked here and drawn by
    /// the next UpdateInventoryUI. Without a manager, every slot starts empty, nothing is equipped
    /// and the size is 4.
    /// </summary>
    void SetupInventory(){
        if (gsm != null) {
            inventorySize = gsm.gsm.inventorySize;
            currentSlot = -1;
            equippedSlot = gsm.gsm.equippedSlot;
            for (int i = 0; i < gsm.gsm.inventorySlots.Count; i++)
            {
                // A null entry on either side leaves that UI slot untouched.
                if (gsm.gsm.inventorySlots[i] != null && inventorySlots[i] != null) {
                    Debug.Log("A T: " + gsm.gsm.inventorySlots[i].type + " C: " + gsm.gsm.inventorySlots[i].capacity );
                    inventorySlots[i].type = gsm.gsm.inventorySlots[i].type;
                    inventorySlots[i].capacity = gsm.gsm.inventorySlots[i].capacity;
                    inventorySlots[i].itemImage.overrideSprite = transparentImg;
                    inventorySlots[i].capacityText.text = "";
                    inventorySlots[i].inventoryButton.interactable = true;
                    // Example: with inventorySize 8, index 8 (the ninth slot) is the first one
                    // disabled.
                    if (i + 1 > inventorySize) {
                        inventorySlots[i].inventoryButton.interactable = false;
                    }
                }
            }

        }
        else {
            // Without a manager, slot indices 0 to 3 stay interactable and the rest are disabled.
            for (int i = 0; i < inventorySlots.Length; i++) {
                if (inventorySlots[i] != null) {
                    inventorySlots[i].type = -1;
                    inventorySlots[i].capacity = 0;
                    inventorySlots[i].itemImage.overrideSprite = transparentImg;
                    inventorySlots[i].capacityText.text = "";
                    inventorySlots[i].inventoryButton.interactable = true;
                    inventorySize = 4;
                    currentSlot = -1;
                    equippedSlot = -1;
                    if (i + 1 > inventorySize) {
                        inventorySlots[i].inventoryButton.interactable = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Restores the storage slots the same way SetupInventory restores the inventory, but with no
    /// size limit, so every storage slot stays interactable.
    /// </summary>
    void SetupStorageBox(){
        storageItemNameText.text = "";
        if (gsm != null) {
            for (int i = 0; i < gsm.gsm.storageInventorySlots.Count; i++)
            {
                if (gsm.gsm.storageInventorySlots[i] != null && storageInventorySlots[i] != null) {
                    Debug.Log("B T: " + gsm.gsm.storageInventorySlots[i].type + " C: " + gsm.gsm.storageInventorySlots[i].capacity );
                    storageInventorySlots[i].type = gsm.gsm.storageInventorySlots[i].type;
                    storageInventorySlots[i].capacity = gsm.gsm.storageInventorySlots[i].capacity;
                    storageInventorySlots[i].itemImage.overrideSprite = transparentImg;
                    storageInventorySlots[i].capacityText.text = "";
                    storageInventorySlots[i].inventoryButton.interactable = true;
                }
            }
        }
        else {
            for (int i = 0; i < storageInventorySlots.Length; i++) {
                if (storageInventorySlots[i] != null) {
                    storageInventorySlots[i].type = -1;
                    storageInventorySlots[i].capacity = 0;
                    storageInventorySlots[i].itemImage.overrideSprite = transparentImg;
                    storageInventorySlots[i].capacityText.text = "";
                    storageInventorySlots[i].inventoryButton.interactable = true;
                }
            }
        }
    }

    /// <summary>
    /// Redraws everything from slot data in order: the equipped-item image, the detail panel for
    /// currentSlot, then every inventory slot and every storage slot. It also enforces
    /// inventorySize by setting any slot past it to type -1 and capacity 0, so an item stored there
    /// is gone after the next redraw.
    /// </summary>
    public void UpdateInventoryUI(){
        // Any equip index outside 0 to 15, including -1, shows the blank image.
        if (equippedSlot < 0 || equippedSlot > 15) {
            equipImage.overrideSprite = transparentImg;
        }
        else {
            int eqType = inventorySlots[equippedSlot].type;
            if (eqType < 0) {
                equipImage.overrideSprite = transparentImg;
            }
            else {
                equipImage.overrideSprite = itemSprites[eqType];
            }
        }

        // Name, description and image are shown only for a valid, non-empty current slot.
        // Otherwise the panel is blanked.
        if (currentSlot >= 0 && currentSlot <= 15 && inventorySlots[currentSlot].type != -1) {
            currentSlotItemName.text = ii.IdToName(inventorySlots[currentSlot].type);
            currentSlotItemDescription.text = ii.IdToDescription(inventorySlots[currentSlot].type);
            currentSlotItemImage.overrideSprite = itemSprites[inventorySlots[currentSlot].type];
            
        }
        else {
            currentSlotItemName.text = "";
            currentSlotItemDescription.text = "";
            currentSlotItemImage.overrideSprite = transparentImg;
        }

        for (int i = 0; i < inventorySlots.Length; i++) {
            if (inventorySlots[i] != null) {
                // Example: inventorySize 4 clears and disables indices 4 to 15 on every redraw.
                if (i+1 > inventorySize) {
                    inventorySlots[i].type = -1;
                    inventorySlots[i].capacity = 0;
                    inventorySlots[i].itemImage.overrideSprite = transparentImg;
                    inventorySlots[i].capacityText.text = "";
                    inventorySlots[i].backgroundImage.enabled = false;
                    inventorySlots[i].inventoryButton.interactable = false;
                }
                else {
                    inventorySlots[i].backgroundImage.enabled = true;
                    inventorySlots[i].inventoryButton.interactable = true;
                    // Only the current slot gets the half-transparent blue crosshair. Every other
                    // slot has it set fully transparent.
                    if (i == currentSlot) {
                        inventorySlots[i].crosshairsImage.color = new Color(0, 0, 1, 0.5f);
                    }
                    else {
                        inventorySlots[i].crosshairsImage.color = new Color(0, 0, 1, 0);    
                    }
                    
                    // Types outside the sprite array, including -1, show the blank image instead
                    // of indexing past the array.
                    if (inventorySlots[i].type < 0 || inventorySlots[i].type >= itemSprites.Length) {
                        inventorySlots[i].itemImage.overrideSprite = transparentImg;
                    }
                    else {
                        inventorySlots[i].itemImage.overrideSprite = itemSprites[inventorySlots[i].type];

                    }

                    // Counts are shown only for types flagged by IdShouldDisplayCapacity. Other
                    // slots get empty text.
                    if (ii.IdShouldDisplayCapacity(inventorySlots[i].type)) {
                        inventorySlots[i].capacityText.text = inventorySlots[i].capacity.ToString();
                    }
                    else {
                        inventorySlots[i].capacityText.text = "";
                    }

                    inventorySlots[i].inventoryButton.interactable = true;
                }
            }
        }

        // Storage slots are never highlighted and none are disabled by size.
        for (int i = 0; i < storageInventorySlots.Length; i++) {
            if (storageInventorySlots[i] != null) {
                
                storageInventorySlots[i].backgroundImage.enabled = true;
                storageInventorySlots[i].inventoryButton.interactable = true;
                storageInventorySlots[i].crosshairsImage.color = new Color(0, 0, 1, 0);    
                
                if (storageInventorySlots[i].type < 0 || storageInventorySlots[i].type >= itemSprites.Length) {
                    storageInventorySlots[i].itemImage.overrideSprite = transparentImg;
                }
                else {
                    storageInventorySlots[i].itemImage.overrideSprite = itemSprites[storageInventorySlots[i].type];

                }

                if (ii.IdShouldDisplayCapacity(storageInventorySlots[i].type)) {
                    storageInventorySlots[i].capacityText.text = storageInventorySlots[i].capacity.ToString();
                }
                else {
                    storageInventorySlots[i].capacityText.text = "";
                }

                storageInventorySlots[i].inventoryButton.interactable = true;

            }
        }

    }

    /// <summary>
    /// Moves the selected storage slot's item into the inventory. Whatever does not fit stays in
    /// storage.
    /// </summary>
    public void UseStorageSlot(){
        if (Debug.isDebugBuild) {  
            Debug.Log("Starting UseStorageSlot()");
        }
        audioSource.Play();
        // Reads the selected object's name as the storage index, so each storage slot object must
        // be named with its index.
        int slotToUse = System.Int32.Parse(UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.name);
        // An index outside 0 to 62 or an empty slot only ends combine mode and redraws.
        if (slotToUse < 0 || slotToUse > 62 || storageInventorySlots[slotToUse].type == -1) {
            if (Debug.isDebugBuild) {  
                Debug.Log("Invalid Inventory Slot Selected in UseStorageSlot()");
            }
            isCombineModeEnabled = false;
            currentSlot = -1;
            UpdateInventoryUI();
            return;
        }
        int type = storageInventorySlots[slotToUse].type;
        int capacity = storageInventorySlots[slotToUse].capacity;
        // This is true when at least one unit fits. The amount that actually moves is worked out
        // by AddItemToInventory below.
        if (!IsRoomForItemInInventory(type, capacity)) {
            outbreakUIManager.inspectManager.DisplayTextDirect(4f, "Not enough room in inventory.");
            isCombineModeEnabled = false;
            currentSlot = -1;
            UpdateInventoryUI();
            return;
        }
        // Example: 30 units in storage with room for 20 gives amountNotDistributed 10, so
        // usedAmount is 20 and the storage slot keeps 10.
        int amountNotDistributed = 0;
        AddItemToInventory(type, capacity, out amountNotDistributed);
        // Everything was placed, so the storage slot is emptied.
        if (amountNotDistributed <= 0) {
            RemoveStorageItemAtSlotID(slotToUse);
        }
        else {
            int usedAmount = capacity - amountNotDistributed;
            storageInventorySlots[slotToUse].capacity -= usedAmount;   
        }
        
        // Selection returns to the storage slot so the player can keep transferring from the same
        // place. Selecting it again raises no OnSelect, so its label is set here.
        EventSystem.current.SetSelectedGameObject(storageInventorySlots[slotToUse].gameObject);
        currentSlot = -1;
        UpdateInventoryUI();
        storageInventorySlots[slotToUse].OnSelect(null);
        return;
    }

    /// <summary>
    /// Click handler for an inventory slot. Outside combine mode it keeps currentSlot and moves
    /// selection to the USE button so the action buttons can act on it. In combine mode,
    /// currentSlot on entry still holds the slot chosen by StartCombine.
    /// </summary>
    public void UseSlot(){
        if(EventSystem.current.currentSelectedGameObject == null) {
            return;
        }
        // Saved before the lookup below overwrites currentSlot. In combine mode this is the first
        // item of the pair.
        int prevCurrentSLot = currentSlot;
        DetermineAndSetSelectedSlotID();
        // A selection that is not a valid, filled inventory slot plays the sound and clears
        // currentSlot.
        if (currentSlot < 0 || currentSlot > 15 || inventorySlots[currentSlot].type == -1 ) {
            currentSlot = -1;
            audioSource.Play();
            UpdateInventoryUI();
            if (Debug.isDebugBuild) {
                Debug.Log("Invalid Inventory Slot Selected");
            }
            return;
        }
        if (isCombineModeEnabled) {
            // Picking the same slot twice, or a second item whose type cannot be combined, ends
            // combine mode with a message.
            if (currentSlot == prevCurrentSLot || !ii.CanItemBeCombined(inventorySlots[currentSlot].type))
            {
                outbreakUIManager.inspectManager.DisplayTextDirect(4f, "Not a valid combination.");
                isCombineModeEnabled = false;
                currentSlot = -1;
                audioSource.Play();
                UpdateInventoryUI();
                return;
            }
            else
            {
                FinishCombine(prevCurrentSLot);
                return;
            }
        }
        else {
            // currentSlot is left set, and UseItem, StartCombine or DiscardItem pick it up once
            // one of those buttons is pressed.
            EventSystem.current.SetSelectedGameObject(useButtonObj);
            audioSource.Play();
            UpdateInventoryUI();
            return;
        }
    }

    /// <summary>
    /// Sets currentSlot from the selected UI object's name. With no selection, a non-numeric name,
    /// or an index outside 0 to 15, currentSlot becomes -1.
    /// </summary>
    public void DetermineAndSetSelectedSlotID(){
        GameObject selected = EventSystem.current.currentSelectedGameObject;
        if (selected == null) {
            currentSlot = -1;
            return;
        }
        // In storage mode, selecting a child of the storage panel triggers a transfer right away.
        // currentSlot stays -1 so the caller does nothing more.
        if (isStorageMode && selected.transform.parent.gameObject.name == "Storage Mode Visible") {
            UseStorageSlot();
            currentSlot = -1;
            return;
        }
        // Any other selected object must have a name that parses as an integer. A non-numeric name,
        // such as a button's, is nothing valid and gives -1.
        if (!System.Int32.TryParse(selected.name, out int slot)) {
            slot = -1;
        }
        // Only inventory indices 0 to 15 are accepted. A storage slot selected outside storage
        // mode gives -1.
        if (slot >= 0 && slot <=15) {
            currentSlot = slot;

            if (Debug.isDebugBuild) {  
                Debug.Log("Slot Id is: " + currentSlot);
            }
        }
        else
        {
            currentSlot = -1;
        }
    }

    /// <summary>
    /// Empties the current slot if its type may be discarded, and shows a message either way.
    /// Selection returns to the slot and combine mode ends.
    /// </summary>
    public void DiscardItem()
    {
        if (Debug.isDebugBuild)
        {
            Debug.Log("Starting DiscardItem()");
        }
        audioSource.Play();
        if (currentSlot < 0 || currentSlot > 15 || inventorySlots[currentSlot].type == -1)
        {
            if (Debug.isDebugBuild)
            {
                Debug.Log("Invalid Inventory Slot Selected in DiscardItem()");
            }
            if (currentSlot >= 0 && currentSlot <= 15)
            {
                EventSystem.current.SetSelectedGameObject(inventorySlots[currentSlot].gameObject);
            }
            isCombineModeEnabled = false;
            currentSlot = -1;
            UpdateInventoryUI();
            return;
        }
        int type = inventorySlots[currentSlot].type;
        int capacity = inventorySlots[currentSlot].capacity;
        // A refused discard leaves the slot as it was and only redraws.
        bool canItemBeDiscarded = ii.CanItemBeDiscarded(type);
        if (!canItemBeDiscarded) {
            if (Debug.isDebugBuild)
            {
                Debug.Log("Item type cannot be discarded.");
            }
            outbreakUIManager.inspectManager.DisplayTextDirect(4f, "You can't discard the " + ii.IdToName(type) + ".");
            if (currentSlot >= 0 && currentSlot <= 15)
            {
                EventSystem.current.SetSelectedGameObject(inventorySlots[currentSlot].gameObject);
            }
            isCombineModeEnabled = false;
            currentSlot = -1;
            UpdateInventoryUI();
            return;
        }
        outbreakUIManager.inspectManager.DisplayTextDirect(4f, "You discarded the " + ii.IdToName(type) + ".");
        if (Debug.isDebugBuild)
        {
            Debug.Log("Discarded " + ii.IdToName(type) + " with capacity " + capacity + " at slot " + currentSlot);
        }
        // Discarding the equipped item also unequips it, so the character puts it away on close.
        RemoveItemAtSlotID(currentSlot);
        if (currentSlot == equippedSlot)
        {
            equippedSlot = -1;
        }
        if (currentSlot >= 0 && currentSlot <= 15)
        {
            EventSystem.current.SetSelectedGameObject(inventorySlots[currentSlot].gameObject);
        }
        isCombineModeEnabled = false;
        currentSlot = -1;
        UpdateInventoryUI();
        return;        
    }

    /// <summary>
    /// Acts on currentSlot according to mode and item type, checked in this order: store it in
    /// storage mode, use it on something in front of the character, toggle equip, or consume it to
    /// heal or cure. Every path ends with currentSlot at -1 and a redraw.
    /// </summary>
    public void UseItem()
    {
        if (Debug.isDebugBuild)
        {
            Debug.Log("Starting UseItem()");
        }
        audioSource.Play();
        if (currentSlot < 0 || currentSlot > 15 || inventorySlots[currentSlot].type == -1)
        {
            if (Debug.isDebugBuild)
            {
                Debug.Log("Invalid Inventory Slot Selected in UseItem()");
            }
            if (currentSlot >= 0 && currentSlot <= 15)
            {
                EventSystem.current.SetSelectedGameObject(inventorySlots[currentSlot].gameObject);
            }         
            isCombineModeEnabled = false;
            currentSlot = -1;
            UpdateInventoryUI();
            return;
        }
        int type = inventorySlots[currentSlot].type;
        int capacity = inventorySlots[currentSlot].capacity;

        // In storage mode, the item moves from the current inventory slot into the storage box.
        if (isStorageMode) {
            // use item in storage box
            if (type == -1) {
                EventSystem.current.SetSelectedGameObject(inventorySlots[currentSlot].gameObject);
                currentSlot = -1;
                UpdateInventoryUI();
                return;
            }
            // An equipped item cannot be stored, so equippedSlot never points at a slot emptied
            // this way.
            if (currentSlot == equippedSlot) {
                outbreakUIManager.inspectManager.DisplayTextDirect(4f, "Cannot store an equipped item.");
                EventSystem.current.SetSelectedGameObject(inventorySlots[currentSlot].gameObject);
                currentSlot = -1;
                UpdateInventoryUI();
                return;
            }
            // True when at least one unit fits somewhere in storage.
            if (!IsRoomForItemInStorage(type, capacity)) {
                outbreakUIManager.inspectManager.DisplayTextDirect(4f, "Not enough room in storage for this item.");
                EventSystem.current.SetSelectedGameObject(inventorySlots[currentSlot].gameObject);
                currentSlot = -1;
                UpdateInventoryUI();
                return;
            }
            // Example: storing 12 units when storage has room for 5 leaves amountNotDistributed 7,
            // so 5 leave the slot and 7 stay.
            int amountNotDistributed = 0;
            AddItemToStorage(type, capacity, out amountNotDistributed);
            if (amountNotDistributed <= 0) {
                RemoveItemAtSlotID(currentSlot);
            }
            else {
                int usedAmount = capacity - amountNotDistributed;
                inventorySlots[currentSlot].capacity -= usedAmount;   
            }
            EventSystem.current.SetSelectedGameObject(inventorySlots[currentSlot].gameObject);
            currentSlot = -1;
            UpdateInventoryUI();
            return;
        }
        else {
            // use item for inventory
            bool canItemBeUsedInPuzzle = ii.CanItemBeUsedInPuzzle(type);
            // Puzzle items act on whatever the forward ray hits. Nothing else on this path is
            // checked.
            if (canItemBeUsedInPuzzle) {
                // The ray starts one unit behind the character and 0.7 units up, points along its
                // forward direction and reaches 2 units, so it covers from the character's
                // position to about one unit ahead. Only colliders on the Outbreak layer count.
                int layerMask = 1 << LayerMask.NameToLayer("Outbreak");
                RaycastHit hit;
                if (Physics.Raycast(playerObj.transform.position - playerObj.transform.forward + new Vector3(0, 0.7f, 0), playerObj.transform.TransformDirection(Vector3.forward), out hit, 2, layerMask))
                {
                    // A hit tagged neither Save nor Door shows no message; the slot is simply
                    // reselected.
                    if (hit.collider.gameObject.tag == "Save") {
                        OutbreakSaveTerminal saveTerminal = hit.collider.gameObject.GetComponent<OutbreakSaveTerminal>();
                        // On a save terminal, only type 17 does anything. Other item types there
                        // produce no effect and no message.
                        if (saveTerminal != null && type == 17) {
                            OutbreakGameStateManager gsm = FindObjectOfType<OutbreakGameStateManager>();
                            // The respawn scene, position and facing point are written into the
                            // game state, and the item is removed, before the save call runs.
                            gsm.gsm.spawnScene = SceneManager.GetActiveScene().name;
                            gsm.gsm.spawnPoint = saveTerminal.spawnPoint.transform.position;
                            gsm.gsm.faceDir = saveTerminal.faceDir.transform.position;
                            RemoveItemAtSlotID(currentSlot);
                            gsm.SaveGamePermenant();
                            // Closes through the UI manager's inventory manager reference, which
                            // starts the delayed close coroutine.
                            if (outbreakUIManager.inventoryManager.isOpen) {
                                outbreakUIManager.inventoryManager.CloseMenu();
                            }
                            savingIndicatorFader.StartAnimation();
                            outbreakUIManager.inspectManager.DisplayTextDirect(4f, "Your game has been successfully saved.");
                        }
                    }
                    else if (hit.collider.gameObject.tag == "Door")
                    {
                        OutbreakDoor outbreakDoor = hit.collider.gameObject.GetComponent<OutbreakDoor>();
                        if (outbreakDoor != null) {
                            // A successful unlock consumes the item and counts one solved puzzle
                            // in the game state and, when Steam is initialized, in the Steam
                            // stats.
                            if (outbreakDoor.TryUnlock(type)) {
                                RemoveItemAtSlotID(currentSlot);
                                if (gsm != null){
                                    gsm.gsm.puzzlesSolved++;
                                }
                                if (SteamManager.Initialized && steamStats != null) {
                                    steamStats.IncrementStat(SteamStatsAndAchievements.Stat.PUZZLES_SOLVED, 1, true);
                                }
                                outbreakUIManager.inspectManager.DisplayTextDirect(4f, "Used the " +  ii.IdToName(type) + ".");
                            }
                            else {
                                outbreakUIManager.inspectManager.DisplayTextDirect(4f, ii.IdToName(type) +" won't work here.");
                            }
                        }
                    }
                }
                else
                {
                    outbreakUIManager.inspectManager.DisplayTextDirect(4f, "Nothing in front of me to use the " + ii.IdToName(type) + " on.");
                }
                EventSystem.current.SetSelectedGameObject(inventorySlots[currentSlot].gameObject);
                currentSlot = -1;
                UpdateInventoryUI();
                return;
            }
            else
            {
                bool canItemBeEquipped = ii.CanItemBeEquipped(type);
                if (canItemBeEquipped) {
                    // Using the equipped item again unequips it, and any other equippable item
                    // becomes the equipped one. The character only changes what it holds when the
                    // menu closes.
                    if (currentSlot == equippedSlot)
                    {
                        equippedSlot = -1;
                    }
                    else
                    {
                        equippedSlot = currentSlot;
                    }
                    EventSystem.current.SetSelectedGameObject(inventorySlots[currentSlot].gameObject);
                    currentSlot = -1;
                    Debug.Log("Equipped item is now: " + equippedSlot);
                    UpdateInventoryUI();
                    return;
                }
                else
                {
                    // Consumables heal, cure poison, or both. Each branch refuses the item when it
                    // would have no effect.
                    bool canItemBeConsumed = ii.CanItemBeConsumed(type);
                    if (canItemBeConsumed) {
                        bool needToHeal = false;
                        bool needToCure = false;
                        bool canItemHeal = ii.CanItemHeal(type);
                        bool canItemCurePoison = ii.CanItemCurePoison(type);
                        // An item that both heals and cures is used if either effect is needed. It
                        // is refused only when the character is not poisoned and HealthValue is at
                        // least 100.
                        if (canItemHeal && canItemCurePoison) {
                            if (playerObj.GetComponent<OutbreakPlayer>().isPoisoned) {
                                needToCure = true;
                            }
                            // A HealthValue of 100 counts as full health in all three branches.
                            if (playerHealth.HealthValue < 100) {
                                needToHeal = true;
                            }
                            if (!needToCure && !needToHeal) {
                                if (currentSlot >= 0 && currentSlot <= 15) {
                                    EventSystem.current.SetSelectedGameObject(inventorySlots[currentSlot].gameObject);
                                }
                                else {
                                    EventSystem.current.SetSelectedGameObject(inventorySlots[0].gameObject);
                                }
                                currentSlot = -1;
                                UpdateInventoryUI();
                                outbreakUIManager.inspectManager.DisplayTextDirect(4f, "You already have perfect health and are not bleeding.");
                                return;
                            }
                        }
                        else if (canItemHeal) {
                            // A heal-only item is refused at 100 or more.
                            if (playerHealth.HealthValue >= 100) {
                                if (currentSlot >= 0 && currentSlot <= 15) {
                                    EventSystem.current.SetSelectedGameObject(inventorySlots[currentSlot].gameObject);
                                }
                                else {
                                    EventSystem.current.SetSelectedGameObject(inventorySlots[0].gameObject);
                                }
                                currentSlot = -1;
                                UpdateInventoryUI();
                                outbreakUIManager.inspectManager.DisplayTextDirect(4f, "You already have perfect health.");
                                return;
                            }
                            needToHeal = true;
                        }
                        else if (canItemCurePoison) {
                            // A cure-only item is refused when the character is not poisoned.
                            if (!playerObj.GetComponent<OutbreakPlayer>().isPoisoned) {
                                if (currentSlot >= 0 && currentSlot <= 15) {
                                    EventSystem.current.SetSelectedGameObject(inventorySlots[currentSlot].gameObject);
                                }
                                else {
                                    EventSystem.current.SetSelectedGameObject(inventorySlots[0].gameObject);
                                }
                                currentSlot = -1;
                                UpdateInventoryUI();
                                outbreakUIManager.inspectManager.DisplayTextDirect(4f, "You aren't bleeding.");
                                return;
                            }
                            needToCure = true;
                        }
                        // The heal counters rise once per use, whichever effect applied.
                        if (needToCure || needToHeal) {
                            if (gsm != null && gsm.gsm != null) {
                                gsm.gsm.timesHealed++;
                            }
                            if (SteamManager.Initialized && steamStats != null) {
                                steamStats.IncrementStat(SteamStatsAndAchievements.Stat.TIMES_HEALED, 1, true);
                            }
                        }
                        // Clearing the poison flag also changes the vitals display, which reads
                        // this same flag.
                        if (needToCure) {
                            playerObj.GetComponent<OutbreakPlayer>().isPoisoned = false;
                        }
                        string feedbackMessage = "";
                        if (needToHeal) {
                            // The heal amount depends on the type. A healing type not listed here
                            // heals nothing but is still removed below.
                            switch(type) {
                                case 2: // Painkillers
                                playerHealth.Heal(35);
                                feedbackMessage = "The painkillers have restored a little health.";
                                break;
                                case 12: // Aid Spray
                                playerHealth.Heal(100);
                                feedbackMessage = "The Aid Spray has fully restored your health.";
                                break;
                                case 13: // Remedy
                                playerHealth.Heal(100);
                                feedbackMessage = "The Remedy has fully restored your health.";
                                break;
                                case 14: // First Aid kit
                                playerHealth.Heal(100);
                                feedbackMessage = "The First Aid Kit has fully restored your health\nand cured any bleeding.";
                                break;
                            }
                        }
                        // Type 11 gets its message here rather than from the switch.
                        if (type == 11) {
                            feedbackMessage = "The Coagulant has stopped your bleeding.";
                        }
                        // The whole slot is cleared, whatever its capacity.
                        RemoveItemAtSlotID(currentSlot);
                        outbreakUIManager.inspectManager.DisplayTextDirect(4f, feedbackMessage);
                        if (currentSlot >= 0 && currentSlot <= 15) {
                            EventSystem.current.SetSelectedGameObject(inventorySlots[currentSlot].gameObject);
                        }
                        else {
                            EventSystem.current.SetSelectedGameObject(inventorySlots[0].gameObject);
                        }
                        currentSlot = -1;
                        UpdateInventoryUI();
                        return;
                    }
                    else {
                        outbreakUIManager.inspectManager.DisplayTextDirect(4f, "This cannot be used directly.");
                        if (currentSlot >= 0 && currentSlot <= 15) {
                            EventSystem.current.SetSelectedGameObject(inventorySlots[currentSlot].gameObject);
                        }
                        else {
                            EventSystem.current.SetSelectedGameObject(inventorySlots[0].gameObject);
                        }
                        currentSlot = -1;
                        UpdateInventoryUI();
                        return;
                    }
                }
            }
        }
    }

    /// <summary>
    /// First step of combining. It checks that the current slot holds a combinable item, then sets
    /// combine mode and leaves currentSlot on that slot so the next UseSlot can pair it.
    /// </summary>
    public void StartCombine()
    {
        if (Debug.isDebugBuild)
        {
            Debug.Log("Starting StartCombine()");
        }
        audioSource.Play();
        // While combine mode is on, a second call only plays the sound, so the first pick is not
        // replaced.
        if (isCombineModeEnabled) // breaks logic for another item to be selected
        {
            return;
        }
        // An invalid slot returns without a redraw and without clearing currentSlot.
        if (currentSlot < 0 || currentSlot > 15 )
        {
            if (Debug.isDebugBuild)
            {
                Debug.Log("Invalid Inventory Slot Selected in StartCombine()");
            }  
            return;
        }
        int type = inventorySlots[currentSlot].type;
        int capacity = inventorySlots[currentSlot].capacity;
        if (type == -1)
        {
            EventSystem.current.SetSelectedGameObject(inventorySlots[currentSlot].gameObject);
            currentSlot = -1;
            UpdateInventoryUI();
            return;
        }
        bool isCombinationPossible = ii.CanItemBeCombined(type);
        if (!isCombinationPossible){
            outbreakUIManager.inspectManager.DisplayTextDirect(4f, "This item cannot be combined with any other item.");
            EventSystem.current.SetSelectedGameObject(inventorySlots[currentSlot].gameObject);
            currentSlot = -1;
            UpdateInventoryUI();
            return;
        }

        // currentSlot is not reset here; UseSlot reads it as the first item of the pair.
        isCombineModeEnabled = true;
        EventSystem.current.SetSelectedGameObject(inventorySlots[currentSlot].gameObject);
        UpdateInventoryUI();
        return;        
    }

    /// <summary>
    /// Combines the first pick (prevCurrentSLot) with the second (currentSlot). Matching ammo is
    /// pooled, two recipes turn the first slot into a new item and clear the second, and anything
    /// else is refused.
    /// </summary>
    public void FinishCombine(int prevCurrentSLot)
    {
        if (Debug.isDebugBuild)
        {
            Debug.Log("Starting FinishCombine()");
        }
        // Either index being -1 makes the pair invalid.
        if (prevCurrentSLot == -1 || currentSlot == -1) {
            outbreakUIManager.inspectManager.DisplayTextDirect(4f, "Not a valid combination.");
            currentSlot = -1;
            isCombineModeEnabled = false;
            UpdateInventoryUI();
            return;
        }

        EventSystem.current.SetSelectedGameObject(inventorySlots[prevCurrentSLot].gameObject);
        int type1 = inventorySlots[prevCurrentSLot].type;
        int capacity1 = inventorySlots[prevCurrentSLot].capacity;
        int type2 = inventorySlots[currentSlot].type;
        int capacity2 = inventorySlots[currentSlot].capacity;
        bool isAmmoType1 = ii.IsAmmo(type1);
        bool isAmmoType2 = ii.IsAmmo(type2);
        // Both stacks are cleared and their sum is added back from the first empty or partial
        // slot. Example with a maximum of 15: 10 + 8 gives 18, which fills one slot to 15 and,
        // when the type may span slots, puts 3 in the next.
        if (isAmmoType1 && isAmmoType2 && type1 == type2)
        {
            RemoveItemAtSlotID(prevCurrentSLot);
            RemoveItemAtSlotID(currentSlot);
            int amountNotDistributed = 0;

            AddItemToInventory(type2, capacity1 + capacity2, out amountNotDistributed);

            EventSystem.current.SetSelectedGameObject(inventorySlots[prevCurrentSLot].gameObject);
            currentSlot = -1;
            isCombineModeEnabled = false;
            UpdateInventoryUI();
            return;
        }
        else if (type1 == 2 && type2 == 10 || type1 == 10 && type2 == 2) // Painkillers & Vial
        {
            inventorySlots[prevCurrentSLot].type = 13; // create Remedy
            inventorySlots[prevCurrentSLot].capacity = 1;
        }
        else if (type1 == 11 && type2 == 13 || type1 == 13 && type2 == 11) // Coagulant & Remedy
        {
            inventorySlots[prevCurrentSLot].type = 14; // create First Aid Kit
            inventorySlots[prevCurrentSLot].capacity = 1;
        }
        else
        {
            outbreakUIManager.inspectManager.DisplayTextDirect(4f, "Not a valid combination.");
            EventSystem.current.SetSelectedGameObject(inventorySlots[currentSlot].gameObject);
            currentSlot = -1;
            isCombineModeEnabled = false;
            UpdateInventoryUI();
            return;
        }
        // For either recipe, the second item is used up and the result stays in the first slot,
        // which is selected again.
        RemoveItemAtSlotID(currentSlot);
        EventSystem.current.SetSelectedGameObject(inventorySlots[prevCurrentSLot].gameObject);
        currentSlot = -1;
        isCombineModeEnabled = false;
        UpdateInventoryUI();
    }

    /// <summary>
    /// Clears one storage slot. Indices outside 0 to 62 are ignored.
    /// </summary>
    public void RemoveStorageItemAtSlotID(int slotID) {
        if (slotID < 0 || slotID > 62) {
            return;
        }
        storageInventorySlots[slotID].type = -1;
        storageInventorySlots[slotID].capacity = 0;
    }

    /// <summary>
    /// Clears one inventory slot. Indices outside 0 to 15 are ignored. equippedSlot is not changed
    /// here, so any caller that can empty the equipped slot resets it itself.
    /// </summary>
    public void RemoveItemAtSlotID(int slotID)
    {
        if (slotID < 0 || slotID > 15)
        {
            return;
        }
        inventorySlots[slotID].type = -1;
        inventorySlots[slotID].capacity = 0;
    }

    /// <summary>
    /// Reports whether at least one unit of the type fits: it is true on the first empty slot, or
    /// same-type stack below the maximum, within inventorySize. The capacity argument is not read,
    /// so callers place what fits and handle the rest through amountNotDistributed.
    /// </summary>
    public bool IsRoomForItemInInventory(int type, int capacity)
    {
        if (type == -1)
        {
            return false;
        }

        // Type 15 is decided by inventorySize alone: the answer is true when inventorySize is 14
        // or less.
        if (type == 15)
        {
            if (inventorySize <= 14) {
                return true;
            }
            else {
                return false;
            }
        }

        // Per-type stack limit, used to judge whether a same-type slot still has room.
        int maxCapacity = ii.IdToMaxCapacity(type);

        for (int i = 0; i < inventorySize; i++)
        {
            if (inventorySlots[i].type == -1)
            {
                return true;
            }
            if (inventorySlots[i].type == type && inventorySlots[i].capacity < maxCapacity)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Storage version of the room check, scanning every storage slot. Type 15 still depends on
    /// inventorySize.
    /// </summary>
    public bool IsRoomForItemInStorage(int type, int capacity)
    {
        if (type == -1)
        {
            return false;
        }

        if (type == 15)
        {
            if (inventorySize <= 14) {
                return true;
            }
            else {
                return false;
            }
        }

        int maxCapacity = ii.IdToMaxCapacity(type);

        for (int i = 0; i < storageInventorySlots.Length; i++)
        {
            if (storageInventorySlots[i].type == -1)
            {
                return true;
            }
            if (storageInventorySlots[i].type == type && storageInventorySlots[i].capacity < maxCapacity)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Spreads capacity units of a type over inventory slots. It returns true once everything is
    /// placed, and false when it runs out of slots or the type may not span slots.
    /// amountNotDistributed reports what was left over. Type -1 places nothing.
    /// </summary>
    public bool AddItemToInventory(int type, int capacity, out int amountNotDistributed)
    {
        if (type == -1)
        {
            amountNotDistributed = capacity;
            return false;
        }
        bool finishedDistributingItemToInventory = false;
        int maxCapacity = ii.IdToMaxCapacity(type);
        int remainingCapacity = capacity;
        amountNotDistributed = capacity;

        // The loop ends only through one of its returns.
        while (!finishedDistributingItemToInventory)
        {
            int index = -1;
            // Each pass takes the first slot in index order that is empty or a same-type stack
            // below the maximum, so an empty slot ahead of a partial stack is filled first.
            for (int i = 0; i < inventorySize; i++)
            {
                if (inventorySlots[i].type == -1)
                {
                    index = i;
                    break;
                }
                if (inventorySlots[i].type == type && inventorySlots[i].capacity < maxCapacity)
                {
                    index = i;
                    break;
                }
            }
            if (index == -1)
            {
                return false;
            }

            int sizeRemaining = maxCapacity - inventorySlots[index].capacity;
            // Example with a maximum of 15: slots [ammo 10, empty] and 12 to add. The first pass
            // finds room for 5, fills slot 0 to 15 and leaves 7. The next pass puts the 7 in slot
            // 1 and returns true with 0 left over.
            if (remainingCapacity <= sizeRemaining)
            {
                amountNotDistributed -= remainingCapacity;
                inventorySlots[index].type = type;
                inventorySlots[index].capacity += remainingCapacity;
                remainingCapacity = 0;
                UpdateInventoryUI();
                return true;
            }
            else
            {
                amountNotDistributed -= sizeRemaining;
                inventorySlots[index].type = type;
                inventorySlots[index].capacity += sizeRemaining;
                remainingCapacity -= sizeRemaining;
                // For types that may not span slots, filling one slot ends the call. The leftover
                // stays in amountNotDistributed, and the result is false.
                if (!ii.CanAllocateDuplicateSlots(type))
                {
                    UpdateInventoryUI();
                    return false;                    
                }
            }
        }
        UpdateInventoryUI();
        return false;
    }

    /// <summary>
    /// Same distribution as AddItemToInventory, over the whole storage array and without an
    /// inventorySize limit.
    /// </summary>
    public bool AddItemToStorage(int type, int capacity, out int amountNotDistributed)
    {
        if (type == -1)
        {
            amountNotDistributed = capacity;
            return false;
        }
        bool finishedDistributingItemToInventory = false;
        int maxCapacity = ii.IdToMaxCapacity(type);
        int remainingCapacity = capacity;
        amountNotDistributed = capacity;

        while (!finishedDistributingItemToInventory)
        {
            int index = -1;
            for (int i = 0; i < storageInventorySlots.Length; i++)
            {
                if (storageInventorySlots[i].type == -1)
                {
                    index = i;
                    break;
                }
                if (storageInventorySlots[i].type == type && storageInventorySlots[i].capacity < maxCapacity)
                {
                    index = i;
                    break;
                }
            }
            if (index == -1)
            {
                return false;
            }

            int sizeRemaining = maxCapacity - storageInventorySlots[index].capacity;
            if (remainingCapacity <= sizeRemaining)
            {
                amountNotDistributed -= remainingCapacity;
                storageInventorySlots[index].type = type;
                storageInventorySlots[index].capacity += remainingCapacity;
                remainingCapacity = 0;
                UpdateInventoryUI();
                return true;
            }
            else
            {
                amountNotDistributed -= sizeRemaining;
                storageInventorySlots[index].type = type;
                storageInventorySlots[index].capacity += sizeRemaining;
                remainingCapacity -= sizeRemaining;
                if (!ii.CanAllocateDuplicateSlots(type))
                {
                    UpdateInventoryUI();
                    return false;                    
                }
            }
        }
        UpdateInventoryUI();
        return false;
    }

    /// <summary>
    /// Takes up to amount of a type from the first matching slots in index order, adding to
    /// amountRemoved as it goes. Example: stacks of 5 and 7, removing 9. The first slot gives 5 and
    /// is cleared if the type is removed at zero; the next pass takes 4 from the 7, leaving 3, and
    /// returns true with amountRemoved 9. If less is held, the result is false and amountRemoved is
    /// what was found.
    /// </summary>
    public bool RemoveFromInventory(int type, int amount, out int amountRemoved)
    {
        bool finishedRemovingItemFromInventory = false;
        int remainingAmount = amount;
        amountRemoved = 0;
        while (!finishedRemovingItemFromInventory)
        {
            int index = -1;
            for (int i = 0; i < inventorySize; i++)
            {
                if (inventorySlots[i].type == type)
                {
                    index = i;
                    break;
                }
            }
            if (index == -1)
            {
                return false;
            }

            // The slot runs out before the request is met, or exactly meets it.
            if (remainingAmount >= inventorySlots[index].capacity)
            {
                amountRemoved += inventorySlots[index].capacity;
                remainingAmount -= inventorySlots[index].capacity;
                inventorySlots[index].capacity = 0;

                // A type kept at zero capacity stays in its slot. Returning right after it stops a
                // later pass from finding the same empty stack again, so the call can return true
                // having taken less than amount.
                if (ii.ShouldRemoveItemAtZeroCapacity(type))
                {
                    inventorySlots[index].type = -1;
                    // An equipped item that runs out is unequipped along with its slot.
                    if (index == equippedSlot)
                    {
                        equippedSlot = -1;
                    }
                    // The request is met once nothing remains, even when this was the last slot.
                    if (remainingAmount == 0)
                    {
                        UpdateInventoryUI();
                        return true;
                    }
                }
                else
                {
                    UpdateInventoryUI();
                    return true;
                }
            }
            else
            {
                // The slot holds more than is still needed, so it keeps the difference.
                amountRemoved += remainingAmount;
                inventorySlots[index].capacity -= remainingAmount;
                UpdateInventoryUI();
                return true;
            }
        }
        UpdateInventoryUI();
        return false;
    }

    /// <summary>
    /// Storage counterpart of RemoveFromInventory. The equipped item is never in storage, so
    /// equippedSlot is left alone.
    /// </summary>
    public bool RemoveFromStorage(int type, int amount, out int amountRemoved)
    {
        bool finishedRemovingItemFromInventory = false;
        int remainingAmount = amount;
        amountRemoved = 0;
        while (!finishedRemovingItemFromInventory)
        {
            int index = -1;
            // Searches the whole storage array, not limited by inventorySize.
            for (int i = 0; i < storageInventorySlots.Length; i++)
            {
                if (storageInventorySlots[i].type == type)
                {
                    index = i;
                    break;
                }
            }
            if (index == -1)
            {
                return false;
            }

            if (remainingAmount >= storageInventorySlots[index].capacity)
            {
                amountRemoved += storageInventorySlots[index].capacity;
                remainingAmount -= storageInventorySlots[index].capacity;
                storageInventorySlots[index].capacity = 0;

                if (ii.ShouldRemoveItemAtZeroCapacity(type))
                {
                    storageInventorySlots[index].type = -1;
                    if (remainingAmount == 0)
                    {
                        UpdateInventoryUI();
                        return true;
                    }
                }
                else
                {
                    UpdateInventoryUI();
                    return true;
                }
            }
            else
            {
                amountRemoved += remainingAmount;
                storageInventorySlots[index].capacity -= remainingAmount;
                UpdateInventoryUI();
                return true;
            }
        }
        UpdateInventoryUI();
        return false;
    }

    /// <summary>
    /// Total capacity of the type across every storage slot, or 0 when none is held.
    /// </summary>
    public int GetAmountInStorage(int type){
        int amount = 0;
        for (int i = 0; i < storageInventorySlots.Length; i++)
        {
            if (storageInventorySlots[i].type == type)
            {
                amount += storageInventorySlots[i].capacity;
            }
        }
        return amount;
    }

    /// <summary>
    /// Counts only the first inventorySize slots, the same range the add and remove routines can
    /// reach.
    /// </summary>
    public int GetAmountInInventory(int type){
        int amount = 0;
        for (int i = 0; i < inventorySize; i++)
        {
            if (inventorySlots[i].type == type)
            {
                amount += inventorySlots[i].capacity;
            }
        }
        return amount;
    }

    /// <summary>
    /// Adds a fixed set of items through AddItemToInventory in order. Any leftover from one call is
    /// overwritten by the next, and the order decides which items get the free slots.
    /// </summary>
    public void AddDebugItems()
    {
        int amountNotDistributed = 0;
        AddItemToInventory(0, 15, out amountNotDistributed);
        AddItemToInventory(1, 5, out amountNotDistributed);
        AddItemToInventory(3, 8, out amountNotDistributed);
        AddItemToInventory(4, 20, out amountNotDistributed);
        AddItemToInventory(5, 20, out amountNotDistributed);
        AddItemToInventory(6, 120, out amountNotDistributed);
        AddItemToInventory(7, 7, out amountNotDistributed);
        AddItemToInventory(8, 12, out amountNotDistributed);
        AddItemToInventory(9, 1, out amountNotDistributed);
        AddItemToInventory(2, 1, out amountNotDistributed); //Painkiller
        AddItemToInventory(10, 1, out amountNotDistributed); //Vial
        AddItemToInventory(11, 1, out amountNotDistributed); //Coagulant
        AddItemToInventory(13, 1, out amountNotDistributed); //Remedy
        AddItemToInventory(12, 1, out amountNotDistributed); //Aid Spray
        AddItemToInventory(14, 1, out amountNotDistributed); //First Aid Kit
        UpdateInventoryUI();
    }

    /// <summary>
    /// Real-time stamp of the previous vitals check, used only by VitalsUpdate.
    /// </summary>
    float lastTime;

    /// <summary>
    /// Endless coroutine that advances the vitals animation about every 0.06 seconds of real time,
    /// and recolors the display and its text from the poison flag and HealthValue.
    /// </summary>
    IEnumerator VitalsUpdate() {
        lastTime = Time.realtimeSinceStartup;
        float deltaTime = 0;
        while(true) {
            float timeToWait = 0.06f;
            // Time.realtimeSinceStartup is unaffected by Time.timeScale, so the animation keeps
            // its pace while game time is slowed or stopped. Each frame's elapsed time is
            // subtracted until at least 0.06 seconds have passed.
            while(timeToWait > 0) {
                deltaTime = Time.realtimeSinceStartup - lastTime;
                lastTime = Time.realtimeSinceStartup;
                timeToWait -= deltaTime;
                yield return null;
            }
            currentVitalImage += 1;
            // Wraps to the first frame after the last one.
            if (currentVitalImage >= vitalsAlive.Length) {
                currentVitalImage = 0;
            }
            vitalsImage.overrideSprite = vitalsAlive[currentVitalImage];

            // Fetches the health component again if the reference has become null.
            if (playerHealth == null) {
                playerHealth = playerObj.GetComponent<Opsive.UltimateCharacterController.Traits.CharacterHealth>();
            }

            // Poison takes priority and is shown as Bleeding. Otherwise the health thresholds are
            // tried from the lowest up. Example: HealthValue 45 fails the 30 check and passes the
            // 60 check, so the display reads Caution in orange.
            if (outbreakPlayer.isPoisoned) {
                vitalsImage.color = new Color(0.5f, 0, 0.5f, .7f);
                vitalsText.color = new Color(0.5f, 0, 0.5f, .7f);
                vitalsText.text = "Bleeding";
            }
            else if (playerHealth.HealthValue <= 0) {
                vitalsImage.color = new Color(1, 0, 0, .7f);
                vitalsText.color = new Color(1, 0, 0, .7f);
                vitalsText.text = "Dead";
            }
            else if (playerHealth.HealthValue <= 30) {
                vitalsImage.color = new Color(1, 0, 0, .7f);
                vitalsText.color = new Color(1, 0, 0, .7f);
                vitalsText.text = "Danger";
            }
            else if (playerHealth.HealthValue <= 60) {
                vitalsImage.color = new Color(1, 0.6f, 0, .7f);
                vitalsText.color = new Color(1, 0.6f, 0, .7f);
                vitalsText.text = "Caution";
            }
            else if (playerHealth.HealthValue <= 80) {
                vitalsImage.color = Color.yellow;
                vitalsText.color = Color.yellow;
                vitalsText.text = "Warning";
            }
            else {
                vitalsImage.color = Color.green;
                vitalsText.color = Color.green;
                vitalsText.text = "Fine";
            }
        }
    }  

    /// <summary>
    /// Handler for the controller's aim-start event. Each handled event records whether the
    /// character is aiming, which OpenMenu and OpenStorageMenu check.
    /// </summary>
    void OnAim(bool aim, bool inputStart) {
        // Events not raised from input are ignored and leave isAiming unchanged.
        if(!inputStart) {
            return;
        }
        if (Debug.isDebugBuild) {
            Debug.Log("Aim is: " + aim.ToString());
        }
        // Any aim change also blocks the Inventory button for one second.
        inventoryCooldown = 1.0f;
        isAiming = aim; 
    }

    /// <summary>
    /// Removes the aim handler registered in Awake, using the same character object, event name and
    /// method.
    /// </summary>
    void OnDestroy() { 
        Opsive.UltimateCharacterController.Events.EventHandler.UnregisterEvent<bool, bool>(playerObj, "OnAimAbilityStart", OnAim);
    }
}
