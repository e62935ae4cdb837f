/*
 * Exercises spawning and the Action button in a started story: fresh and loaded spawns, notes and
 * the notebook, inspecting, picking up, the combination lock and keys. Use faces a named object
 * and presses Action. UseFromInventory adds an item, opens the inventory, selects that item's slot
 * and presses Use. Most tests are built from these two helpers. Assertions read the live scene and
 * the shared State, whose forceObjDestroy, forceComboLockSolve, forceDoorSolve and item capacity
 * lists record taken objects, solved locks, opened doors and amounts left in partly taken items.
 */
using System.IO;
using Opsive.UltimateCharacterController.Traits;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Spawning and the Action button: notes, the notebook, inspecting, picking up, locks, doors.</summary>
public class PlayerTests : GameTest
{
    static string Said
    {
        get { return Obj("Inspect Text").GetComponent<Text>().text; }
    }

    static OutbreakUIManager UI
    {
        get { return Find<OutbreakUIManager>(); }
    }

    static void Use(string thing)
    {
        Play.Face(thing);
        Play.Press("Action");
    }

    [Fact]
    public void J07_AFreshStartSpawnsGwenAtTheSpawnPointAndArrangeFillsTheStorage()
    {
        // Difficulty 4 is set before the story starts, and the storage amounts asserted below are
        // the ones for that level.
        PlayerPrefs.SetInt("DifficultyLevel", 4);
        StartStory();
        Assert.Equal(Vector3.zero, Play.Gwen.transform.position);
        Assert.Equal(Vector3.forward, Play.Gwen.transform.forward);
        // timeAtStart must fall within the last minute, so it was set by this start.
        Assert.True(State.timeAtStart > System.DateTime.Now.AddMinutes(-1));
        Assert.Equal(60, Play.Inventory.GetAmountInStorage(1));
        Assert.Equal(120, Play.Inventory.GetAmountInStorage(6));
        Assert.Equal(2, Play.Inventory.GetAmountInStorage(14));
    }

    [Fact]
    public void J07_ALoadedSaveRestoresPositionFacingHealthAndBleeding()
    {
        Play.Boot();
        // The save is written after Boot and before LoadGame. faceDir (20, 0, 3) minus spawnPoint
        // (10, 0, 3) is (10, 0, 0), which matches the asserted forward of (1, 0, 0) once
        // normalized.
        File.WriteAllText(Application.persistentDataPath + "/save.dat",
            "{\"spawnScene\":\"Highway\",\"playerHealth\":75,\"isPlayerPoisoned\":true,\"spawnPoint\":{\"x\":10,\"y\":0,\"z\":3},\"faceDir\":{\"x\":20,\"y\":0,\"z\":3}}");
        Find<OutbreakTitleScreen>().LoadGame();
        Play.WaitForScene(Scenes.Gameplay);
        Assert.Equal(new Vector3(10f, 0f, 3f), Play.Gwen.transform.position);
        Assert.Equal(new Vector3(1f, 0f, 0f), Play.Gwen.transform.forward);
        Assert.Equal(75f, Play.Gwen.GetComponent<CharacterHealth>().HealthValue);
        Assert.True(Play.Gwen.GetComponent<OutbreakPlayer>().isPoisoned);
        // Health 75 of 100 must show as a blood amount of 0.25, which is 1 - 75/100, checked to 3
        // places.
        Assert.Equal(0.25f, Find<BleedBehavior>().BloodAmount, 3);
    }

