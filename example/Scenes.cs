// The scenes, built in code as Unity loads them from the editor: each builder creates the objects
// of one scene with the components and the field wiring that the inspector would set, including
// button clicks and the events that call the scripts. Art and sound are blank placeholders.
using System.Reflection;
using BehaviorDesigner.Runtime;
using Opsive.UltimateCharacterController.Character;
using Opsive.UltimateCharacterController.Character.Abilities;
using Opsive.UltimateCharacterController.Character.Abilities.Items;
using Opsive.UltimateCharacterController.Integrations.Rewired;
using Opsive.UltimateCharacterController.Inventory;
using Opsive.UltimateCharacterController.Items.Actions;
using Opsive.UltimateCharacterController.Traits;
using Rewired.UI.ControlMapper;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using VLB;

public static class Scenes
{
    /// <summary>The gameplay scene that the story opens into.</summary>
    public const string Gameplay = "Highway";

    /// <summary>
    /// Each name becomes a prefab in Register, built by Enemy with no drop, so enemies spawned from
    /// these prefabs activate nothing when they die.
    /// </summary>
    public static readonly string[] EnemyPrefabs =
    {
        "Zombie AC Seek", "Zombie Reptile Seek", "Zombie Brute Seek", "Zombie AC Fire Seek",
        "Zombie Reptile Fire Seek", "Zombie Brute Fire Seek", "Zombie AA Seek", "Zombie AA Fire Seek",
        "Zombie AD Seek", "Zombie AD Fire Seek", "Zombie Enforcer Seek", "Zombie Enforcer Fire Seek",
    };

    public static void Register()
    {
        // Must run before any scene is loaded, because scenes are built only through these
        // registrations; Play.Boot calls it first.
        Host.RegisterScene("Initial", Initial);
        Host.RegisterScene("TitleScreen", TitleScreen);
        // The story scenes chain through sceneOnEnd: StoryStart opens the gameplay scene, StoryEnd
        // goes to Credits, then to Unlocked, then back to TitleScreen; OnslaughtEnd returns
        // straight to the title.
        Host.RegisterScene("StoryStart", () => Story(0, Gameplay));
        // StoryEnd is the only story scene that also gets the game complete object.
        Host.RegisterScene("StoryEnd", () => { Story(1, "Credits"); Make("Game Complete").AddComponent<OutbreakGameComplete>(); });
        Host.RegisterScene("Credits", () => Story(2, "Unlocked"));
        Host.RegisterScene("Unlocked", () => Story(3, "TitleScreen"));
        Host.RegisterScene("OnslaughtEnd", () => Story(4, "TitleScreen"));
        // Both modes use one world builder; the flag only adds the enemy spawn points and the
        // Onslaught manager.
        Host.RegisterScene(Gameplay, () => World(false));
        Host.RegisterScene("Onslaught", () => World(true));
        Host.RegisterScene("CameraDemo", CameraDemo);
        foreach (string name in EnemyPrefabs)
            Host.AddPrefab(name, go => Enemy(go, null));
    }

