/*
 * Drives the title screen through the test host. Each fact boots the game or loads a scene, then
 * calls OutbreakTitleScreen methods or presses input. It advances simulated time with Host.Run and
 * checks the fader alpha, menu roots, PlayerPrefs keys and button labels. Timing matters: a menu
 * switch fades out and back in over a few seconds, so most checks wait about three seconds after
 * ChangeMenu before reading state. PlayerPrefs and the state manager's forceObjDestroy list are
 * the shared state the title reads and writes, so several facts seed them before Play.Boot.
 */
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class TitleTests : GameTest
{
    /// <summary>
    /// Reads the full-screen fade image on each access; alpha near 1 means the screen is covered,
    /// and 0 means it has fully faded in.
    /// </summary>
    static Image Fade
    {
        get { return Obj("Fader").GetComponent<Image>(); }
    }

    static string Label(string button)
    {
        return Obj(button).GetComponentInChildren<Text>().text;
    }

    [Fact]
    public void J01_BootClearsTheSkipFlagLoadsTheTitleAndFadesInFromBlack()
    {
        // Set before loading so the check below proves that booting through the Initial scene
        // resets the flag to 0.
        PlayerPrefs.SetInt("SkipTitleScreen", 1);
        SceneManager.LoadScene("Initial");
        Assert.True(Host.RunUntil(() => Play.Scene == "TitleScreen", 5f));

        Assert.Equal(0, PlayerPrefs.GetInt("SkipTitleScreen"));
        // Right after the title loads the screen is still covered; 1.5 seconds later the fade has
        // reached 0 and the title menu is active.
        Assert.True(Fade.color.a > 0.9f);
        Host.Run(1.5f);
        Assert.Equal(0f, Fade.color.a);
        Assert.True(Obj("Title Menu").activeSelf);
    }

    [Fact]
    public void J01_TheStateManagerLeavesTheTitleSceneAlone()
    {
        Play.Boot();
        State.forceObjDestroy.Add("Copyright Text");
        SceneManager.LoadScene("TitleScreen");
        Host.Run(1f);
        Assert.NotNull(Obj("Copyright Text"));
    }

    [Fact]
    public void J02_ChangeMenuSwapsRootsAndCamerasBehindAFadeAndRescalesTheCanvases()
    {
        Play.Boot();
        // Set before the switch so the canvas rescale runs against a 2560-wide screen, which the
        // check below expects to give a 1600 reference width.
        Screen.width = 2560;
        var title = Find<OutbreakTitleScreen>();

        title.ChangeMenu(1);
        // At 0.6 seconds the fade is partway out (alpha above 0.4), and the roots are swapped
        // while covered. The extra 3 seconds let the fade return to 0.
        Host.Run(0.6f);
        Assert.True(Fade.color.a > 0.4f);
        Host.Run(3f);

        Assert.False(title.MenuRootObjects[0].activeSelf);
        Assert.False(title.MenuCameraObjects[0].activeSelf);
        Assert.True(title.MenuRootObjects[1].activeSelf);
        Assert.True(title.MenuCameraObjects[1].activeSelf);
        Assert.Equal(Obj("Story Button"), EventSystem.current.currentSelectedGameObject);
        Assert.Equal(1600f, Obj("Menu Canvas").GetComponent<CanvasScaler>().referenceResolution.x);
        Assert.Equal(0f, Fade.color.a);
    }

    [Fact]
    public void J02_BackWalksUpTheMenusApplyingAndSavingSettingsAndQuitsFromTheTop()
    {
        Play.Boot();
        var title = Find<OutbreakTitleScreen>();
        var saving = Obj("Saving Indicator").GetComponent<Image>();
        title.ChangeMenu(2);
        Host.Run(3f);
        // Changes the pending resolution so that leaving menu 2 has a setting to apply. The Back
        // press then shows the saving indicator and ends with the screen 1280 wide.
        title.CycleResolution();

        Play.Press("Back", 0.5f);
        Assert.True(saving.color.a > 0f);
        Host.Run(3f);
        Assert.Equal(1, title.currentMenu);
        Assert.Equal(1280, Screen.width);

        // Menu 4 opens the control mapper, and Back first closes it and returns to menu 1 rather
        // than stepping further up.
        title.ChangeMenu(4);
        Host.Run(3f);
        Assert.True(title.controlMapper.isOpen);
        Play.Press("Back", 3f);
        Assert.False(title.controlMapper.isOpen);
        Assert.Equal(1, title.currentMenu);

        Play.Press("Back", 3f);
        Assert.Equal(0, title.currentMenu);
        // Back on menu 0 has no menu above it, so it asks the host to quit.
        Play.Press("Back", 3f);
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void J02_ChangeMenuIsRefusedWhileASwitchRuns()
    {
        Play.Boot();
        var title = Find<OutbreakTitleScreen>();
        title.ChangeMenu(2);
        // The second ChangeMenu arrives 0.2 seconds into the first switch and is dropped, so menu
        // 2 stays current and root 3 never activates.
        Host.Run(0.2f);
        title.ChangeMenu(3);
        Host.Run(3f);
        Assert.Equal(2, title.currentMenu);
        Assert.False(title.MenuRootObjects[3].activeSelf);
    }

    [Fact]
    public void J03_SettingsFollowPlayerPrefsAndLockedSkinsReset()
    {
        // Seeded before boot. Without the add-on, the stored player skin is reset to 0. The knife
        // still reads NORMAL despite upgrade 1, because KnifeUnlocked is unset.
        PlayerPrefs.SetInt("PlayerSkin", 1);
        PlayerPrefs.SetInt("KnifeUpgrade", 1);
        Play.Boot();
        var title = Find<OutbreakTitleScreen>();
        Assert.Equal("VOLUME MEDIUM", title.audioButtonText.text);
        Assert.Equal("EFFECT: NORMAL", title.playerSkinButtonText.text);
        Assert.Equal(0, PlayerPrefs.GetInt("PlayerSkin"));
        Assert.Equal("KNIFE: NORMAL", title.knifeButtonText.text);

        title.ToggleAudioAmbience();
        Assert.Equal(0, PlayerPrefs.GetInt("Ambience"));
        Assert.Equal(0f, Obj("Music Audio Source").GetComponent<AudioSource>().volume);

        // Volume cycles from MEDIUM to HIGH to OFF, and OFF sets the global listener volume to 0.
        title.IncreaseAudioLevel();
        Assert.Equal("VOLUME HIGH", title.audioButtonText.text);
        title.IncreaseAudioLevel();
        Assert.Equal("VOLUME OFF", title.audioButtonText.text);
        Assert.Equal(0f, AudioListener.volume);

        // Without the add-on the flashlight skin stays at 0 and the laser label stays on RED.
        title.IncreaseFlashlightSkinLevel();
        title.IncreaseLaserSkinLevel();
        Assert.Equal(0, PlayerPrefs.GetInt("FlashlightSkin"));
        Assert.Equal("LASER: RED", title.laserSkinButtonText.text);
    }

    [Fact]
    public void J03_SkinsCycleWhenTheAddOnIsOwned()
    {
        // Ownership is faked for this fact and cleared in finally, so later facts see the add-on
        // as not owned.
        Steamworks.SteamApps.SetOwnedForTest(new Steamworks.AppId_t(0), true);
        try
        {
            Play.Boot();
            var title = Find<OutbreakTitleScreen>();
            title.IncreaseFlashlightSkinLevel();
            title.IncreasePlayerSkinLevel();
            Assert.Equal("FLASHLIGHT: RAINBOW", title.flashlightSkinButtonText.text);
            Assert.Equal("EFFECT: FIRE", title.playerSkinButtonText.text);
            // Three presses reach TREASURE, and a fourth wraps the stored LaserSkin index back to
            // 0.
            for (int i = 0; i < 3; i++) title.IncreaseLaserSkinLevel();
            Assert.Equal("LASER: TREASURE", title.laserSkinButtonText.text);
            title.IncreaseLaserSkinLevel();
            Assert.Equal(0, PlayerPrefs.GetInt("LaserSkin"));
        }
        finally
        {
            Steamworks.SteamApps.SetOwnedForTest(new Steamworks.AppId_t(0), false);
        }
    }

    [Theory]
    [InlineData(0, new[] { "BIOHAZARD DIFFICULTY", "EASY DIFFICULTY", "NORMAL DIFFICULTY" })]
    [InlineData(1, new[] { "BIOHAZARD DIFFICULTY", "NIGHTMARE DIFFICULTY", "ARRANGE MODE", "EASY DIFFICULTY" })]
    public void J03_DifficultyCyclesFurtherOnceTheGameIsComplete(int gameComplete, string[] labels)
    {
        // With GameComplete 0, three presses end back on NORMAL. With 1, the cycle gains NIGHTMARE
        // and ARRANGE MODE between BIOHAZARD and EASY.
        PlayerPrefs.SetInt("GameComplete", gameComplete);
        Play.Boot();
        var title = Find<OutbreakTitleScreen>();
        foreach (string label in labels)
        {
            title.IncreaseDifficultyLevel();
            Assert.Equal(label, title.difficultyButtonText.text);
        }
    }

    [Fact]
    public void J03_KnifeStaysLockedUntilUnlocked()
    {
        Play.Boot();
        var title = Find<OutbreakTitleScreen>();
        title.IncreaseKnifeLevel();
        Assert.Equal(0, PlayerPrefs.GetInt("KnifeUpgrade"));
        PlayerPrefs.SetInt("KnifeUnlocked", 1);
        title.IncreaseKnifeLevel();
        Assert.Equal("KNIFE: SUPER", title.knifeButtonText.text);
    }

    [Fact]
    public void J03_CycleResolutionSkipsModesOfTheSameSizeAndWraps()
    {
        Play.Boot();
        var title = Find<OutbreakTitleScreen>();
        // The first press shows 1280x720 and the third 1920x1080; the fourth wraps back to
        // 1280x720, so modes repeating a size are not counted as separate steps.
        title.CycleResolution();
        Assert.Equal("1280x720@60hz", title.resolutionTextButton.text);
        title.CycleResolution();
        title.CycleResolution();
        Assert.Equal("1920x1080@60hz", title.resolutionTextButton.text);
        title.CycleResolution();
        Assert.Equal("1280x720@60hz", title.resolutionTextButton.text);
    }

    [Fact]
    public void J03_SkipTitleScreenOpensTheMainMenuDirectly()
    {
        Play.Boot();
        // Set after boot so only the reload of TitleScreen reads it. The reload lands on menu 1
        // with the story button shown and no fade left.
        PlayerPrefs.SetInt("SkipTitleScreen", 1);
        SceneManager.LoadScene("TitleScreen");
        Host.Run(4f);
        var title = Find<OutbreakTitleScreen>();
        Assert.Equal(1, title.currentMenu);
        Assert.True(Obj("Story Button").activeInHierarchy);
        Assert.Equal(0f, Fade.color.a);
    }

    [Fact]
    public void J04_StartsClearTheStateAndLoadTheirScenesInTheirModes()
    {
        Play.Boot();
        // A queued entry checks that each start method empties forceObjDestroy before its scene
        // loads.
        State.forceObjDestroy.Add("Hope's Bag");
        Find<OutbreakTitleScreen>().StartDemo();
        Assert.True(Host.RunUntil(() => Play.Scene == "StoryStart", 5f));
        Assert.Equal(0, PlayerPrefs.GetInt("OnslaughtMode"));
        // StartDemo sets SkipTitleScreen to 1 so that returning to the title opens the main menu
        // directly; StartOnslaught below sets OnslaughtMode to 1.
        Assert.Equal(1, PlayerPrefs.GetInt("SkipTitleScreen"));
        Assert.Empty(State.forceObjDestroy);

        SceneManager.LoadScene("TitleScreen");
        Host.Run(4f);
        State.forceObjDestroy.Add("Hope's Bag");
        Find<OutbreakTitleScreen>().StartOnslaught();
        Assert.True(Host.RunUntil(() => Play.Scene == "Onslaught", 5f));
        Assert.Equal(1, PlayerPrefs.GetInt("OnslaughtMode"));
        Assert.Empty(State.forceObjDestroy);
    }

    [Fact]
    public void J04_LoadGameLoadsTheSavedSceneAndDoesNothingWithoutASave()
    {
        Play.Boot();
        var title = Find<OutbreakTitleScreen>();
        title.LoadGame();
        // No save file exists yet, so after 3 seconds the scene is still the title.
        Host.Run(3f);
        Assert.Equal("TitleScreen", Play.Scene);

        // The save is JSON: spawnScene chooses the scene, and playerHealth is applied to Gwen's
        // CharacterHealth once she spawns, hence the extra second.
        File.WriteAllText(Application.persistentDataPath + "/save.dat", "{\"spawnScene\":\"Highway\",\"playerHealth\":40}");
        title.LoadGame();
        Assert.True(Host.RunUntil(() => Play.Scene == "Highway", 5f));
        Host.Run(1f);
        Assert.Equal(40f, Play.Gwen.GetComponent<Opsive.UltimateCharacterController.Traits.CharacterHealth>().HealthValue);
    }

    [Fact]
    public void J04_LoadButtonFollowsTheSaveFileWhileShown()
    {
        Play.Boot();
        Play.Click("Press Start Button", 3f);
        var load = Obj("Load Button").GetComponent<Button>();
        Assert.False(load.interactable);

        // The button is rechecked while the menu is shown; 1.5 seconds after the file appears or
        // is deleted, interactable follows it.
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(Application.persistentDataPath + "/save.dat", "{}");
        Host.Run(1.5f);
        Assert.True(load.interactable);
        File.Delete(Application.persistentDataPath + "/save.dat");
        Host.Run(1.5f);
        Assert.False(load.interactable);
    }
}