    [Fact]
    public void J08_ANoteOpensPausedAndPagesToItsEnd()
    {
        StartStory();
        Use("Police Note");
        var notes = UI.noteManager;
        Assert.True(notes.isOpen);
        Assert.Equal("Police Note", notes.text.text);
        Assert.Equal(0f, Time.timeScale);
        // While a note is open the cursor must not be disabled, and notesFound[1] marks the note
        // as found.
        Assert.False(Find<Opsive.UltimateCharacterController.Integrations.Rewired.RewiredInput>().DisableCursor);
        Assert.True(State.notesFound[1]);

        // Previous on the first page keeps the same text but still adds exactly one played sound.
        int sounds = notes.audioSource.played.Count;
        Play.Click("Previous Page Button");
        Assert.Equal("Police Note", notes.text.text);
        Assert.Equal(sounds + 1, notes.audioSource.played.Count);

        int clicks = 0;
        while (clicks < 30 && Play.Click("Next Page Button")) clicks++;
        Assert.Equal(notes.notes.items[1].Length, clicks);
        Assert.False(notes.isOpen);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void J09_TheNotebookListsFoundNotesAndOpensOne()
    {
        StartStory();
        Use("Police Note");
        Play.Press("Back");
        Play.Press("OpenNotebook");
        Assert.True(UI.noteSelectorManager.isOpen);
        // Note 0 is listed without having been picked up here. Slots for notes not found get an
        // empty label and are not interactable.
        Assert.Equal("How to Play", Obj("Note 0 Button Label").GetComponent<Text>().text);
        Assert.Equal("Police Note", Obj("Note 1 Button Label").GetComponent<Text>().text);
        Assert.Equal("", Obj("Note 2 Button Label").GetComponent<Text>().text);
        Assert.False(Obj("Note 2 Button").GetComponent<Button>().interactable);

        Play.Click("Note 1 Button");
        Assert.False(UI.noteSelectorManager.isOpen);
        Assert.True(UI.noteManager.isOpen);
        Assert.Equal("Police Note", UI.noteManager.text.text);
    }

    [Fact]
    public void J09_TheNotebookIsRefusedWhileKnockedDownOrInAnotherMenu()
    {
        StartStory();
        // Each refusal is checked on its own: first knocked down with no menu open, then standing
        // up with the inventory open.
        Play.Inventory.knockedDown = true;
        Play.Press("OpenNotebook");
        Assert.False(UI.noteSelectorManager.isOpen);
        Play.Inventory.knockedDown = false;
        Play.Press("Inventory");
        Play.Press("OpenNotebook");
        Assert.False(UI.noteSelectorManager.isOpen);
    }

    [Fact]
    public void J10_InspectingShowsAFadingTextAndShowOnceItemsGo()
    {
        StartStory();
        var text = Obj("Inspect Text").GetComponent<Text>();
        Use("Burning Car");
        // The Burning Car text is still mostly visible at 1.5 and fully faded by 9.5 in total, and
        // the car itself remains.
        Host.Run(1.5f);
        Assert.Equal(new Inspectables().items[0], text.text);
        Assert.True(text.color.a > 0.5f);
        Host.Run(8f);
        Assert.Equal(0f, text.color.a);
        Assert.NotNull(Obj("Burning Car"));

        // Hope's Bag shows its text at once, and the bag is then both destroyed and recorded.
        Use("Hope's Bag");
        Assert.Equal(new Inspectables().items[2], text.text);
        Assert.Contains("Hope's Bag", State.forceObjDestroy);
        Assert.Null(Obj("Hope's Bag"));

        Use("Save Terminal");
        Assert.Equal("I could save my game by using a Floppy Disk.", Said);
        Use("Camp Gate");
        Assert.Equal("The gate to the back of the camp is locked.", Said);
    }

    [Fact]
    public void J10_WalkingIntoAnOnEntryInspectableShowsItOnceAndALoadLevelOneLoadsItsScene()
    {
        StartStory();
        Assert.Null(Obj("Roadside Warning").GetComponentInChildren<SpriteRenderer>());
        // Only walking onto the warning is needed here, with no Action press, to show its text and
        // record it.
        Play.Gwen.transform.position = Obj("Roadside Warning").transform.position;
        Host.Run(1f);
        Assert.Equal(new Inspectables().items[4], Said);
        Assert.Contains("Roadside Warning", State.forceObjDestroy);

        Use("Exit Gate");
        Assert.True(Host.RunUntil(() => Play.Scene == "StoryEnd", 5f));

        // A scene without a game state manager still shows it once.
        UnityEngine.Object.Destroy(Find<OutbreakGameStateManager>().gameObject);
        Host.Step();
        // The reload goes through SceneManager directly, without the title flow, and both objects
        // must still be gone afterwards.
        UnityEngine.SceneManagement.SceneManager.LoadScene(Scenes.Gameplay);
        Host.Run(1f);
        Play.Gwen.transform.position = Obj("Roadside Warning").transform.position;
        Host.Run(1f);
        Assert.Null(Obj("Roadside Warning"));
        Use("Hope's Bag");
        Assert.Null(Obj("Hope's Bag"));
    }

    [Fact]
    public void J11_PickingUpAsksThenAddsTheItemAndRecordsItTaken()
    {
        StartStory();
        Use("Handgun Ammo Box");
        Assert.Equal("Will you pick up the <color=orange>Handgun Ammo</color>?", Obj("Pickup Text").GetComponent<Text>().text);
        Play.Click("Pickup Yes Button");
        Assert.Equal("Picked up the Handgun Ammo.", Said);
        // Taking the whole box gives 45 carried.
        Assert.Equal(45, Play.Inventory.GetAmountInInventory(1));
        Assert.Null(Obj("Handgun Ammo Box"));
        Assert.Contains("Handgun Ammo Box", State.forceObjDestroy);
    }

    [Fact]
    public void J11_APartlyTakenItemKeepsAndRecordsWhatIsLeftAndAFullInventoryRefuses()
    {
        StartStory();
        int left;
        // Three extra items fill slots first, so only part of the box fits.
        Play.Inventory.AddItemToInventory(2, 1, out left);
        Play.Inventory.AddItemToInventory(10, 1, out left);
        Play.Inventory.AddItemToInventory(11, 1, out left);
        Use("Handgun Ammo Box");
        Play.Click("Pickup Yes Button");
        Assert.Equal(30, Play.Inventory.GetAmountInInventory(1));
        // The 30 carried plus the 15 left in the box equals the 45 from a full pickup, so no ammo
        // is lost, and the remainder is stored under the box's name.
        Assert.Equal(15, Obj("Handgun Ammo Box").GetComponent<OutbreakItem>().capacity);
        Assert.Equal(15, State.itemCapacityValue[State.itemCapacityKey.IndexOf("Handgun Ammo Box")]);

        Use("Floppy Disk Pickup");
        Assert.False(UI.pickupManager.isOpen);
        Assert.Equal("Not enough room to pick up the Floppy Disk.", Said);
    }

    [Fact]
    public void J11_TheSidePackAddsTwoSlotsUpToSixteen()
    {
        StartStory();
        Use("Side Pack Pickup");
        Play.Click("Pickup Yes Button");
        // Size 6 after the pickup is two more than the start.
        Assert.Equal(6, Play.Inventory.inventorySize);
        Assert.Equal("You've expanded the size of your inventory.", Said);
        Assert.Null(Obj("Side Pack Pickup"));

        Play.Inventory.inventorySize = 15;
        // These checks fit type 15 adding 2 slots under a cap of 16: at size 15, 15 + 2 = 17 is
        // refused, and at size 14, 14 + 2 = 16 is allowed. Type 2 still fits at size 15.
        Assert.True(Play.Inventory.IsRoomForItemInInventory(2, 1));
        Assert.False(Play.Inventory.IsRoomForItemInInventory(15, 1));
        Play.Inventory.inventorySize = 14;
        Assert.True(Play.Inventory.IsRoomForItemInInventory(15, 1));
    }

    [Fact]
    public void J12_TheExactCodeOpensTheLockAndFourWrongDigitsClose()
    {
        StartStory();
        Use("Cruiser Trunk");
        Assert.True(UI.comboManager.isOpen);
        // Three wrong digits leave the lock open, and the fourth closes it with the error.
        foreach (int d in new[] { 1, 2, 3 }) Play.Click("Combo " + d + " Button", 0.1f);
        Assert.True(UI.comboManager.isOpen);
        Play.Click("Combo 4 Button", 1f);
        Assert.False(UI.comboManager.isOpen);
        Assert.Equal("Incorrect code entered.", Said);

        Use("Cruiser Trunk");
        Assert.Contains("The trunk of the police cruiser has a code lock.", UI.comboManager.comboText.text);
        // The sequence 3, 4, 2, 1 opens the trunk, reveals the shotgun, removes the lid and the
        // lock, and counts one solved puzzle.
        foreach (int d in new[] { 3, 4, 2, 1 }) Play.Click("Combo " + d + " Button", 0.1f);
        Host.Run(1f);
        Assert.Equal("The trunk is open.", Said);
        Assert.NotNull(Obj("Shotgun Pickup"));
        Assert.Null(Obj("Trunk Lid"));
        Assert.Null(Obj("Cruiser Trunk"));
        Assert.Contains("Cruiser Trunk", State.forceComboLockSolve);
        Assert.Equal(1, State.puzzlesSolved);
        int puzzles;
        // The Steam stat is checked as at least 1 rather than as an exact value.
        Steamworks.SteamUserStats.GetStat(Stats.STAT_PUZZLE_USED.ToString(), out puzzles);
        Assert.True(puzzles >= 1);
    }

    static void UseFromInventory(int type)
    {
        int left;
        Play.Inventory.AddItemToInventory(type, 1, out left);
        Play.Press("Inventory");
        // The slot is found after the item is added, and the click selects it so that Use acts on
        // that type.
        int slot = System.Array.FindIndex(Play.Inventory.inventorySlots, s => s.type == type);
        Play.Click(Play.Inventory.inventorySlots[slot].gameObject);
        Play.Click("Use Button");
    }

    [Fact]
    public void J13_TheMatchingKeyOpensTheDoorAndOtherItemsDoNot()
    {
        StartStory();
        // Standing far away leaves nothing in front, so the Camp Key is refused and kept.
        Play.Gwen.transform.position = new Vector3(100f, 0f, 100f);
        UseFromInventory(16);
        Assert.Equal("Nothing in front of me to use the Camp Key on.", Said);
        Play.Press("Back", 2f);

        Play.Face("Camp Gate");
        // A wrong key in front of the gate is refused by name and is not consumed.
        UseFromInventory(18);
        Assert.Equal("APC Key won't work here.", Said);
        Assert.Equal(1, Play.Inventory.GetAmountInInventory(18));
        Play.Press("Back", 2f);

        Play.Press("Inventory");
        // The test relies on slot 0 holding the Camp Key added earlier, which the first failed use
        // left in place.
        Play.Click(Play.Inventory.inventorySlots[0].gameObject);
        Play.Click("Use Button");
        Assert.Equal("Used the Camp Key.", Said);
        Assert.Equal(0, Play.Inventory.GetAmountInInventory(16));
        Assert.True(Obj("Camp Path").activeSelf);
        Assert.Null(Obj("Camp Barricade"));
        Assert.Null(Obj("Camp Gate"));
        Assert.Contains("Camp Gate", State.forceDoorSolve);
        Assert.Equal(1, State.puzzlesSolved);

        // A door built in code with empty lists shows TryUnlock(17) returning true and the door
        // object being destroyed one step later.
        OutbreakDoor shed = new GameObject("Shed Door").AddComponent<OutbreakDoor>();
        shed.objectsToActivate = new GameObject[0];
        shed.objectsToDestroy = new GameObject[0];
        Assert.True(shed.TryUnlock(17));
        Host.Step();
        Assert.Null(Obj("Shed Door"));
    }
}
