/*
 * Drives a started story game through pause, photo mode, controls, death, bleeding, voice and
 * music scenarios, then asserts on the UI manager, time scale, enemy components, player health and
 * played clips. UI, Said and Health look their objects up again on every read, so each read
 * follows the current scene, including after a reload. WakeZombie moves Gwen to a fixed point and
 * runs the game before fetching "Zombie 1", which the pause and death tests then inspect.
 */
using System.Linq;
using BehaviorDesigner.Runtime;
using Opsive.UltimateCharacterController.Traits;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>Pause, photo mode, the controls and death menus, bleeding and voice, and music.</summary>
public class MenuTests : GameTest
{
    static OutbreakUIManager UI
    {
        get { return Find<OutbreakUIManager>(); }
    }

    /// <summary>
    /// Reads the Inspect Text label, where the tests find on-screen messages such as the photo mode
    /// status and the bleeding hint.
    /// </summary>
    static string Said
    {
        get { return Obj("Inspect Text").GetComponent<Text>().text; }
    }

    static CharacterHealth Health
    {
        get { return Play.Gwen.GetComponent<CharacterHealth>(); }
    }

    /// <summary>
    /// Gwen is placed at z = 45 and the game is run for 1.5 before the lookup. Callers read
    /// components off the result, so "Zombie 1" has to exist by then.
    /// </summary>
    static GameObject WakeZombie()
    {
        Play.Gwen.transform.position = new Vector3(0f, 0f, 45f);
        Host.Run(1.5f);
        return Obj("Zombie 1");
    }

    [Fact]
    public void J18_QuitPausesEverythingBackClosesAndPhotoModeToggles()
    {
        StartStory();
        GameObject zombie = WakeZombie();
        Play.Press("Quit");
        // Pausing is checked on global time and separately on each zombie part: its behavior tree,
        // its nav agent and its animator speed.
        Assert.True(UI.ingameMenuManager.isOpen);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(zombie.GetComponent<BehaviorTree>().isPaused);
        Assert.True(zombie.GetComponent<NavMeshAgent>().isStopped);
        Assert.Equal(0f, zombie.GetComponent<Animator>().speed);

        Play.Press("Back");
        Assert.False(UI.ingameMenuManager.isOpen);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(zombie.GetComponent<BehaviorTree>().isRunning);
        Assert.Equal(1f, zombie.GetComponent<Animator>().speed);

        Play.Press("Photo Mode", 0.1f);
        Assert.True(UI.isPhotoModeEnabled);
        Assert.Equal("Photo Mode On", Said);
        // With photo mode on, the result depends on the flag. The call with false reports a menu
        // open and the call with true does not.
        Assert.True(UI.AreAnyUIMenusOpen(false));
        Assert.False(UI.AreAnyUIMenusOpen(true));
        Play.Press("Photo Mode", 0.1f);
        Assert.False(UI.isPaused);
        Assert.Equal("Photo Mode Off", Said);
    }

    [Fact]
    public void J18_TheDeathMenuSwallowsQuitAndBack()
    {
        StartStory();
        // A hit of 100 matches the full health that other tests assert after a reload. The run of
        // 1 gives the death menu time to open before input arrives.
        Health.Damage(100f);
        Host.Run(1f);
        // Quit and Back are both pressed while dead, and the death menu must stay while the pause
        // menu never opens.
        Play.Press("Quit");
        Play.Press("Back");
        Assert.True(UI.deathManager.isOpen);
        Assert.False(UI.ingameMenuManager.isOpen);
    }

