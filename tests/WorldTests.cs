/*
 * Exercises the in-world components during story play and on the title. These include enemy
 * spawning and groans, the aiming laser and flashlight skins, the exit-sign billboard and small
 * world helpers. Canvas scaling, UI indicators, the camera demo scene, Steam stats and the Xbox
 * Live achievement table are covered too. Facts start the story through StartStory or boot to the
 * title, move Gwen or press keys through the host, advance simulated time and then read component
 * state. Add-on ownership is a shared switch on SteamApps, so facts that turn it on turn it off
 * again in a finally block.
 */
using System.Linq;
using Opsive.UltimateCharacterController.Events;
using Opsive.UltimateCharacterController.Items.Actions;
using Opsive.UltimateCharacterController.Traits;
using Rewired;
using Steamworks;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using VLB;
using Xunit;

/// <summary>Enemies, the laser and flashlight, the billboard, world and UI helpers, the camera demo, stats and links.</summary>
public class WorldTests : GameTest
{
    /// <summary>
    /// Sets both app ids to the same ownership, so no fact runs with one owned and the other not.
    /// </summary>
    static void OwnAddOn(bool owned)
    {
        SteamApps.SetOwnedForTest(new AppId_t(0), owned);
        SteamApps.SetOwnedForTest(new AppId_t(1067230), owned);
    }

    [Fact]
    public void J24_EnemiesWakeNearGwenGroanUntilDeadAndActivateTheirDrop()
    {
        StartStory();
        GameObject zombie = GameObject.Find("Zombie 1");
        // Zombie 1 does not exist at the start; with Gwen at z 30 it still has not spawned, and
        // only at z 50 does it appear.
        Assert.Null(zombie);
        Play.Gwen.transform.position = new Vector3(0f, 0f, 30f);
        Host.Run(2f);
        Assert.Null(GameObject.Find("Zombie 1"));
        Play.Gwen.transform.position = new Vector3(0f, 0f, 50f);
        Host.Run(1.5f);
        zombie = GameObject.Find("Zombie 1");
        Assert.NotNull(zombie);

        AudioSource voice = zombie.GetComponentInChildren<AudioSource>();
        // Thirteen seconds is enough for at least one groan to be recorded on the voice source.
        Host.Run(13f);
        int groans = voice.played.Count;
        Assert.True(groans > 0);

        // 100 damage kills it, and the dropped ammo appears at once. The groan count then stays
        // fixed for another 13 seconds.
        zombie.GetComponent<CharacterHealth>().Damage(100f);
        Assert.NotNull(GameObject.Find("Dropped Ammo"));
        Host.Run(13f);
        Assert.Equal(groans, voice.played.Count);
    }

    [Fact]
    public void J24_GroansOnlyWithinEighteen()
    {
        StartStory();
        // At z 40 the zombie exists, but Gwen is beyond the groan range, so 13 seconds pass with
        // no clip played.
        Play.Gwen.transform.position = new Vector3(0f, 0f, 40f);
        Host.Run(13f);
        Assert.Empty(GameObject.Find("Zombie 1").GetComponentInChildren<AudioSource>().played);
    }

