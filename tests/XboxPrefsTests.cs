/*
 * Checks the Xbox prefs layer, where Init resets the in-memory keys and Save packs only long-term
 * keys into a byte record that Load restores. Short-term keys such as SkipTitleScreen live only in
 * memory. A second fact round-trips a game state through the OTNC record and checks that bytes
 * holding another type are rejected.
 */
using Assets;
using Xunit;

public class XboxPrefsTests : GameTest
{
    [Fact]
    public void J31_LongTermKeysRoundTripThroughTheStorageRecordAndShortTermKeysStayOut()
    {
        XboxOnePlayerPrefs.Init();
        XboxOnePlayerPrefs.SetInt("DifficultyLevel", 3);
        XboxOnePlayerPrefs.SetInt("KnifeUnlocked", 1);
        XboxOnePlayerPrefs.SetInt("SkipTitleScreen", 1);
        byte[] record = XboxOnePlayerPrefs.Save();

        // After Init, DifficultyLevel reads 1 and SkipTitleScreen 0 until the saved record is
        // loaded.
        XboxOnePlayerPrefs.Init();
        Assert.Equal(1, XboxOnePlayerPrefs.GetInt("DifficultyLevel"));
        Assert.Equal(0, XboxOnePlayerPrefs.GetInt("SkipTitleScreen"));

        XboxOnePlayerPrefs.Load(record);
        Assert.Equal(3, XboxOnePlayerPrefs.GetInt("DifficultyLevel"));
        Assert.Equal(1, XboxOnePlayerPrefs.GetInt("KnifeUnlocked"));
        Assert.Equal(0, XboxOnePlayerPrefs.GetInt("SkipTitleScreen"));

        XboxOnePlayerPrefs.SetInt("SkipTitleScreen", 1);
        Assert.Equal(1, XboxOnePlayerPrefs.GetInt("SkipTitleScreen"));
        XboxOnePlayerPrefs.DeleteKey("SkipTitleScreen");
        // A deleted key returns the caller's default, here 7.
        Assert.Equal(7, XboxOnePlayerPrefs.GetInt("SkipTitleScreen", 7));
    }

    [Fact]
    public void J31_GameStateRoundTripsThroughTheOtncRecord()
    {
        var state = new OutbreakGameStateManager.GameStateManager();
        state.spawnScene = "Highway";
        state.spawnPoint = new UnityEngine.Vector3(1f, 2f, 3f);
        state.forceDoorSolve.Add("Camp Gate");
        state.inventorySlots.Add(new OutbreakGameStateManager.InventorySlotState { type = 17, capacity = 1 });

        var copy = XboxOnePlayerPrefs.LoadOTNCGame(XboxOnePlayerPrefs.SaveOTNCGame(state), null);

        Assert.Equal("Highway", copy.spawnScene);
        Assert.Equal(2f, copy.spawnPoint.y);
        Assert.Equal(new[] { "Camp Gate" }, copy.forceDoorSolve);
        Assert.Equal(17, copy.inventorySlots[0].type);

        // A serialized list of doubles is not a game state, so loading it throws
        // SerializationException.
        byte[] other = XBStorageRW.ObjectToByteArray(new System.Collections.Generic.List<double> { 1.5 });
        Assert.Throws<System.Runtime.Serialization.SerializationException>(() => XboxOnePlayerPrefs.LoadOTNCGame(other, null));
    }
}
