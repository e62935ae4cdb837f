/*
 * Drives story mode through Play and Host to check the inventory manager, the storage cache and
 * the save file. Every test first reaches the gameplay scene with StartStory, then puts items in
 * directly through the manager's API or by clicking buttons and pressing inputs. It then asserts
 * on slot types and capacities, the equipped slot, the text in the inspect box, storage slots and
 * the saved JSON. A slot type of -1 is what these assertions expect for an emptied slot. Slot
 * helpers click in the order the menus need: a slot is selected first, and then a button acts on
 * that selection.
 */
using System.IO;
using Opsive.UltimateCharacterController.Character;
using Opsive.UltimateCharacterController.Character.Abilities.Items;
using Opsive.UltimateCharacterController.Traits;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>The inventory, the storage box, saving and loading.</summary>
public class InventoryTests : GameTest
{
    static OutbreakInventoryManager Inv
    {
        get { return Play.Inventory; }
    }

    /// <summary>
    /// This is the message line the inventory writes after an action, such as a refusal, a use or a
    /// discard.
    /// </summary>
    static string Said
    {
        get { return Obj("Inspect Text").GetComponent<Text>().text; }
    }

    /// <summary>
    /// Returns the amount that did not fit, which the manager reports through its out parameter;
    /// most tests ignore it.
    /// </summary>
    static int Add(int type, int capacity)
    {
        int left;
        Inv.AddItemToInventory(type, capacity, out left);
        return left;
    }

    static void Select(int slot)
    {
        Play.Click(Inv.inventorySlots[slot].gameObject, 0.2f);
    }

    /// <summary>
    /// Use acts on the selected slot, so the slot is clicked first; in storage mode the same button
    /// transfers the slot instead.
    /// </summary>
    static void UseSlot(int slot)
    {
        Select(slot);
        Play.Click("Use Button", 0.2f);
    }

    /// <summary>
    /// The second selection completes the combination, so tests check the result right after this
    /// returns.
    /// </summary>
    static void Combine(int first, int second)
    {
        Select(first);
        Play.Click("Combine Button", 0.2f);
        Select(second);
    }

    static T Ability<T>() where T : Opsive.UltimateCharacterController.Character.Abilities.Ability
    {
        return Play.Gwen.GetComponent<UltimateCharacterLocomotion>().GetAbility<T>();
    }

    [Fact]
    public void J14_EquippingRunsTheCharactersAbilityOnCloseAndTheVitalsFollowHealth()
    {
        StartStory();
        // By the discard test's messages, type 0 is the Handgun and type 1 is its ammo.
        Add(0, 15);
        Play.Press("Inventory");
        Assert.True(Inv.isOpen);
        Assert.Equal("Fine", Inv.vitalsText.text);
        // The adding test fills exactly slots 0 to 3 before running out of room, so the default
        // size is four and slot 4's button is not interactable.
        Assert.False(Inv.inventorySlots[4].inventoryButton.interactable);

        // The slot is marked equipped at once, but EquipUnequip only selects item set 1 after Back
        // closes the menu.
        UseSlot(0);
        Assert.Equal(0, Inv.equippedSlot);
        Play.Press("Back", 2f);
        Assert.False(Inv.isOpen);
        Assert.Equal(1, Ability<EquipUnequip>().itemSetIndex);

        int toggles = Ability<ToggleEquip>().timesStarted;
        Play.Press("Inventory");
        // After slot 0 is clicked, the first quick use leaves it equipped; once slot 0 is the
        // EventSystem's selected object, quick use unequips it, and closing starts ToggleEquip
        // exactly once more.
        Select(0);
        Play.Press("InventoryQuickUse", 0.2f);
        Assert.Equal(0, Inv.equippedSlot);
        EventSystem.current.SetSelectedGameObject(Inv.inventorySlots[0].gameObject);
        Play.Press("InventoryQuickUse", 0.2f);
        Assert.Equal(-1, Inv.equippedSlot);
        Play.Press("Back", 2f);
        Assert.Equal(toggles + 1, Ability<ToggleEquip>().timesStarted);

        // Fifty damage turns Fine into Caution, and poisoning at the same health turns it into
        // Bleeding; each change is read after Host.Run, not in the same frame.
        Play.Gwen.GetComponent<CharacterHealth>().Damage(50f);
        Host.Run(0.5f);
        Assert.Equal("Caution", Inv.vitalsText.text);
        Play.Gwen.GetComponent<OutbreakPlayer>().isPoisoned = true;
        Host.Run(0.5f);
        Assert.Equal("Bleeding", Inv.vitalsText.text);
    }