    // ------------------------------------------------------------------ helpers

    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        // With a parent, the new object sits at the parent's origin and takes its world rotation,
        // so a child that belongs elsewhere must have its position set afterwards, as the save
        // terminal's points do.
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent.transform);
            go.transform.localPosition = Vector3.zero;
            go.transform.rotation = parent.transform.rotation;
        }
        // The object is deactivated after it is created, so components added later sit on an
        // inactive object until something activates it.
        if (!active) go.SetActive(false);
        return go;
    }

    static Text MakeText(string name, GameObject parent, string text = "")
    {
        Text t = Make(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    static Button MakeButton(string name, GameObject parent, string label, UnityAction onClick)
    {
        // The label is created as the button's first child, which LabelOf relies on.
        GameObject go = Make(name, parent);
        go.AddComponent<Image>();
        Button b = go.AddComponent<Button>();
        MakeText(name + " Label", go, label);
        // A null action gives a button that does nothing when clicked.
        if (onClick != null) b.onClick.AddListener(onClick);
        return b;
    }

    static Text LabelOf(Button button)
    {
        // This works only for buttons whose first child holds the label, as MakeButton builds
        // them; a button with some other first child gives null or the wrong Text.
        return button.transform.GetChild(0).GetComponent<Text>();
    }

    static AudioSource MakeAudio(GameObject go, string clip)
    {
        AudioSource a = go.AddComponent<AudioSource>();
        // The clip is assigned but not played here.
        a.clip = Clip(clip);
        return a;
    }

    static Sprite Art(string name) { return new Sprite { name = name }; }

    static AudioClip Clip(string name) { return new AudioClip { name = name }; }

    static AudioClip[] Clips(params string[] names) { return System.Array.ConvertAll(names, Clip); }

    static Sprite[] Arts(string prefix, int count)
    {
        var sprites = new Sprite[count];
        // Names run from 0 to count − 1, so Arts("Loading", 4) gives "Loading 0" to "Loading 3".
        for (int i = 0; i < count; i++) sprites[i] = Art(prefix + " " + i);
        return sprites;
    }

    // Private [SerializeField] fields are set as the inspector sets them.
    static void Set(object target, string field, object value)
    {
        // The field is looked up by name on the runtime type, public or not; a private field
        // declared on a base class is not found, and a misspelled name makes GetField return null,
        // so SetValue throws.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }

    static GameObject Thing(string name, string tag, Vector3 position, float radius = 0.3f, bool trigger = false)
    {
        GameObject go = Make(name);
        go.tag = tag;
        // Every prop goes on the Outbreak layer with a sphere collider; trigger colliders serve
        // props that react when Gwen enters them, as the roadside warning and the music area do.
        go.layer = LayerMask.NameToLayer("Outbreak");
        go.transform.position = position;
        SphereCollider c = go.AddComponent<SphereCollider>();
        c.radius = radius;
        c.isTrigger = trigger;
        return go;
    }

    static OutbreakUIFader Fader()
    {
        GameObject go = Make("Fader");
        Image image = go.AddComponent<Image>();
        // The fade image starts fully opaque black.
        image.color = new Color(0f, 0f, 0f, 1f);
        OutbreakUIFader fader = go.AddComponent<OutbreakUIFader>();
        fader.fadeImage = image;
        // The loading indicator starts inactive under the fader and cycles through 4 frames.
        GameObject loading = Make("Loading Indicator", go, false);
        OutbreakUILoadingIndicator indicator = loading.AddComponent<OutbreakUILoadingIndicator>();
        indicator.image = loading.AddComponent<Image>();
        indicator.images = Arts("Loading", 4);
        fader.loadingIndicator = loading;
        return fader;
    }

    static void SavingIndicator()
    {
        GameObject go = Make("Saving Indicator");
        // Alpha 0 makes the saving indicator invisible as it is built.
        go.AddComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
        go.AddComponent<OutbreakUIFadeInAndOut>();
    }

    static void Canvases()
    {
        // Both canvases are bare objects that carry only a CanvasScaler, and only the map canvas
        // is tagged.
        Make("Menu Canvas").AddComponent<CanvasScaler>();
        GameObject map = Make("Map Canvas");
        map.tag = "Map";
        map.AddComponent<CanvasScaler>();
    }

    // ------------------------------------------------------------------ Initial

    static void Initial()
    {
        // The Initial scene only adds managers and services; Play.Boot then waits up to 30 seconds
        // for TitleScreen to become the active scene.
        Make("Initial Settings").AddComponent<InitialSettings>();
        Fader();
        Make("Game State Manager").AddComponent<OutbreakGameStateManager>();
        GameObject steam = Make("SteamManager");
        steam.AddComponent<SteamManager>();
        steam.AddComponent<SteamStatsAndAchievements>();
        steam.AddComponent<SteamScript>();
        Make("XboxLiveServices").AddComponent<XBLiveServices>();
        GameObject safeArea = Make("Safe Area");
        safeArea.AddComponent<SafeArea.SafeAreaMain>();
        Make("Safe Area Drawer", safeArea).AddComponent<SafeArea.SafeAreaGame>();
    }

    // ------------------------------------------------------------------ TitleScreen

    static void TitleScreen()
    {
        // Play.Click selects buttons through EventSystem.current, so every scene with buttons
        // needs an EventSystem; the world scene adds its own.
        Make("EventSystem").AddComponent<EventSystem>();
        GameObject camera = Make("Main Camera");
        camera.AddComponent<Camera>();
        camera.AddComponent<OutbreakCameraQuality>();
        camera.AddComponent<ScaleCanvas>();
        Canvases();
        OutbreakUIFader fader = Fader();
        SavingIndicator();
        // The title music source gets its clip here but is not started.
        Make("Music Audio Source").AddComponent<AudioSource>().clip = Clip("Title Theme");

        GameObject titleObj = Make("Title Screen");
        OutbreakTitleScreen title = titleObj.AddComponent<OutbreakTitleScreen>();
        title.uiFader = fader;
        title.menuSFXAudioSource = MakeAudio(Make("Menu SFX", titleObj), "Menu Click");
        title.voiceSFXAudioSource = MakeAudio(Make("Voice SFX", titleObj), "Title Voice");

        // The index order matters: the buttons below call ChangeMenu with 1 to 4, which picks
        // Main, Settings, Options and Controls, and only index 0 and its camera start active.
        string[] menus = { "Title Menu", "Main Menu", "Settings Menu", "Options Menu", "Controls Menu" };
        title.MenuRootObjects = new GameObject[5];
        title.MenuCameraObjects = new GameObject[5];
        title.MenuFirstSelectionObjects = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            title.MenuRootObjects[i] = Make(menus[i], null, i == 0);
            title.MenuCameraObjects[i] = Make("Menu Camera " + i, null, i == 0);
            title.MenuCameraObjects[i].AddComponent<Camera>();
        }

        GameObject m0 = title.MenuRootObjects[0];
        // Program clicks this button by name; its listener switches to the main menu, index 1.
        title.MenuFirstSelectionObjects[0] = MakeButton("Press Start Button", m0, "PRESS START", () => title.ChangeMenu(1)).gameObject;
        title.XboxOneStartButton = title.MenuFirstSelectionObjects[0];

        GameObject m1 = title.MenuRootObjects[1];
        title.MenuFirstSelectionObjects[1] = MakeButton("Story Button", m1, "STORY MODE", title.StartDemo).gameObject;
        MakeButton("Onslaught Button", m1, "ONSLAUGHT MODE", title.StartOnslaught);
        Button load = MakeButton("Load Button", m1, "LOAD GAME", title.LoadGame);
        // The component is given the Load button it sits on.
        load.gameObject.AddComponent<OutbreakDoesSaveGameExist>().button = load;
        MakeButton("Settings Button", m1, "SETTINGS", () => title.ChangeMenu(2));
        MakeButton("Options Button", m1, "OPTIONS", () => title.ChangeMenu(3));
        MakeButton("Controls Button", m1, "CONTROLS", () => title.ChangeMenu(4));
        MakeButton("Quit Button", m1, "QUIT", title.QuitApplication);

        GameObject m2 = title.MenuRootObjects[2];
        title.settingMenu = Make("Graphics Settings", m2).AddComponent<settingsMenu>();
        Button resolution = MakeButton("Resolution Button", m2, "RESOLUTION", title.CycleResolution);
        // The title script holds the resolution button's label, reached through LabelOf.
        title.resolutionTextButton = LabelOf(resolution);
        title.MenuFirstSelectionObjects[2] = resolution.gameObject;

        GameObject m3 = title.MenuRootObjects[3];
        // The option buttons start with empty labels, and their Text objects go to the title
        // script; ScreenTexts skips them for as long as they stay blank.
        Button audio = MakeButton("Audio Button", m3, "", title.IncreaseAudioLevel);
        title.MenuFirstSelectionObjects[3] = audio.gameObject;
        title.audioButtonText = LabelOf(audio);
        MakeButton("Ambience Button", m3, "AMBIENCE", title.ToggleAudioAmbience);
        title.difficultyButtonText = LabelOf(MakeButton("Difficulty Button", m3, "", title.IncreaseDifficultyLevel));
        title.playerSkinButtonText = LabelOf(MakeButton("Player Skin Button", m3, "", title.IncreasePlayerSkinLevel));
        title.flashlightSkinButtonText = LabelOf(MakeButton("Flashlight Skin Button", m3, "", title.IncreaseFlashlightSkinLevel));
        title.laserSkinButtonText = LabelOf(MakeButton("Laser Skin Button", m3, "", title.IncreaseLaserSkinLevel));
        title.knifeButtonText = LabelOf(MakeButton("Knife Button", m3, "", title.IncreaseKnifeLevel));
        // The link object is a child of the options menu, and the Website button's listener
        // captures it.
        Misc misc = Make("Website Link", m3).AddComponent<Misc>();
        MakeButton("Website Button", m3, "WEBSITE", () => misc.OpenURL("http://www.game.example"));

        GameObject m4 = title.MenuRootObjects[4];
        GameObject mapperObj = Make("ControlMapper", m4);
        // The ControlMapper and its Done button sit under the controls menu root; Done is that
        // menu's first selection and calls LeaveControlsMenu.
        title.controlMapper = mapperObj.AddComponent<ControlMapper>();
        Make("ControlMapper Canvas", mapperObj).AddComponent<CanvasScaler>();
        title.controlMapperDoneButton = MakeButton("Mapper Done Button", mapperObj, "DONE", title.LeaveControlsMenu).gameObject;
        title.MenuFirstSelectionObjects[4] = title.controlMapperDoneButton;

        title.copyrightTextObject = MakeText("Copyright Text", null, "(c) Sample Games LLC").gameObject;
        title.bButton = Make("B Button Prompt");
    }

    // ------------------------------------------------------------------ stories

    static void Story(int storyId, string sceneOnEnd)
    {
        // Each story scene gets its own fader; storyId picks what the story manager shows, and
        // sceneOnEnd names the scene it moves on to, as set in Register.
        Fader();
        GameObject go = Make("Story");
        OutbreakUIStoryManager story = go.AddComponent<OutbreakUIStoryManager>();
        story.storyId = storyId;
        story.sceneOnEnd = sceneOnEnd;
        story.storyUIText = MakeText("Story Text", go);
    }

    // ------------------------------------------------------------------ gameplay

    static void World(bool onslaught)
    {
        // This gives Play.Click an EventSystem.current in the gameplay scene.
        Make("EventSystem").AddComponent<EventSystem>();
        Make("Rewired Input").AddComponent<RewiredInput>();

        // Gwen is made first: every menu looks her up by name in Awake.
        GameObject gwen = Make("Gwen");
        // Gwen is on the Character layer with a 0.4-radius collider, apart from the Outbreak-layer
        // props and the Enemy-layer zombies.
        gwen.layer = LayerMask.NameToLayer("Character");
        gwen.AddComponent<SphereCollider>().radius = 0.4f;
        CharacterHealth health = gwen.AddComponent<CharacterHealth>();
        gwen.AddComponent<Inventory>();
        UltimateCharacterLocomotion locomotion = gwen.AddComponent<UltimateCharacterLocomotion>();
        // Program later reads the EquipUnequip ability from this array to print its item set
        // index.
        locomotion.Abilities = new Ability[] { new ToggleEquip(), new EquipUnequip() };
        OutbreakPlayer player = gwen.AddComponent<OutbreakPlayer>();
        // The fire effect starts inactive under Gwen.
        player.fireEffectDLC = Make("Fire Effect", gwen, false);
        GameObject handgun = Make("Handgun", gwen);
        handgun.AddComponent<ShootableWeapon>();
        GameObject laser = Make("Laser", handgun);
        // The handgun sits at Gwen's origin, the laser at an offset from it, and the laser's gun
        // field points back at the handgun.
        laser.transform.localPosition = new Vector3(0.3f, 1.2f, 0.3f);
        laser.AddComponent<LineRenderer>();
        laser.AddComponent<OutbreakGunLaserSight>().gun = handgun;

        // The spawn is at the origin and the face point 5 units along +z, the same direction
        // Play.Face turns Gwen.
        Make("PlayerSpawn").transform.position = Vector3.zero;
        Make("PlayerSpawnFace").transform.position = new Vector3(0f, 0f, 5f);

        GameObject camera = Make("Main Camera");
        // The camera sits 3 units up and 6 back from the spawn; the Onslaught spawn points at z
        // −20 are behind it.
        camera.transform.position = new Vector3(0f, 3f, -6f);
        camera.AddComponent<Camera>();
        camera.AddComponent<OutbreakCameraQuality>();
        camera.AddComponent<BleedBehavior>();

        OutbreakUIFader fader = Fader();
        SavingIndicator();
        Make("Game Manager").AddComponent<GameManager>();

        GameObject sfx = Make("Player SFX");
        OutbreakPlayerSFX playerSFX = sfx.AddComponent<OutbreakPlayerSFX>();
        playerSFX.source = sfx.AddComponent<AudioSource>();
        playerSFX.remarkClips = Clips("Remark 1", "Remark 2");
        playerSFX.gotHurtClips = Clips("Hurt 1", "Hurt 2");
        playerSFX.ongoingHurtClips = Clips("Pain 1", "Pain 2");
        // Damage to Gwen plays a hurt sound through this listener.
        health.onDamage.AddListener(playerSFX.PlayOnHit);

        GameObject music = Make("Music");
        OutbreakMusicManager musicManager = music.AddComponent<OutbreakMusicManager>();
        musicManager.audioSource = music.AddComponent<AudioSource>();
        musicManager.music = Clips("Explore Theme", "Action Theme");
        GameObject ambience = Make("Ambience");
        ambience.AddComponent<OutbreakSetAmbience>().audioSource = MakeAudio(ambience, "Wind");

        // Menus must run before the next line, because deathManager is only assigned inside it;
        // Gwen's death opens the death menu.
        OutbreakUIManager ui = Menus(fader);
        health.onDeath.AddListener(ui.deathManager.OpenMenu);

        // The flashlight reads the inventory's health on enable, so it wakes after the inventory.
        GameObject flashlight = Make("Flashlight", gwen);
        flashlight.AddComponent<Light>();
        flashlight.AddComponent<VolumetricLightBeam>();
        flashlight.AddComponent<OutbreakFlashlight>();

        // The props come after the UI, and Helpers takes Gwen for the objects that follow or refer
        // to her.
        Props();
        Helpers(gwen);

        if (onslaught)
        {
            // Behind the camera and well off to its sides, where SpawnEnemy counts them as off screen.
            foreach (Vector3 p in new[] { new Vector3(30f, 20f, -20f), new Vector3(-30f, 20f, -20f), new Vector3(30f, -15f, -20f), new Vector3(-30f, -15f, -20f) })
            {
                GameObject point = Make("Enemy Spawn Point");
                point.tag = "Enemy Spawn";
                point.transform.position = p;
            }
            OnslaughtGameManager onslaughtManager = Make("Onslaught Game Manager").AddComponent<OnslaughtGameManager>();
            onslaughtManager.lowIntensityEnemyTypes = new[] { 0, 6 };
            onslaughtManager.mediumIntensityEnemyTypes = new[] { 0, 1, 6, 8 };
            onslaughtManager.highIntensityEnemyTypes = new[] { 2, 3, 10 };
        }
    }

    static OutbreakUIManager Menus(OutbreakUIFader fader)
    {
        // Every panel follows one pattern: a source object under the UI Manager, a manager that
        // points back to ui, an audio source, and a visibility object that holds the panel's
        // widgets.
        GameObject uiObj = Make("UI Manager");
        OutbreakUIManager ui = uiObj.AddComponent<OutbreakUIManager>();
        // The menu panels are shown in the scene as saved; OutbreakUIManager.Start closes them all.
        ui.uiFader = fader;
        ui.persistentSourceObj = Make("Persistent UI", uiObj);

        // Pause menu, with the Onslaught counter.
        ui.ingameMenuSourceObj = Make("Ingame Menu", uiObj);
        OutbreakIngameMenuManager ingame = ui.ingameMenuManager = ui.ingameMenuSourceObj.AddComponent<OutbreakIngameMenuManager>();
        ingame.outbreakUIManager = ui;
        ingame.audioSource = MakeAudio(ui.ingameMenuSourceObj, "Pause");
        ingame.visibilityObj = Make("Pause Panel", ui.ingameMenuSourceObj);
        ingame.gameInfoVisible = Make("Game Info", ui.ingameMenuSourceObj);
        ingame.gameInfoText = MakeText("Game Info Text", ingame.gameInfoVisible);

        // Inspect text.
        ui.inspectSourceObj = Make("Inspect", uiObj);
        // The inspect panel has no buttons, only a fade image and a text.
        OutbreakInspectManager inspect = ui.inspectManager = ui.inspectSourceObj.AddComponent<OutbreakInspectManager>();
        inspect.outbreakUIManager = ui;
        inspect.fadeImage = Make("Inspect Fade", ui.inspectSourceObj).AddComponent<Image>();
        inspect.text = MakeText("Inspect Text", ui.inspectSourceObj);

        // Note reader.
        ui.noteSourceObj = Make("Note", uiObj);
        OutbreakNoteManager note = ui.noteManager = ui.noteSourceObj.AddComponent<OutbreakNoteManager>();
        note.outbreakUIManager = ui;
        note.audioSource = MakeAudio(ui.noteSourceObj, "Page");
        note.visibilityObj = Make("Note Panel", ui.noteSourceObj);
        note.text = MakeText("Note Text", note.visibilityObj);
        // Next Page is selected when the note opens, and Program clicks it page by page.
        note.buttonSelectedOnOpen = MakeButton("Next Page Button", note.visibilityObj, "NEXT", note.NextPage).gameObject;
        MakeButton("Previous Page Button", note.visibilityObj, "BACK", note.PrevPage);

        // Controls (ControlMapper).
        ui.controlsSourceObj = Make("Controls", uiObj);
        OutbreakControlsMenuManager controls = ui.controlsManager = ui.controlsSourceObj.AddComponent<OutbreakControlsMenuManager>();
        controls.outbreakUIManager = ui;
        controls.audioSource = MakeAudio(ui.controlsSourceObj, "Close");
        controls.visibilityObj = Make("Controls Panel", ui.controlsSourceObj);
        // The controls panel is built before the pause buttons because the Pause Controls button's
        // listener needs controls.OpenMenu.
        GameObject mapperObj = Make("ControlMapper", controls.visibilityObj);
        controls.controlMapper = mapperObj.AddComponent<ControlMapper>();
        Make("ControlMapper Canvas", mapperObj).AddComponent<CanvasScaler>();
        controls.controlMapperDoneButton = MakeButton("Controls Done Button", mapperObj, "DONE", controls.CloseMenu).gameObject;

        MakeButton("Resume Button", ingame.visibilityObj, "RESUME", ingame.CloseMenu);
        // Resume is the first child of the pause panel, which was empty until now, so GetChild(0)
        // picks it as the selection on open.
        ingame.buttonSelectedOnOpen = ingame.visibilityObj.transform.GetChild(0).gameObject;
        MakeButton("Pause Controls Button", ingame.visibilityObj, "CONTROLS", controls.OpenMenu);
        MakeButton("Quit Game Button", ingame.visibilityObj, "QUIT GAME", ui.QuitGame);

        // The inventory is built in its own method; Play.Inventory later finds the manager by
        // type.
        Inventory(ui, uiObj);

        // Pickup prompt.
        ui.pickupSourceObj = Make("Pickup", uiObj);
        OutbreakPickupManager pickup = ui.pickupManager = ui.pickupSourceObj.AddComponent<OutbreakPickupManager>();
        pickup.outbreakUIManager = ui;
        pickup.audioSource = MakeAudio(ui.pickupSourceObj, "Prompt");
        pickup.visibilityObj = Make("Pickup Panel", ui.pickupSourceObj);
        pickup.pickupText = MakeText("Pickup Text", pickup.visibilityObj);
        // Yes accepts the pickup; Program clicks it after each Use on an item.
        pickup.buttonSelectedOnOpen = MakeButton("Pickup Yes Button", pickup.visibilityObj, "YES", pickup.Accept).gameObject;
        MakeButton("Pickup No Button", pickup.visibilityObj, "NO", pickup.CloseMenu);

        // Code lock keypad.
        ui.comboSourceObj = Make("Combo", uiObj);
        ComboManager combo = ui.comboManager = ui.comboSourceObj.AddComponent<ComboManager>();
        combo.outbreakUIManager = ui;
        combo.audioSource = MakeAudio(ui.comboSourceObj, "Beep");
        combo.visibilityObj = Make("Combo Panel", ui.comboSourceObj);
        combo.comboText = MakeText("Combo Text", combo.visibilityObj);
        // The buttons are made from 9 down to 0, and each pass overwrites buttonSelectedOnOpen, so
        // the Combo 0 button, made last, is selected when the keypad opens.
        for (int d = 9; d >= 0; d--)
        {
            // The copy gives each listener its own digit; capturing d, the single loop variable,
            // would make every button send its final value, −1.
            int digit = d;
            combo.buttonSelectedOnOpen = MakeButton("Combo " + d + " Button", combo.visibilityObj, d.ToString(), () => combo.ComboButton(digit)).gameObject;
        }
        MakeButton("Combo Cancel Button", combo.visibilityObj, "CANCEL", combo.CloseMenu);

        // Death screen.
        ui.deathSourceObj = Make("Death", uiObj);
        DeathMenuManager death = ui.deathManager = ui.deathSourceObj.AddComponent<DeathMenuManager>();
        death.outbreakUIManager = ui;
        death.audioSource = MakeAudio(ui.deathSourceObj, "Death");
        death.visibilityObj = Make("Death Panel", ui.deathSourceObj);
        Button retry = MakeButton("Retry Button", death.visibilityObj, "RETRY", death.Retry);
        // OutbreakCanRetry is given the retry button it sits on.
        retry.gameObject.AddComponent<OutbreakCanRetry>().button = retry;
        death.retryButtonObj = retry.gameObject;
        // Quit, not Retry, is selected when the death menu opens.
        death.buttonSelectedOnOpen = MakeButton("Death Quit Button", death.visibilityObj, "QUIT", death.QuitGame).gameObject;

        // Notebook.
        ui.noteSelectorSourceObj = Make("Notebook", uiObj);
        NoteSelectorManager notebook = ui.noteSelectorManager = ui.noteSelectorSourceObj.AddComponent<NoteSelectorManager>();
        notebook.outbreakUIManager = ui;
        notebook.noteManager = note;
        notebook.audioSource = MakeAudio(ui.noteSelectorSourceObj, "Notebook");
        notebook.visibilityObj = Make("Notebook Panel", ui.noteSelectorSourceObj);
        notebook.noteButtonTexts = new Text[26];
        // There are 26 note buttons, ids 0 to 25, and each passes its own copied id to OpenNote;
        // their blank labels are kept in noteButtonTexts.
        for (int i = 0; i < 26; i++)
        {
            int id = i;
            notebook.noteButtonTexts[i] = LabelOf(MakeButton("Note " + i + " Button", notebook.visibilityObj, "", () => notebook.OpenNote(id)));
        }
        // The first note button is reached as the parent of its label, because only the labels are
        // stored.
        notebook.buttonSelectedOnOpen = notebook.noteButtonTexts[0].transform.parent.gameObject;
        MakeButton("Notebook Close Button", notebook.visibilityObj, "CLOSE", notebook.CloseMenu);
        return ui;
    }

    static void Inventory(OutbreakUIManager ui, GameObject uiObj)
    {
        ui.inventorySourceObj = Make("Inventory", uiObj);
        OutbreakInventoryManager inv = ui.inventoryManager = ui.inventorySourceObj.AddComponent<OutbreakInventoryManager>();
        inv.outbreakUIManager = ui;
        inv.audioSource = MakeAudio(ui.inventorySourceObj, "Inventory");
        inv.visibilityObj = Make("Inventory Panel", ui.inventorySourceObj);
        GameObject panel = inv.visibilityObj;
        inv.transparentImg = Art("Transparent");
        inv.itemSprites = new Sprite[21];
        // The 21 item sprites, ids 0 to 20, are named through inv.ii, which is read right after
        // AddComponent, so it has to exist by then.
        for (int i = 0; i < 21; i++) inv.itemSprites[i] = Art(inv.ii.IdToName(i));
        inv.vitalsAlive = Arts("Pulse", 8);
        inv.vitalsImage = Make("Vitals", panel).AddComponent<Image>();
        inv.vitalsText = MakeText("Vitals Text", panel);
        inv.equipImage = Make("Equipped Item", panel).AddComponent<Image>();
        inv.currentSlotItemName = MakeText("Item Name", panel);
        inv.currentSlotItemDescription = MakeText("Item Description", panel);
        inv.currentSlotItemImage = Make("Item Image", panel).AddComponent<Image>();

        inv.useVisibilityObj = Make("Use Mode Visible", panel);
        // Use sits directly on the panel, while Combine and Discard sit under the use-mode object
        // and show or hide with it.
        inv.useButtonObj = MakeButton("Use Button", panel, "USE/EQUIP", inv.UseItem).gameObject;
        inv.combineButtonObj = MakeButton("Combine Button", inv.useVisibilityObj, "COMBINE", inv.StartCombine).gameObject;
        inv.discardButtonObj = MakeButton("Discard Button", inv.useVisibilityObj, "DISCARD", inv.DiscardItem).gameObject;
        inv.useGamePadPromptText = MakeText("Use Prompt", panel);
        inv.combineGamePadPromptObj = MakeText("Combine Prompt", inv.useVisibilityObj, "Combine").gameObject;
        // The three action buttons are marked as non-slot buttons and given the UI manager.
        foreach (GameObject b in new[] { inv.useButtonObj, inv.combineButtonObj, inv.discardButtonObj })
            b.AddComponent<OutbreakInventoryNonSlot>().uiManager = ui;

        GameObject slots = Make("Inventory Slots", panel);
        // There are 16 carried slots; Program reaches them by index because the slot objects are
        // named only by their number.
        inv.inventorySlots = new OutbreakInventorySlot[16];
        for (int i = 0; i < 16; i++) inv.inventorySlots[i] = Slot(i, slots, ui, inv);
        inv.buttonSelectedOnOpen = inv.inventorySlots[0].gameObject;

        inv.storageVisibilityObj = Make("Storage Mode Visible", panel);
        inv.storageItemNameText = MakeText("Storage Item Name", panel);
        inv.storageInventorySlots = new OutbreakInventorySlot[63];
        // The 63 storage slots are named 0 to 62, so they share the names "0" to "15" with the
        // carried slots, and GameObject.Find on such a name can return either.
        for (int i = 0; i < 63; i++) inv.storageInventorySlots[i] = Slot(i, inv.storageVisibilityObj, ui, inv);
    }

    static OutbreakInventorySlot Slot(int id, GameObject parent, OutbreakUIManager ui, OutbreakInventoryManager inv)
    {
        GameObject go = Make(id.ToString(), parent);
        OutbreakInventorySlot slot = go.AddComponent<OutbreakInventorySlot>();
        slot.uiManager = ui;
        slot.inventoryManager = inv;
        slot.backgroundImage = go.AddComponent<Image>();
        slot.inventoryButton = go.AddComponent<Button>();
        // The listener passes no slot id; Play.Click selects the slot in the EventSystem before
        // invoking it, as a pointer would.
        slot.inventoryButton.onClick.AddListener(inv.UseSlot);
        slot.itemImage = Make("Item", go).AddComponent<Image>();
        slot.crosshairsImage = Make("Crosshairs", go).AddComponent<Image>();
        slot.capacityText = MakeText("Capacity", go);
        return slot;
    }

    // The interactive things along the road, on the Outbreak layer, 5 units apart.
    static void Props()
    {
        // Props sit at a height of 0.7, and Play.Face puts Gwen 0.6 units short of them along z,
        // for example at (5, 0, 4.4) for this note.
        Thing("Police Note", "Note", new Vector3(5f, 0.7f, 5f)).AddComponent<OutbreakNote>().noteId = 1;
        Thing("Burning Car", "Inspectable", new Vector3(10f, 0.7f, 5f)).AddComponent<OutbreakInspectable>().inspectableId = 0;
        OutbreakInspectable bag = Thing("Hope's Bag", "Inspectable", new Vector3(15f, 0.7f, 5f)).AddComponent<OutbreakInspectable>();
        bag.inspectableId = 2;
        bag.onlyDisplayOnce = true;
        // The roadside warning is a ground-level trigger of radius 1, marked onEntry, unlike the
        // solid props at a height of 0.7.
        GameObject warning = Thing("Roadside Warning", "Inspectable", new Vector3(20f, 0f, 5f), 1f, true);
        OutbreakInspectable warningInspectable = warning.AddComponent<OutbreakInspectable>();
        warningInspectable.inspectableId = 4;
        warningInspectable.onEntry = true;
        warningInspectable.onlyDisplayOnce = true;
        Make("Warning Marker", warning).AddComponent<SpriteRenderer>();
        // The exit gate's loadLevel goes to StoryEnd, which starts the closing story chain set in
        // Register.
        Thing("Exit Gate", "Inspectable", new Vector3(25f, 0.7f, 5f)).AddComponent<OutbreakInspectable>().loadLevel = "StoryEnd";

        // Each pickup gets an item type id and a count; the handgun comes with 15 and the ammo box
        // with 45.
        Item("Handgun Pickup", 0, 15, new Vector3(30f, 0.7f, 5f));
        Item("Handgun Ammo Box", 1, 45, new Vector3(35f, 0.7f, 5f));
        Item("Floppy Disk Pickup", 17, 1, new Vector3(40f, 0.7f, 5f));
        Item("Side Pack Pickup", 15, 1, new Vector3(45f, 0.7f, 5f));
        Item("Camp Key Pickup", 16, 1, new Vector3(50f, 0.7f, 5f));
        Item("Painkillers Pickup", 2, 1, new Vector3(55f, 0.7f, 5f));

        // The shotgun starts inactive and is in the trunk's objectsToActivate, while the lid is in
        // its objectsToDestroy.
        GameObject shotgun = Item("Shotgun Pickup", 3, 8, new Vector3(60f, 0.7f, 7f));
        shotgun.SetActive(false);
        GameObject lid = Make("Trunk Lid");
        OutbreakComboLock trunk = Thing("Cruiser Trunk", "Lock", new Vector3(60f, 0.7f, 5f)).AddComponent<OutbreakComboLock>();
        trunk.interactText = "The trunk of the police cruiser has a code lock.";
        trunk.unlockText = "The trunk is open.";
        trunk.ComboCode = "3421";
        trunk.objectsToActivate = new[] { shotgun };
        trunk.objectsToDestroy = new[] { lid };

        // The gate's unlock type 16 matches the type of the camp key pickup; the hidden camp path
        // and the barricade are the objects it activates and destroys.
        GameObject campPath = Make("Camp Path", null, false);
        GameObject barricade = Make("Camp Barricade");
        OutbreakDoor gate = Thing("Camp Gate", "Door", new Vector3(65f, 0.7f, 5f)).AddComponent<OutbreakDoor>();
        gate.unlockRequirementType = 16;
        gate.interactText = "The gate to the back of the camp is locked.";
        gate.objectsToActivate = new[] { campPath };
        gate.objectsToDestroy = new[] { barricade };

        // The storage cache is only a tagged collider, with no script of its own.
        Thing("Storage Cache", "Chest", new Vector3(70f, 0.7f, 5f));
        GameObject terminal = Thing("Save Terminal", "Save", new Vector3(75f, 0.7f, 5f));
        OutbreakSaveTerminal save = terminal.AddComponent<OutbreakSaveTerminal>();
        // Make puts both points at the terminal's origin, so their world positions are set
        // afterwards: the spawn point in front at z 4, the face point beyond it at z 6.
        save.spawnPoint = Make("Save Spawn Point", terminal);
        save.spawnPoint.transform.position = new Vector3(75f, 0f, 4f);
        save.faceDir = Make("Save Face Point", terminal);
        save.faceDir.transform.position = new Vector3(75f, 0f, 6f);
        // The music area is a ground trigger of radius 2, tagged MusicSwap, with trackId 1.
        Thing("Camp Music Area", "MusicSwap", new Vector3(80f, 0f, 5f), 2f, true).AddComponent<OutbreakMusicChange>().trackId = 1;
    }

    static GameObject Item(string name, int type, int capacity, Vector3 position)
    {
        // Items are solid colliders of radius 0.3, tagged "Item".
        GameObject go = Thing(name, "Item", position);
        OutbreakItem item = go.AddComponent<OutbreakItem>();
        item.type = type;
        item.capacity = capacity;
        return go;
    }

    static void Enemy(GameObject go, GameObject drop)
    {
        // Enemy fills an object that already exists, either a prefab from Register or a zombie
        // from Helpers; only a non-null drop adds the death activation.
        go.tag = "Enemy";
        go.layer = LayerMask.NameToLayer("Enemy");
        go.AddComponent<SphereCollider>().radius = 0.4f;
        go.AddComponent<BehaviorTree>();
        go.AddComponent<NavMeshAgent>();
        go.AddComponent<Animator>();
        go.AddComponent<UltimateCharacterLocomotion>();
        CharacterHealth health = go.AddComponent<CharacterHealth>();
        GameObject voice = Make("Zombie Voice", go);
        OutbreakEnemySound sound = voice.AddComponent<OutbreakEnemySound>();
        sound.source = voice.AddComponent<AudioSource>();
        sound.clips = Clips("Groan 1", "Groan 2");
        if (drop != null)
        {
            OutbreakActivateOnDeath onDeath = go.AddComponent<OutbreakActivateOnDeath>();
            onDeath.activateList = new[] { drop };
            // The drop is activated when this enemy's health reports its death.
            health.onDeath.AddListener(onDeath.Activate);
        }
    }

    // The world and UI helpers of the gameplay scene.
    static void Helpers(GameObject gwen)
    {
        // The dropped ammo starts inactive, 2 units past Zombie 1, and serves as that zombie's
        // drop.
        GameObject drop = Item("Dropped Ammo", 1, 10, new Vector3(0f, 0.7f, 62f));
        drop.SetActive(false);
        // Both zombies start inactive; the appear component holds them together with Gwen's
        // transform.
        GameObject zombie = Make("Zombie 1", null, false);
        zombie.transform.position = new Vector3(0f, 0f, 60f);
        Enemy(zombie, drop);
        GameObject zombie2 = Make("Zombie 2", null, false);
        zombie2.transform.position = new Vector3(0f, 0f, 90f);
        Enemy(zombie2, null);
        OutbreakEnemyAppear appear = Make("Enemy Appear").AddComponent<OutbreakEnemyAppear>();
        appear.gwen = gwen.transform;
        appear.enemies = new[] { zombie, zombie2 };

        GameObject sign = Make("Exit Sign");
        sign.transform.position = new Vector3(0f, 1f, 2f);
        sign.AddComponent<OutbreakBillboardSprite>().spriteRenderer = sign.AddComponent<SpriteRenderer>();

        Make("Easy Supplies").AddComponent<OutbreakHideOnDifficulty>().hideOnBiohazard = true;
        Make("Xbox Controls Hint").AddComponent<OutbreakHideOnPlatform>().hideOnSteam = true;
        Make("Editor Marker").AddComponent<Disabler>();
        Make("Muzzle Smoke").AddComponent<OutbreakDestroyInTime>();
        Make("Player Light Probe").AddComponent<OutbreakParentToPlayer>();
        InputEvent input = Make("Gameplay Input").AddComponent<InputEvent>();
        // InputEvent's m_Character and inputEnabled fields are filled through Set, by field name.
        Set(input, "m_Character", gwen);
        Set(input, "inputEnabled", true);
        GameObject streetLight = Make("Street Light");
        streetLight.AddComponent<Light>();
        streetLight.AddComponent<EnableLights>();
        GameObject radio = Make("Radio");
        radio.AddComponent<AudioSource>();
        radio.AddComponent<EnableSound>();
        Make("Mocap Camera").AddComponent<zombie_mocap_01_follow_player>().Player = gwen;
        GameObject flare = Make("Flare Light");
        flare.AddComponent<OutbreakFadeOutLight>().light = flare.AddComponent<Light>();

        GameObject pad = Make("Controller Connected");
        pad.AddComponent<Image>();
        MakeText("Controller Connected Text", pad, "Controller connected");
        pad.AddComponent<OutbreakControllerConnectedUI>();
    }

    // ------------------------------------------------------------------ camera demo

    static void CameraDemo()
    {
        // The event is created before the loop because each view adds its ChangeMode listener to
        // it.
        Control control = Make("Control").AddComponent<Control>();
        control.onModeChangeEvent = new Control.IntUnityEvent();
        foreach (CameraMode.Mode mode in System.Enum.GetValues(typeof(CameraMode.Mode)))
        {
            // There is one view for each CameraMode.Mode value, and only the main view starts
            // active.
            CameraMode view = Make(mode + " View", null, mode == CameraMode.Mode.main).AddComponent<CameraMode>();
            view.mode = mode;
            control.onModeChangeEvent.AddListener(view.ChangeMode);
        }
        GameObject wheel = Make("Wheel");
        wheel.AddComponent<Rigidbody>();
        ExampleWheelController controller = wheel.AddComponent<ExampleWheelController>();
        // The wheel carries its own Rigidbody, and its acceleration is set directly to 50.
        controller.acceleration = 50f;
        controller.motionVectorRenderer = wheel.AddComponent<Renderer>();
    }
}