    [Fact]
    public void J19_TheControlsMenuReplacesThePauseMenuAndSavesOnClose()
    {
        StartStory();
        Play.Press("Quit");
        Play.Click("Pause Controls Button");
        var controls = UI.controlsManager;
        Assert.False(UI.ingameMenuManager.isOpen);
        Assert.True(controls.isOpen);
        Assert.True(controls.controlMapper.isOpen);
        Assert.True(UI.isPaused);
        // Focus must land on the mapper's done button as the controls open.
        Assert.Equal(controls.controlMapperDoneButton, EventSystem.current.currentSelectedGameObject);

        Play.Click("Controls Done Button");
        Assert.False(controls.controlMapper.isOpen);
        Assert.False(controls.isOpen);
        // An alpha above zero on the saving indicator is the sign that closing the controls saved.
        Assert.True(Obj("Saving Indicator").GetComponent<Image>().color.a > 0f);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void J20_DeathWithoutASaveOffersQuitOnlyAndQuitGoesToTheTitle()
    {
        StartStory();
        GameObject zombie = WakeZombie();
        // The inventory is opened before death so the test can check that the death menu closes
        // it.
        Play.Press("Inventory");
        Health.Damage(100f);
        Host.Run(1f);
        Assert.True(UI.deathManager.isOpen);
        Assert.False(UI.inventoryManager.isOpen);
        Assert.True(zombie.GetComponent<BehaviorTree>().isPaused);
        // No save is written in this test, so retry is not interactable and focus starts on the
        // quit button.
        Assert.False(Obj("Retry Button").GetComponent<Button>().interactable);
        Assert.Equal(Obj("Death Quit Button"), EventSystem.current.currentSelectedGameObject);

        // Calling Retry directly bypasses the disabled button. The scene and the death menu must
        // stay as they were after a run of 2.
        UI.deathManager.Retry();
        Host.Run(2f);
        Assert.Equal(Scenes.Gameplay, Play.Scene);
        Assert.True(UI.deathManager.isOpen);

        Play.Click("Death Quit Button");
        Assert.True(Host.RunUntil(() => Play.Scene == "TitleScreen", 5f));
    }

    [Fact]
    public void J20_DeathAfterASaveSelectsRetryWhichReloadsTheSave()
    {
        StartStory();
        // Both the live position and State's spawn scene, point and facing are set before the
        // permanent save. The reload can then be checked against (7, 0, 0).
        Play.Gwen.transform.position = new Vector3(7f, 0f, 0f);
        State.spawnScene = Scenes.Gameplay;
        State.spawnPoint = new Vector3(7f, 0f, 0f);
        State.faceDir = new Vector3(7f, 0f, 9f);
        Find<OutbreakGameStateManager>().SaveGamePermenant();
        Health.Damage(100f);
        Host.Run(1f);
        Assert.True(Obj("Retry Button").GetComponent<Button>().interactable);
        Assert.Equal(Obj("Retry Button"), EventSystem.current.currentSelectedGameObject);

        Play.Click("Retry Button");
        Play.WaitForScene(Scenes.Gameplay);
        // After retry the save comes back with full health and the death menu closed.
        Assert.Equal(100f, Health.HealthValue);
        Assert.False(UI.deathManager.isOpen);
        Assert.Equal(new Vector3(7f, 0f, 0f), Play.Gwen.transform.position);
    }

    /// <summary>
    /// Counts the played entries whose clip name starts with the prefix, so "Hurt" matches any clip
    /// named "Hurt…". Null entries are skipped before name is read.
    /// </summary>
    static int Played(string clipPrefix)
    {
        return Find<OutbreakPlayerSFX>().source.played.Count(c => c != null && c.name.StartsWith(clipPrefix));
    }

    [Fact]
    public void J21_BleedingHurtsEveryFifteenToThirtySecondsButNeverBelowSix()
    {
        StartStory();
        // Setting isPoisoned directly starts bleeding without any injury.
        Play.Gwen.GetComponent<OutbreakPlayer>().isPoisoned = true;
        Host.Run(31f);
        Assert.True(Health.HealthValue <= 95f);
        // Health has to stay a multiple of 5, as in a drop from 100 to 95.
        Assert.Equal(0f, Health.HealthValue % 5f);
        Assert.Equal("I need to find a coagulant to stop the bleeding...", Said);
        Assert.True(Played("Hurt") > 0);

        // The attribute is written directly to put health at 6, and another run of 31 must leave
        // it at 6.
        Health.m_HealthAttribute.Value = 6f;
        Host.Run(31f);
        Assert.Equal(6f, Health.HealthValue);
    }

    [Fact]
    public void J21_LowHealthGroansEveryEightToTwelveSecondsAndRemarksAreRateLimited()
    {
        StartStory();
        Host.Run(13f);
        // At full health no Pain clip plays, so groaning depends on health.
        Assert.Equal(0, Played("Pain"));
        Health.m_HealthAttribute.Value = 50f;
        Host.Run(25f);
        // A run of 25 at health 50 must give 2 or 3 groans, which fits one every 8 to 12: 25/12 is
        // about 2 and 25/8 about 3.
        Assert.InRange(Played("Pain"), 2, 3);

        var sfx = Find<OutbreakPlayerSFX>();
        // A hundred back-to-back remark requests must yield a single Remark clip.
        for (int i = 0; i < 100; i++) sfx.PlayRemark();
        Assert.Equal(1, Played("Remark"));
    }

    [Fact]
    public void J22_AMusicAreaFadesToItsTrackUnlessAmbienceIsOff()
    {
        StartStory();
        var music = Find<OutbreakMusicManager>().audioSource;
        Play.Gwen.transform.position = Obj("Camp Music Area").transform.position;
        Host.Run(5f);
        Assert.Equal("Action Theme", music.clip.name);
        Assert.Equal(1f, music.volume);

        // Asking for the playing track again while a switch is still fading out keeps it.
        Find<OutbreakMusicManager>().SwitchTrack(0);
        Host.Run(1f);
        Find<OutbreakMusicManager>().SwitchTrack(1);
        Host.Run(10f);
        Assert.Equal("Action Theme", music.clip.name);
    }

    [Fact]
    public void J22_WithAmbienceOffNothingSwitchesAndTheAmbienceIsMuted()
    {
        // The preference is written before StartStory so the scene that starts reads it.
        PlayerPrefs.SetInt("Ambience", 0);
        StartStory();
        Play.Gwen.transform.position = Obj("Camp Music Area").transform.position;
        Host.Run(5f);
        Assert.Null(Find<OutbreakMusicManager>().audioSource.clip);
        // The ambience source must be silent as well as the music clip being unset.
        Assert.Equal(0f, Obj("Ambience").GetComponent<AudioSource>().volume);
    }
}