    [Theory]
    [InlineData("aiming")]
    [InlineData("reloading")]
    [InlineData("knocked down")]
    [InlineData("cooling down")]
    [InlineData("reading")]
    public void J14_TheInventoryOpensOnlyWhenNothingElseIsGoingOn(string state)
    {
        StartStory();
        // Aiming is raised as a character event on Gwen, while the other states set inventory
        // manager fields or open a note.
        if (state == "aiming") Opsive.UltimateCharacterController.Events.EventHandler.ExecuteEvent(Play.Gwen, "OnAimAbilityStart", true, true);
        if (state == "reloading") Inv.isReloading = true;
        if (state == "knocked down") Inv.knockedDown = true;
        if (state == "reading") Find<OutbreakNoteManager>().OpenMenu(0);
        // Every case but aiming sets the cooldown, to 5 for cooling down and 0 otherwise, so the
        // other refusals can't come from a leftover cooldown.
        if (state != "aiming") Inv.inventoryCooldown = state == "cooling down" ? 5f : 0f;
        Play.Press("Inventory", 0.1f);
        Assert.False(Inv.isOpen);
    }

    [Fact]
    public void J14_AddingSpreadsOverSlotsUpToTheStackLimitAndReportsTheLeftover()
    {
        StartStory();
        // A hundred of type 1 fills stacks of 30 over slots 0 to 3 as 30, 30, 30 and 10, with
        // nothing left over.
        Assert.Equal(0, Add(1, 100));
        Assert.Equal(new[] { 30, 30, 30, 10 }, System.Array.ConvertAll(Inv.inventorySlots, s => s.capacity)[..4]);
        // Another 30 tops slot 3 up from 10 to 30 and reports the other 10, after which no slot
        // has room for type 1 or type 2.
        Assert.Equal(10, Add(1, 30));
        Assert.False(Inv.IsRoomForItemInInventory(1, 1));
        Assert.False(Inv.IsRoomForItemInInventory(2, 1));

        int left;
        // Only 15 of the 20 go into storage, so the call returns false with 5 left; the first
        // storage stack then holds those 15.
        Assert.False(Inv.AddItemToStorage(0, 20, out left));
        Assert.Equal(5, left);
        // A stack of type 6 holds 60, so 130 lands as 60, 60 and 10 after the type 0 stack.
        Assert.True(Inv.AddItemToStorage(6, 130, out left));
        Assert.Equal(new[] { 15, 60, 60, 10 }, System.Array.ConvertAll(Inv.storageInventorySlots, s => s.capacity)[..4]);
    }

    [Fact]
    public void J14_RemovingTakesFromTheFirstStacksAndUnequipsAnEmptiedSlot()
    {
        StartStory();
        // After these adds, slots 0 and 1 hold type 1 as 30 and 10 and slot 2 holds 15 of type 0.
        // Removing 35 takes all 30 from slot 0, which empties and unequips it, and then 5 from
        // slot 1.
        Add(1, 40);
        Add(0, 15);
        Inv.equippedSlot = 0;
        int removed;
        Assert.True(Inv.RemoveFromInventory(1, 35, out removed));
        Assert.Equal(35, removed);
        Assert.Equal(-1, Inv.inventorySlots[0].type);
        Assert.Equal(-1, Inv.equippedSlot);
        Assert.Equal(5, Inv.inventorySlots[1].capacity);

        // Asking for more than is held still succeeds and reports only what was there, 15 of the
        // 20.
        Assert.True(Inv.RemoveFromInventory(0, 20, out removed));
        Assert.Equal(15, removed);
        Assert.Equal(0, Inv.inventorySlots[2].type);
        // A type that is not held can't be removed, so the call returns false.
        Assert.False(Inv.RemoveFromInventory(3, 1, out removed));
        Assert.True(Inv.RemoveFromInventory(1, 5, out removed));
        Assert.Equal(-1, Inv.inventorySlots[1].type);

        int left;
        // The two type 10 items take storage slots 0 and 1, and type 2 takes slot 2. Emptying
        // storage slot 2 leaves equippedSlot at 2, so storage removal does not unequip.
        Inv.AddItemToStorage(10, 1, out left);
        Inv.AddItemToStorage(10, 1, out left);
        Inv.AddItemToStorage(2, 1, out left);
        Inv.equippedSlot = 2;
        Assert.True(Inv.RemoveFromStorage(2, 1, out removed));
        Assert.Equal(-1, Inv.storageInventorySlots[2].type);
        Assert.Equal(2, Inv.equippedSlot);
    }