    [Fact]
    public void J25_TheLaserShowsAfterAimingAndStopsAtAnEnemyWithTheDotButSkinsNeedTheAddOn()
    {
        // Skin 3 is stored but the add-on is not owned, so the laser stays plain red at alpha 0.8
        // and the flashlight beam keeps its light's colour.
        PlayerPrefs.SetInt("LaserSkin", 3);
        StartStory();
        var laser = GameObject.Find("Laser").GetComponent<LineRenderer>();
        var weapon = GameObject.Find("Handgun").GetComponent<ShootableWeapon>();
        GameObject target = new GameObject("Target");
        target.layer = LayerMask.NameToLayer("Enemy");
        target.transform.position = new Vector3(0.3f, 1.2f, 10f);
        // The sphere sits 10 units out with radius 0.5, so a ray along z hits its near surface at
        // z 9.5.
        target.AddComponent<SphereCollider>().radius = 0.5f;

        weapon.m_Aiming = true;
        // The laser shows only after a delay: at 0.2 seconds the end point is still zero, and by
        // 0.5 it ends on the target.
        Host.Run(0.2f);
        Assert.Equal(Vector3.zero, laser.GetPosition(1));
        Host.Run(0.3f);
        Assert.Equal(new Vector3(0.3f, 1.2f, 9.5f), laser.GetPosition(1));
        // Sphere is the dot drawn at the hit point, and it exists only while the laser ends on an
        // enemy.
        Assert.NotNull(GameObject.Find("Sphere"));
        Assert.Equal(new Color(1f, 0f, 0f, 0.8f), laser.startColor);
        Assert.True(GameObject.Find("Flashlight").GetComponent<VolumetricLightBeam>().colorFromLight);

        // With the target moved aside the ray misses, so the end point runs out to z 200.3 and the
        // dot is removed. Dropping aim then resets the end point to zero.
        target.transform.position = new Vector3(50f, 0f, 0f);
        Host.Step();
        Assert.Equal(new Vector3(0.3f, 1.2f, 200.3f), laser.GetPosition(1));
        Assert.Null(GameObject.Find("Sphere"));
        weapon.m_Aiming = false;
        Host.Step();
        Assert.Equal(Vector3.zero, laser.GetPosition(1));
    }

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(3)]
    public void J25_OwnedSkinsColourTheLaserAndFlashlight(int skin)
    {
        OwnAddOn(true);
        try
        {
            PlayerPrefs.SetInt("LaserSkin", skin);
            PlayerPrefs.SetInt("FlashlightSkin", skin);
            StartStory();
            Host.Run(5f);
            Color laser = GameObject.Find("Laser").GetComponent<LineRenderer>().startColor;
            VolumetricLightBeam beam = GameObject.Find("Flashlight").GetComponent<VolumetricLightBeam>();
            // Owning the add-on takes the beam off its light's colour. Skin 1 gives a red-orange,
            // skin 2 a green-led colour, and skin 3 yellow on both.
            Assert.False(beam.colorFromLight);
            if (skin == 1)
            {
                Assert.True(laser.r == 1f && laser.g > 0f && laser.g < 0.6f);
                Assert.True(beam.color.r == 1f && beam.color.g > 0f);
            }
            else if (skin == 2)
            {
                Assert.True(laser.g > laser.r);
                Assert.True(beam.color.g > beam.color.r);
            }
            else
            {
                Assert.Equal(Color.yellow.g, laser.g, 3);
                Assert.Equal(Color.yellow.g, beam.color.g, 3);
                // Toggling the handgun off and on checks that the laser comes back at alpha 0.8.
                GameObject gun = GameObject.Find("Handgun");
                gun.SetActive(false);
                gun.SetActive(true);
                Host.Step();
                Assert.Equal(0.8f, GameObject.Find("Laser").GetComponent<LineRenderer>().startColor.a, 3);
            }
        }
        finally
        {
            OwnAddOn(false);
        }
    }

    [Theory]
    [InlineData(false, false)]
    [InlineData(true, true)]
    public void J26_TheBillboardFacesTheCameraAndShowsNearGwen(bool owned, bool seenAtFour)
    {
        OwnAddOn(owned);
        try
        {
            PlayerPrefs.SetInt("LaserSkin", 3);
            StartStory();
            // The sign starts enabled and faces against the main camera's forward. With Gwen moved
            // to z -2, it stays shown only when the add-on is owned.
            GameObject sign = GameObject.Find("Exit Sign");
            var sprite = sign.GetComponent<SpriteRenderer>();
            Assert.True(sprite.enabled);
            Assert.Equal(-GameObject.Find("Main Camera").transform.forward, sign.transform.forward);
            Play.Gwen.transform.position = new Vector3(0f, 0f, -2f);
            Host.Run(0.5f);
            Assert.Equal(seenAtFour, sprite.enabled);
        }
        finally
        {
            OwnAddOn(false);
        }
    }

    [Fact]
    public void J27_WorldHelpersDoTheirOneJob()
    {
        // Difficulty 2 removes the easy-only supplies; the next fact shows they stay at the
        // default level.
        PlayerPrefs.SetInt("DifficultyLevel", 2);
        StartStory();
        Host.Run(3f);
        Assert.Null(GameObject.Find("Easy Supplies"));
        Assert.Null(GameObject.Find("Xbox Controls Hint"));
        Assert.Null(GameObject.Find("Editor Marker"));
        // The light probe is reparented under Gwen at zero local offset, and the game manager's
        // fader is the scene's Fader.
        Assert.Same(Play.Gwen.transform, GameObject.Find("Player Light Probe").transform.parent);
        Assert.Equal(Vector3.zero, GameObject.Find("Player Light Probe").transform.localPosition);
        Assert.Same(GameObject.Find("Fader").GetComponent<OutbreakUIFader>(), Find<GameManager>().uiFader);
        Assert.True(GameObject.Find("Flare Light").GetComponent<Light>().intensity <= 0f);
        // With Gwen at (3, 0, 4) the mocap camera sits at (8, 10, 4), an offset of (5, 10, 0).
        Play.Gwen.transform.position = new Vector3(3f, 0f, 4f);
        Host.Step();
        Assert.Equal(new Vector3(8f, 10f, 4f), GameObject.Find("Mocap Camera").transform.position);

        // A full press and release of P turns off the street light and the radio.
        Host.PressKey(KeyCode.P);
        Host.Step();
        Host.ReleaseKey(KeyCode.P);
        Host.Step();
        Assert.False(GameObject.Find("Street Light").GetComponent<Light>().enabled);
        Assert.False(GameObject.Find("Radio").GetComponent<AudioSource>().enabled);

        GameObject smoke = new GameObject("Smoke");
        smoke.AddComponent<OutbreakDestroyInTime>();
        // OutbreakDestroyInTime leaves the object in place at 1.5 seconds and has removed it by
        // 2.1.
        Host.Run(1.5f);
        Assert.NotNull(GameObject.Find("Smoke"));
        Host.Run(0.6f);
        Assert.Null(GameObject.Find("Smoke"));

        bool? input = null;
        EventHandler.RegisterEvent<bool>(Play.Gwen, "OnEnableGameplayInput", v => input = v);
        InputEvent inputEvent = new GameObject("Input Off").AddComponent<InputEvent>();
        // m_Character is private, so reflection points the InputEvent at Gwen. On its first frame
        // it sends OnEnableGameplayInput with false.
        typeof(InputEvent).GetField("m_Character", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(inputEvent, Play.Gwen);
        Host.Step();
        Assert.False(input);
    }

    [Fact]
    public void J27_HideOnDifficultyKeepsObjectsOnOtherLevels()
    {
        StartStory();
        Assert.NotNull(GameObject.Find("Easy Supplies"));
    }

    /// <summary>
    /// Width over height picks the reference: 4.0 gives 3840, 3.0 gives 2560, 2.5 gives 1920 and
    /// 1.9 gives 1600. Both 1.8 and a square screen give 1280.
    /// </summary>
    [Theory]
    [InlineData(4000, 1000, 3840f)]
    [InlineData(3000, 1000, 2560f)]
    [InlineData(2500, 1000, 1920f)]
    [InlineData(1900, 1000, 1600f)]
    [InlineData(1800, 1000, 1280f)]
    [InlineData(1000, 1000, 1280f)]
    public void J28_ScaleCanvasPicksTheReferenceByAspectAndSkipsMapAndControlMapper(int width, int height, float reference)
    {
        Play.Boot();
        Screen.width = width;
        Screen.height = height;
        Find<ScaleCanvas>().HandleCanvasScalers();
        Assert.Equal(reference, GameObject.Find("Menu Canvas").GetComponent<CanvasScaler>().referenceResolution.x);
        // The map canvas keeps 800, and so does the inactive ControlMapper canvas, which is
        // reached through FindObjectsOfTypeAll.
        Assert.Equal(800f, GameObject.Find("Map Canvas").GetComponent<CanvasScaler>().referenceResolution.x);
        var mapper = Resources.FindObjectsOfTypeAll(typeof(CanvasScaler)).Cast<CanvasScaler>().Single(c => c.name == "ControlMapper Canvas");
        Assert.Equal(800f, mapper.referenceResolution.x);
    }

    [Fact]
    public void J28_IndicatorsAnimateAndFollowTheController()
    {
        StartStory();
        Image saving = GameObject.Find("Saving Indicator").GetComponent<Image>();
        // The saving indicator rises above 0.3 alpha within 1.5 seconds and has faded under 0.05
        // by 5.5.
        saving.GetComponent<OutbreakUIFadeInAndOut>().StartAnimation();
        Host.Run(1.5f);
        Assert.True(saving.color.a > 0.3f);
        Host.Run(4f);
        Assert.True(saving.color.a < 0.05f);

        Image loading = GameObject.Find("Fader").GetComponent<OutbreakUIFader>().loadingIndicator.GetComponent<Image>();
        // During a level load the loading indicator swaps sprites and grows more opaque between
        // 0.5 and 0.8 seconds.
        Find<OutbreakUIManager>().uiFader.LoadLevel("StoryEnd");
        Host.Run(0.5f);
        Sprite first = loading.overrideSprite;
        float alpha = loading.color.a;
        Host.Run(0.3f);
        Assert.NotSame(first, loading.overrideSprite);
        Assert.True(loading.color.a > alpha);

        Image pad = GameObject.Find("Controller Connected").GetComponent<Image>();
        Assert.False(pad.enabled);
        // The controller icon and its text follow joystick connect and disconnect at once, without
        // waiting a frame.
        ReInput.ConnectJoystick(0);
        Assert.True(pad.enabled);
        Assert.True(pad.GetComponentInChildren<Text>().enabled);
        ReInput.DisconnectJoystick(0);
        Assert.False(pad.enabled);
    }

    [Fact]
    public void J28_SafeAreaDrawsItsTitleAndActionBoxes()
    {
        Play.Boot();
        Host.Step();
        // One frame of OnGUI draws the action box and then the title box; the title box's left
        // edge sits at x 100.
        Assert.Equal(new[] { "Action Safe Area", "Title Safe Area" }, Host.GuiBoxes.Select(b => b.Value));
        Assert.Equal(100f, Host.GuiBoxes[1].Key.x);
    }

    [Fact]
    public void J29_CameraKeysSwitchViewsOnceAndTheWheelSpins()
    {
        Scenes.Register();
        SceneManager.LoadScene("CameraDemo");
        Host.Step();
        var control = Find<Control>();
        int changes = 0;
        control.onModeChangeEvent.AddListener(m => changes++);

        // Holding 3 for half a second fires one mode change, not one per frame. Escape returns to
        // the main view and counts a second change.
        Host.PressKey(KeyCode.Alpha3);
        Host.Run(0.5f);
        Host.ReleaseKey(KeyCode.Alpha3);
        Assert.Equal(1, changes);
        Assert.Equal(CameraMode.Mode.cam3, control.mode);
        Assert.NotNull(GameObject.Find("cam3 View"));
        Assert.Null(GameObject.Find("main View"));
        Host.PressKey(KeyCode.Escape);
        Host.Step();
        Host.ReleaseKey(KeyCode.Escape);
        Assert.Equal(2, changes);
        Assert.NotNull(GameObject.Find("main View"));

        Material material = GameObject.Find("Wheel").GetComponent<Renderer>().material;
        int motion = Shader.PropertyToID("_MotionAmount");
        // Holding Up ramps _MotionAmount: after 0.1 seconds it is between 0.01 and 0.1, and it
        // settles at 0.25.
        Host.PressKey(KeyCode.UpArrow);
        Host.Run(0.1f);
        Assert.InRange(material.GetFloat(motion), 0.01f, 0.1f);
        Host.Run(3f);
        Assert.Equal(0.25f, material.GetFloat(motion));
    }

    [Fact]
    public void J30_StatsCountWithSteamAndTheEndingMarksTheGameComplete()
    {
        Play.Boot();
        int before;
        SteamUserStats.GetStat(Stats.STAT_SCENARIOS_CLEARED.ToString(), out before);
        // Loading StoryEnd sets GameComplete and adds one to the cleared-scenarios stat.
        SceneManager.LoadScene("StoryEnd");
        Host.Step();
        Assert.Equal(1, PlayerPrefs.GetInt("GameComplete"));
        int after;
        SteamUserStats.GetStat(Stats.STAT_SCENARIOS_CLEARED.ToString(), out after);
        Assert.Equal(before + 1, after);

        Find<SteamStatsAndAchievements>().IncrementStat(SteamStatsAndAchievements.Stat.TIMES_HEALED, 2, true);
        SteamUserStats.GetStat(Stats.STAT_HEAL_USED.ToString(), out after);
        Assert.True(after >= 2);
        // Once the SteamManager object is destroyed, a fresh stats component's increment of 5
        // leaves the stat unchanged.
        UnityEngine.Object.Destroy(GameObject.Find("SteamManager"));
        Host.Step();
        Find<OutbreakGameStateManager>().gameObject.AddComponent<SteamStatsAndAchievements>().IncrementStat(Stats.STAT_HEAL_USED, 5, true);
        int unchanged;
        SteamUserStats.GetStat(Stats.STAT_HEAL_USED.ToString(), out unchanged);
        Assert.Equal(after, unchanged);
    }

    [Fact]
    public void J30_XboxLiveGettersCheckTheirRange()
    {
        var xbl = new GameObject("Xbox").AddComponent<XBLiveServices>();
        // The table holds 39 achievements at indexes 0 to 38. Out-of-range getters return null or
        // false instead of throwing.
        Assert.Equal(39, xbl.GetAchCount());
        Assert.Equal("First Kill", xbl.GetAchName(0));
        Assert.Equal("Purchased 200 pieces of equipment in Onslaught.", xbl.GetAchDesc(38));
        Assert.Null(xbl.GetAchName(39));
        Assert.Null(xbl.GetAchDesc(-1));
        Assert.False(xbl.GetAchUnlocked(-1));
        Assert.Equal(0, xbl.GetStatValue(StatType.STAT_ONSLAUGHT_MAX_WAVE));
        // Stat slot 18 maps to the max-wave stat.
        Assert.Equal(Stats.STAT_MAX_WAVE, xbl.m_Stats[18].m_intName);
    }

    [Fact]
    public void J32_TheWebsiteButtonOpensItsLink()
    {
        Play.Boot();
        Find<OutbreakTitleScreen>().ChangeMenu(3);
        Host.Run(3f);
        // Opened links are recorded by the host and checked here.
        Play.Click("Website Button");
        Assert.Equal(new[] { "http://www.game.example" }, Host.OpenedUrls);
    }
}
