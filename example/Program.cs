// The start: launches the game as Unity would and plays a short run, printing each step and the
// text that the screen then shows. Ends with exit code 0 when the run went through without errors.
using System;
using UnityEngine;
using Opsive.UltimateCharacterController.Character;
using Opsive.UltimateCharacterController.Character.Abilities.Items;

public static class Program
{
    static void Step(string what)
    {
        // A blank line before each "== " header keeps the steps apart in the printed run.
        Console.WriteLine();
        Console.WriteLine("== " + what);
    }

    static void Show()
    {
        Console.WriteLine("   [scene " + Play.Scene + "]");
        // Only the texts that Play.ScreenTexts counts as visible are printed, one per line, with
        // their line breaks shown as " / ".
        foreach (string text in Play.ScreenTexts()) Console.WriteLine("   | " + text);
    }

    static void Use(string thing)
    {
        // Face puts Gwen 0.6 units short of the thing along z, for example at (5, 0, 4.4) for the
        // police note at (5, 0.7, 5), so the Action press that follows lands on it.
        Play.Face(thing);
        Play.Press("Action");
    }

    public static int Main()
    {
        Step("Launch: Unity loads the Initial scene");
        Play.Boot();
        Show();

        Step("Press Start");
        // The click's result is not checked; if the button is missing or inactive, the run goes on
        // and the next steps show the failure.
        Play.Click("Press Start Button", 3f);
        Show();

        Step("Story mode");
        Play.Click("Story Button");
        // Waits up to 10 seconds for the story scene, then 3 more so that the story text is up
        // before Show reads it.
        Host.RunUntil(() => Play.Scene == "StoryStart", 10f);
        Host.Run(3f);
        Show();

        Step("Skip the story");
        // Cancel skips the story, which then opens Scenes.Gameplay; WaitForScene also runs 2.5
        // seconds of fade-in.
        Play.Press("Cancel");
        Play.WaitForScene(Scenes.Gameplay);
        Show();

        Step("Read the police note");
        Use("Police Note");
        Show();
        // Click returns false once the Next Page button is gone or inactive, which ends the loop;
        // the cap of 30 stops it if the note never closes.
        for (int page = 0; page < 30 && Play.Click("Next Page Button"); page++)
            Show();

        Step("Pick up the handgun");
        Use("Handgun Pickup");
        Show();
        Play.Click("Pickup Yes Button");
        Show();

        Step("Pick up the floppy disk");
        Use("Floppy Disk Pickup");
        Show();
        Play.Click("Pickup Yes Button");
        Show();

        Step("Open the inventory and equip the handgun");
        Play.Press("Inventory");
        // Slot 0 is taken to hold the handgun and slot 1 the floppy disk, in the order they were
        // picked up; clicking the slot selects it before Use Button acts on it.
        Play.Click(Play.Inventory.inventorySlots[0].gameObject);
        Play.Click("Use Button");
        Show();
        Play.Press("Back", 2f);
        Console.WriteLine("   (Gwen equips item set " + Play.Gwen.GetComponent<UltimateCharacterLocomotion>().GetAbility<EquipUnequip>().itemSetIndex + ")");

        Step("Save at the terminal with the floppy disk");
        // This only faces the terminal; the save comes from using the floppy disk in the inventory
        // while standing there.
        Play.Face("Save Terminal");
        Play.Press("Inventory");
        Play.Click(Play.Inventory.inventorySlots[1].gameObject);
        Play.Click("Use Button", 2f);
        Show();
        Console.WriteLine("   (save.dat written: " + System.IO.File.Exists(Application.persistentDataPath + "/save.dat") + ")");

        Step("Quit to the title");
        Play.Press("Quit");
        Show();
        Play.Click("Quit Game Button");
        Play.WaitForScene("TitleScreen");
        Show();

        Step("Load the game");
        Play.Click("Load Button");
        Play.WaitForScene(Scenes.Gameplay);
        Console.WriteLine("   (Gwen is at " + Play.Gwen.transform.position + ", inventory: "
            + string.Join(", ", Array.ConvertAll(Play.Inventory.inventorySlots, s => s.type < 0 ? "-" : Play.Inventory.ii.IdToName(s.type) + " " + s.capacity)) + ")");
        Show();

        Step("Quit the game");
        Play.Press("Quit");
        Play.Click("Quit Game Button");
        Play.WaitForScene("TitleScreen");
        Play.Click("Quit Button");
        Console.WriteLine();
        Console.WriteLine(Host.QuitRequested ? "The game has quit." : "The game did not quit.");
        // Exit code 0 needs both a quit request, raised by the title's Quit button, and no errors
        // recorded by Host; anything else gives 1.
        return Host.QuitRequested && Host.Errors.Count == 0 ? 0 : 1;
    }
}