    [Fact]
    public void J14_CombiningMergesAmmoMakesTheTwoRecipesAndRefusesAnythingElse()
    {
        StartStory();
        // The size is raised to 8 so that slot 4, set by hand to 10 of type 4, can take part; the
        // adds fill slots 0 to 3 with types 4, 2, 10 and 11.
        Inv.inventorySize = 8;
        Add(4, 8);
        Add(2, 1);
        Add(10, 1);
        Add(11, 1);
        Inv.inventorySlots[4].type = 4;
        Inv.inventorySlots[4].capacity = 10;
        Play.Press("Inventory");

        // A type 4 stack holds 12, so only 4 of slot 4's 10 move onto slot 0's 8, leaving 12 and
        // 6.
        Combine(0, 4);
        Assert.Equal(12, Inv.inventorySlots[0].capacity);
        Assert.Equal(6, Inv.inventorySlots[4].capacity);

        // Type 2 with type 11 is not a recipe, and combining slot 1 with itself leaves it
        // unchanged.
        Combine(1, 3);
        Assert.Equal("Not a valid combination.", Said);
        Combine(1, 1);
        Assert.Equal(2, Inv.inventorySlots[1].type);

        // Quick combine starts from the EventSystem selection, slot 1 with type 2, and the next
        // selected slot, 2 with type 10, is its partner. The result, type 13, lands in the first
        // slot and the second is emptied.
        EventSystem.current.SetSelectedGameObject(Inv.inventorySlots[1].gameObject);
        Play.Press("InventoryQuickCombine", 0.2f);
        Select(2);
        Assert.Equal(13, Inv.inventorySlots[1].type);
        Assert.Equal(-1, Inv.inventorySlots[2].type);
        // Type 11 with that type 13 gives type 14, which again lands in the first slot chosen.
        Combine(3, 1);
        Assert.Equal(14, Inv.inventorySlots[3].type);
        Assert.Equal(-1, Inv.inventorySlots[1].type);
    }

    [Fact]
    public void J14_ConsumingHealsOrCuresOnlyWhenNeeded()
    {
        StartStory();
        var health = Play.Gwen.GetComponent<CharacterHealth>();
        var player = Play.Gwen.GetComponent<OutbreakPlayer>();
        // Slots 0 to 3 hold type 2 (painkillers), 11 (Coagulant), 14 (heals and stops bleeding)
        // and 10, which can't be used on its own.
        Add(2, 1);
        Add(11, 1);
        Add(14, 1);
        Add(10, 1);
        Play.Press("Inventory");

        // At full health and not poisoned, each use is refused with a message and nothing is
        // consumed, since the same slots work later and timesHealed stays 0.
        UseSlot(0);
        Assert.Equal("You already have perfect health.", Said);
        UseSlot(1);
        Assert.Equal("You aren't bleeding.", Said);
        UseSlot(2);
        Assert.Equal("You already have perfect health and are not bleeding.", Said);
        UseSlot(3);
        Assert.Equal("This cannot be used directly.", Said);
        Assert.Equal(0, State.timesHealed);

        // After 60 damage, the painkillers leave health at 75, not full; type 14 then brings it to
        // 100 and cures the poison too.
        health.Damage(60f);
        UseSlot(0);
        Assert.Equal(75f, health.HealthValue);
        Assert.Equal("The painkillers have restored a little health.", Said);
        player.isPoisoned = true;
        UseSlot(1);
        Assert.False(player.isPoisoned);
        Assert.Equal("The Coagulant has stopped your bleeding.", Said);
        player.isPoisoned = true;
        UseSlot(2);
        Assert.False(player.isPoisoned);
        Assert.Equal(100f, health.HealthValue);
        // Three successful uses count three heals, and the used type 14 slot is emptied.
        Assert.Equal(3, State.timesHealed);
        Assert.Equal(-1, Inv.inventorySlots[2].type);
    }

    [Fact]
    public void J14_DiscardKeepsWeaponsAndKeysAndSlotsPastTheSizeAreCleared()
    {
        StartStory();
        Add(0, 15);
        Add(16, 1);
        Add(1, 30);
        Play.Press("Inventory");
        Select(0);
        Play.Click("Discard Button", 0.2f);
        Assert.Equal("You can't discard the Handgun.", Said);
        // Discarding the type 16 item leaves it in place, with no message checked.
        Select(1);
        Play.Click("Discard Button", 0.2f);
        Assert.Equal(16, Inv.inventorySlots[1].type);
        Select(2);
        Play.Click("Discard Button", 0.2f);
        Assert.Equal("You discarded the Handgun Ammo.", Said);
        Assert.Equal(-1, Inv.inventorySlots[2].type);

        // Slot 6 lies past the default size of four, so UpdateInventoryUI wipes a type written
        // there by hand and hides the slot's background.
        Inv.inventorySlots[6].type = 2;
        Inv.UpdateInventoryUI();
        Assert.Equal(-1, Inv.inventorySlots[6].type);
        Assert.False(Inv.inventorySlots[6].backgroundImage.enabled);
    }

    [Fact]
    public void J15_TheStorageBoxTakesItemsButNotTheEquippedOneAndGivesThemBack()
    {
        StartStory();
        Add(0, 15);
        Add(1, 30);
        // The Handgun in slot 0 is equipped before the cache is opened, so the later attempt to
        // store it is refused.
        Inv.equippedSlot = 0;
        Play.Face("Storage Cache");
        // Action while facing the cache opens the inventory in storage mode, where the Use button
        // reads TRANSFER.
        Play.Press("Action");
        Assert.True(Inv.isStorageMode);
        Assert.Equal("TRANSFER", Obj("Use Button Label").GetComponent<Text>().text);

        UseSlot(1);
        Assert.Equal(1, Inv.storageInventorySlots[0].type);
        Assert.Equal(-1, Inv.inventorySlots[1].type);
        UseSlot(0);
        Assert.Equal("Cannot store an equipped item.", Said);
        Assert.Equal(-1, Inv.storageInventorySlots[1].type);

        // Setting the EventSystem selection directly, without a click, is enough to show or clear
        // the stored item's name.
        EventSystem.current.SetSelectedGameObject(Inv.storageInventorySlots[0].gameObject);
        Assert.Equal("Handgun Ammo", Inv.storageItemNameText.text);
        EventSystem.current.SetSelectedGameObject(null);
        Assert.Equal("", Inv.storageItemNameText.text);

        // Clicking a storage slot moves its 30 back into the inventory and clears both the storage
        // slot and the name text.
        Play.Click(Inv.storageInventorySlots[0].gameObject);
        Assert.Equal("", Inv.storageItemNameText.text);
        Assert.Equal(30, Inv.GetAmountInInventory(1));
        Assert.Equal(-1, Inv.storageInventorySlots[0].type);
    }

    [Fact]
    public void J15_ATransferMovesOnlyWhatFits()
    {
        StartStory();
        int left;
        // The assertions below show that the 62 single type 2 items fill storage slots 0 to 61, so
        // 20 of type 1 goes into slot 62, the last of 63.
        for (int i = 0; i < 62; i++) Inv.AddItemToStorage(2, 1, out left);
        Inv.AddItemToStorage(1, 20, out left);
        Add(1, 30);
        Play.Face("Storage Cache");
        Play.Press("Action");
        // Only storage slot 62 has room: it goes from 20 to 30, so 10 of the 30 move and 20 stay
        // in inventory slot 0.
        UseSlot(0);
        Assert.Equal(30, Inv.storageInventorySlots[62].capacity);
        Assert.Equal(20, Inv.inventorySlots[0].capacity);
        Assert.Equal(1, Inv.inventorySlots[0].type);
    }

    [Fact]
    public void J16_AFloppyDiskAtTheTerminalWritesTheSave()
    {
        StartStory();
        // Using the picked-up disk at the terminal writes save.dat and uses the disk up, so the
        // saved slot 0 is already empty.
        Play.Face("Floppy Disk Pickup");
        Play.Press("Action");
        Play.Click("Pickup Yes Button");
        Play.Face("Save Terminal");
        Play.Press("Inventory");
        UseSlot(0);

        string json = File.ReadAllText(Application.persistentDataPath + "/save.dat");
        // The stub JsonUtility writes only public or [SerializeField] fields without
        // [NonSerialized], so timeAtStart is not one of those.
        Assert.DoesNotContain("timeAtStart", json);
        var saved = JsonUtility.FromJson<OutbreakGameStateManager.GameStateManager>(json);
        Assert.Equal("Highway", saved.spawnScene);
        Assert.Equal(new Vector3(75f, 0f, 4f), saved.spawnPoint);
        Assert.Equal(new Vector3(75f, 0f, 6f), saved.faceDir);
        // Slot lists are saved at full length, 16 and 63, not just the usable size, and the disk's
        // pickup is listed in forceObjDestroy.
        Assert.Equal(16, saved.inventorySlots.Count);
        Assert.Equal(63, saved.storageInventorySlots.Count);
        Assert.Contains("Floppy Disk Pickup", saved.forceObjDestroy);
        Assert.Equal(-1, saved.inventorySlots[0].type);
        Assert.Equal(0, Inv.GetAmountInInventory(17));
        // The saving indicator and the message show right after the use, and half a second later
        // the inventory has closed on its own.
        Assert.True(Obj("Saving Indicator").GetComponent<Image>().color.a > 0f);
        Assert.Equal("Your game has been successfully saved.", Said);
        Host.Run(0.5f);
        Assert.False(Inv.isOpen);
    }

    [Fact]
    public void J17_LoadingRestoresTheSavedSceneAndInventory()
    {
        StartStory();
        Add(0, 15);
        Add(1, 30);
        int left;
        Inv.AddItemToStorage(2, 1, out left);
        Inv.equippedSlot = 0;
        // The size is raised to 16 and slot 15 filled by hand, to check that a slot past the
        // default size is restored by a load.
        Inv.inventorySize = 16;
        Inv.inventorySlots[15].type = 2;
        Inv.inventorySlots[15].capacity = 1;
        // These lists name objects by GameObject name. After the load, the listed objects are gone
        // while Shotgun Pickup and Camp Path remain, and the ammo box takes its saved capacity of
        // 12.
        State.forceObjDestroy.Add("Hope's Bag");
        State.forceComboLockSolve.Add("Cruiser Trunk");
        State.forceDoorSolve.Add("Camp Gate");
        State.itemCapacityKey.Add("Handgun Ammo Box");
        State.itemCapacityValue.Add(12);
        State.spawnScene = Scenes.Gameplay;
        // The save is written directly rather than at a terminal; quitting to the title and
        // pressing Load then reads it into a freshly loaded gameplay scene.
        Find<OutbreakGameStateManager>().SaveGamePermenant();

        Play.Press("Quit");
        Play.Click("Quit Game Button");
        Play.WaitForScene("TitleScreen");
        Play.Click("Load Button");
        Play.WaitForScene(Scenes.Gameplay);

        Assert.Null(Obj("Hope's Bag"));
        Assert.Null(Obj("Cruiser Trunk"));
        Assert.NotNull(Obj("Shotgun Pickup"));
        Assert.Null(Obj("Camp Gate"));
        Assert.NotNull(Obj("Camp Path"));
        Assert.Equal(12, Obj("Handgun Ammo Box").GetComponent<OutbreakItem>().capacity);
        Assert.Equal(0, Inv.inventorySlots[0].type);
        Assert.Equal(30, Inv.inventorySlots[1].capacity);
        Assert.Equal(2, Inv.inventorySlots[15].type);
        Assert.Equal(2, Inv.storageInventorySlots[0].type);
        // The equipped slot is restored as well, and the character selects item set 1 again, as in
        // the equip test.
        Assert.Equal(0, Inv.equippedSlot);
        Assert.Equal(1, Ability<EquipUnequip>().itemSetIndex);
    }
}
