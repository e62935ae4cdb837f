/*
 * Runs the title menu, whose pages are numbered 0 to 4. Three parallel arrays hold each page's
 * root object, the control selected first, and its camera, and currentMenu records which page is
 * showing. Every page change goes through the MenuSwitch coroutine: it fades out through
 * OutbreakUIFader, swaps the active objects, rescales the canvases and fades back in, while
 * menuSwitchInProgress turns away overlapping requests. Option buttons read an integer from
 * PlayerPrefs, step it, write it back and rewrite their label, and UpdateOutbreakUI applies every
 * stored option at once from Awake. The start buttons clear the game state manager, set the
 * SkipTitleScreen and OnslaughtMode flags and pass a scene name to the fader.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Rewired;

public class OutbreakTitleScreen : MonoBehaviour
{
    /// <summary>
    /// DLC id that Awake passes to Steam to decide isDeluxeEditionInstalled.
    /// </summary>
    private const uint DeluxeEditionDlcAppId = 0u; // DLC app id placeholder

    private Player player;
    public OutbreakUIFader uiFader;
    private OutbreakGameStateManager gsm;
    /// <summary>
    /// True for the whole run of MenuSwitch. ChangeMenu turns requests away while it is set, and
    /// ChangeMenuForce ignores it when forced.
    /// </summary>
    private bool menuSwitchInProgress = false;
    /// <summary>
    /// These three arrays are indexed with currentMenu in MenuSwitch, so each one needs an entry
    /// for every menu index that is switched to or from.
    /// </summary>
    public GameObject[] MenuRootObjects;
    public GameObject[] MenuFirstSelectionObjects;
    public GameObject[] MenuCameraObjects;
    /// <summary>
    /// Update's Back handling uses these indices: 0 is the top page, where Back quits; 1 returns to
    /// 0; 2 and 3 return to 1; 4 is the Rewired control mapper page. Leaving 2 applies the
    /// resolution and saves settings, and leaving 2 or 4 shows the save indicator.
    /// </summary>
    public int currentMenu = 0;
    public settingsMenu settingMenu;
    /// <summary>
    /// Index into resolutions, chosen in Awake and stepped by CycleResolution. It only takes effect
    /// when MenuSwitch leaves menu 2.
    /// </summary>
    int currentResolution = 0;
    public Text resolutionTextButton;
    Resolution[] resolutions;
    public AudioSource menuSFXAudioSource;
    public AudioSource voiceSFXAudioSource;
    public Rewired.UI.ControlMapper.ControlMapper controlMapper;
    public GameObject controlMapperDoneButton;
    public GameObject copyrightTextObject;
    public Text audioButtonText;
    public Text difficultyButtonText;
    public Text playerSkinButtonText;
    public Text flashlightSkinButtonText;
    public Text laserSkinButtonText;
    public Text knifeButtonText;
    /// <summary>
    /// Stays false unless Steam reports the DLC. While false, UpdateOutbreakUI resets the three
    /// skins and the skin buttons do nothing.
    /// </summary>
    bool isDeluxeEditionInstalled = false;
    public GameObject bButton;
    public GameObject XboxOneStartButton;
    OutbreakUIFadeInAndOut savingIndicatorFader;
    bool xboxOneSplashScreensDone = false;

    void Awake()
    {
        gsm = GameObject.FindObjectOfType<OutbreakGameStateManager>();
        // Any exception from the Steam checks is swallowed, which leaves isDeluxeEditionInstalled
        // false so the menu still works without Steam.
        try
        {
            if (SteamManager.Initialized)
            {
                if (Steamworks.SteamApps.BIsDlcInstalled(new Steamworks.AppId_t(DeluxeEditionDlcAppId)))
                {
                    isDeluxeEditionInstalled = true;
                }
            }
        }
        catch
        { }

        // Rewired player 0 supplies the Quit and Back buttons that Update polls.
        player = ReInput.players.GetPlayer(0);
        savingIndicatorFader = GameObject.FindObjectOfType<OutbreakUIFadeInAndOut>();

        // The loop has no break, so the last entry whose size matches the desktop wins. For
        // example, if 1920x1080 is listed at 60 Hz and then at 144 Hz, the 144 Hz index is kept.
        // If nothing matches, currentResolution stays 0 and the label keeps its scene text.
        resolutions = Screen.resolutions;
        int nativeWidth = Screen.currentResolution.width;
        int nativeHeight = Screen.currentResolution.height;
        for (int i = 0; i < resolutions.Length; i++)
        {
            if (nativeWidth == resolutions[i].width && nativeHeight == resolutions[i].height)
            {
                currentResolution = i;
                resolutionTextButton.text = resolutions[currentResolution].width.ToString() + "x" + resolutions[currentResolution].height.ToString();
            }
        }

        // StartDemo, StartOnslaught and LoadGame set this flag, so coming back to this scene opens
        // directly on menu 1. Forcing bypasses the busy checks and the switch sound.
        if (PlayerPrefs.GetInt("SkipTitleScreen", 0) == 1)
        {
            ChangeMenuForce(1, true);
        }

        UpdateOutbreakUI();
    }

    public void UpdateOutbreakUI()
    {
        // Ambience (default 1) sets the object named "Music Audio Source" to full volume or
        // silence. GameObject.Find returns null if no such object exists.
        GameObject.Find("Music Audio Source").GetComponent<AudioSource>().volume = PlayerPrefs.GetInt("Ambience", 1) == 1 ? 1f : 0f;

        // AudioLevel 0, 1 and 2 (default 2) map to listener volume 0, 0.3 and 0.6. Every other
        // value, including negatives, falls to the last branch, VOLUME HIGH at 1.
        if (PlayerPrefs.GetInt("AudioLevel", 2) == 0)
        {
            audioButtonText.text = "VOLUME OFF";
            AudioListener.volume = 0f;
        }
        else if (PlayerPrefs.GetInt("AudioLevel", 2) == 1)
        {
            audioButtonText.text = "VOLUME LOW";
            AudioListener.volume = 0.3f;
        }
        else if (PlayerPrefs.GetInt("AudioLevel", 2) == 2)
        {
            audioButtonText.text = "VOLUME MEDIUM";
            AudioListener.volume = 0.6f;
        }
        else
        {
            audioButtonText.text = "VOLUME HIGH";
            AudioListener.volume = 1f;
        }

        // DifficultyLevel defaults to 1. A stored value outside 0 to 4 leaves the label at its
        // scene text.
        if (PlayerPrefs.GetInt("DifficultyLevel", 1) == 0)
        {
            difficultyButtonText.text = "EASY DIFFICULTY";
        }
        else if (PlayerPrefs.GetInt("DifficultyLevel", 1) == 1)
        {
            difficultyButtonText.text = "NORMAL DIFFICULTY";
        }
        else if (PlayerPrefs.GetInt("DifficultyLevel", 1) == 2)
        {
            difficultyButtonText.text = "BIOHAZARD DIFFICULTY";
        }
        else if (PlayerPrefs.GetInt("DifficultyLevel", 1) == 3)
        {
            difficultyButtonText.text = "NIGHTMARE DIFFICULTY";
        }
        else if (PlayerPrefs.GetInt("DifficultyLevel", 1) == 4)
        {
            difficultyButtonText.text = "ARRANGE MODE";
        }


        // Without the DLC, the skins are reset in PlayerPrefs before the labels are drawn, so the
        // labels and the stored values both show the base options.
        if (!isDeluxeEditionInstalled)
        {
            PlayerPrefs.SetInt("PlayerSkin", 0);
            PlayerPrefs.SetInt("FlashlightSkin", 0);
            PlayerPrefs.SetInt("LaserSkin", 0);
        }

        if (PlayerPrefs.GetInt("PlayerSkin", 0) == 0)
        {
            playerSkinButtonText.text = "EFFECT: NORMAL";
        }
        else if (PlayerPrefs.GetInt("PlayerSkin", 0) == 1)
        {
            playerSkinButtonText.text = "EFFECT: FIRE";
        }

        if (PlayerPrefs.GetInt("FlashlightSkin", 0) == 0)
        {
            flashlightSkinButtonText.text = "FLASHLIGHT: NORMAL";
        }
        else if (PlayerPrefs.GetInt("FlashlightSkin", 0) == 1)
        {
            flashlightSkinButtonText.text = "FLASHLIGHT: RAINBOW";
        }
        else if (PlayerPrefs.GetInt("FlashlightSkin", 0) == 2)
        {
            flashlightSkinButtonText.text = "FLASHLIGHT: VITALS";
        }
        else if (PlayerPrefs.GetInt("FlashlightSkin", 0) == 3)
        {
            flashlightSkinButtonText.text = "FLASHLIGHT: TREASURE";
        }

        if (PlayerPrefs.GetInt("LaserSkin", 0) == 0)
        {
            laserSkinButtonText.text = "LASER: RED";
        }
        else if (PlayerPrefs.GetInt("LaserSkin", 0) == 1)
        {
            laserSkinButtonText.text = "LASER: RAINBOW";
        }
        else if (PlayerPrefs.GetInt("LaserSkin", 0) == 2)
        {
            laserSkinButtonText.text = "LASER: VITALS";
        }
        else if (PlayerPrefs.GetInt("LaserSkin", 0) == 3)
        {
            laserSkinButtonText.text = "LASER: TREASURE";
        }

        // KnifeUpgrade is cleared whenever KnifeUnlocked is 0, its default, so a locked knife
        // always reads NORMAL.
        if (PlayerPrefs.GetInt("KnifeUnlocked", 0) == 0)
        {
            PlayerPrefs.SetInt("KnifeUpgrade", 0);
        }

        if (PlayerPrefs.GetInt("KnifeUpgrade", 0) == 0)
        {
            knifeButtonText.text = "KNIFE: NORMAL";
        }
        else if (PlayerPrefs.GetInt("KnifeUpgrade", 0) == 1)
        {
            knifeButtonText.text = "KNIFE: SUPER";
        }
    }

    public void Start()
    {
    }

    /// <summary>
    /// After 1.1 s of scaled time, selects XboxOneStartButton and records SplashPlayed in
    /// PlayerPrefs.
    /// </summary>
    IEnumerator XboxOneStartCoroutine()
    {
        yield return new WaitForSeconds(1.1f);
        EventSystem.current.SetSelectedGameObject(XboxOneStartButton);
        xboxOneSplashScreensDone = true;
        PlayerPrefs.SetInt("SplashPlayed", 1);
    }

    void Update()
    {
        // Quit or Back moves one level up. On menu 0 it plays the click and quits through the
        // fader's fade. ChangeMenu may still drop the request if a switch or fade is running, even
        // though the click has already played.
        if (player.GetButtonDown("Quit") || player.GetButtonDown("Back"))
        {
            if (currentMenu == 0)
            {
                menuSFXAudioSource.Play();
                uiFader.TerminateGame();
                return;
            }
            else
            {
                int targetMenu = 0;
                if (currentMenu == 1)
                {
                    targetMenu = 0;
                }
                else if (currentMenu == 2 || currentMenu == 3)
                {
                    targetMenu = 1;
                }
                else if (currentMenu == 4)
                {
                    menuSFXAudioSource.Play();
                    // Menu 4 closes the control mapper before returning to menu 1, rather than
                    // just switching pages.
                    LeaveControlsMenu();
                    return;
                }

                menuSFXAudioSource.Play();
                ChangeMenu(targetMenu);
            }
        }
    }

    public void StartDemo()
    {
        // The flags are written before LoadLevel, so they persist even if the fader drops the load
        // because a fade is already running.
        gsm.ClearGameStateManager();
        PlayerPrefs.SetInt("SkipTitleScreen", 1);
        PlayerPrefs.SetInt("OnslaughtMode", 0);
        menuSFXAudioSource.Play();
        uiFader.LoadLevel("StoryStart");
    }

    public void StartOnslaught()
    {
        gsm.ClearGameStateManager();
        PlayerPrefs.SetInt("SkipTitleScreen", 1);
        PlayerPrefs.SetInt("OnslaughtMode", 1);
        menuSFXAudioSource.Play();
        uiFader.LoadLevel("Onslaught");
    }

    public void QuitApplication()
    {
        // Clears the flags so the next launch shows the title page with no mode preset.
        PlayerPrefs.SetInt("SkipTitleScreen", 0);
        PlayerPrefs.SetInt("OnslaughtMode", 0);
        menuSFXAudioSource.Play();
        Application.Quit();
    }

    public void LeaveControlsMenu()
    {
        // Closes the Rewired control mapper first, then requests menu 1 through the normal guarded
        // path.
        controlMapper.Close(true);
        ChangeMenu(1);
    }

    public void ChangeMenu(int menu)
    {
        // Requests are dropped silently if the index is out of range, a switch is running, or the
        // fader is mid-fade.
        if (menu < 0 || menu > 4)
        {
            return;
        }

        if (menuSwitchInProgress)
        {
            return;
        }

        if (uiFader.fadeInProgress)
        {
            return;
        }

        StartCoroutine(MenuSwitch(menu, false));
    }

    /// <summary>
    /// Same checks as ChangeMenu, except that force skips the two busy checks. The range check
    /// still applies, and force also mutes the switch sound in MenuSwitch.
    /// </summary>
    public void ChangeMenuForce(int menu, bool force = false)
    {
        if (menu < 0 || menu > 4)
        {
            return;
        }

        if (menuSwitchInProgress && !force)
        {
            return;
        }

        if (uiFader.fadeInProgress && !force)
        {
            return;
        }

        StartCoroutine(MenuSwitch(menu, force));
    }

    IEnumerator MenuSwitch(int menu, bool force)
    {
        // Set before the first yield, so calls made during any of the waits below are turned away.
        menuSwitchInProgress = true;

        // Leaving menu 0 plays the voice clip; leaving any other page plays the menu click.
        if (!force)
        {
            if (currentMenu == 0)
            {
                voiceSFXAudioSource.Play();
            }
            else
            {
                menuSFXAudioSource.Play();
            }
        }

        // Leaving settings (2) or controls (4) shows the save indicator pulse from
        // OutbreakUIFadeInAndOut.
        if (currentMenu == 2 || currentMenu == 4)
        {
            savingIndicatorFader.StartAnimation();
        }

        // FadeOut does nothing if the fader is already busy. The fixed 1 s wait matches the
        // fader's 1 s duration, so the page swap happens behind a black screen.
        uiFader.FadeOut();

        yield return new WaitForSeconds(1);

        // Leaving settings applies the size chosen by CycleResolution with settingMenu's
        // fullscreen mode. Three frames pass before the settings are saved and the quality menu is
        // reopened.
        if (currentMenu == 2)
        {
            Screen.SetResolution(resolutions[currentResolution].width, resolutions[currentResolution].height, settingMenu.fullScreenMode);
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            settingMenu.SavePlayerprefs();
            settingMenu.OpenQualitySettingMenu();
        }

        // The old page is turned off before currentMenu is overwritten, because afterwards its
        // index is lost.
        MenuRootObjects[currentMenu].SetActive(false);
        MenuCameraObjects[currentMenu].SetActive(false);
        currentMenu = menu;

        MenuRootObjects[currentMenu].SetActive(true);
        if (currentMenu == 2)
        {
            settingMenu.OpenQualitySettingMenu();
            yield return new WaitForEndOfFrame();
        }

        if (currentMenu == 4)
        {
            copyrightTextObject.GetComponent<Text>().enabled = false;
        }
        else
        {
            copyrightTextObject.GetComponent<Text>().enabled = true;
        }

        // The click source stays muted from here until the fade-in wait ends, then is restored to
        // full volume.
        menuSFXAudioSource.volume = 0f;
        MenuCameraObjects[currentMenu].SetActive(true);

        // Menu 4 gets its selection only after the control mapper is opened below.
        if (currentMenu != 4)
        {
            EventSystem.current.SetSelectedGameObject(MenuFirstSelectionObjects[currentMenu]);
        }

        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        // Canvas scaling runs with two frames before it and three after, before the fade-in
        // starts. FindObjectOfType returns null if no ScaleCanvas exists.
        GameObject.FindObjectOfType<ScaleCanvas>().HandleCanvasScalers();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        uiFader.FadeIn();

        // 1.1 s is slightly longer than the fader's 1 s fade-in, so the fade has finished before
        // the sound returns and the mapper opens.
        yield return new WaitForSeconds(1.1f);

        menuSFXAudioSource.volume = 1f;

        if (currentMenu == 4)
        {
            // The control mapper opens only after the fade, and its Done button takes the
            // selection.
            controlMapper.Open();
            EventSystem.current.SetSelectedGameObject(controlMapperDoneButton);
        }

        menuSwitchInProgress = false;
    }

    public void CycleResolution()
    {
        // Moves to the next entry whose width or height differs, skipping entries that differ only
        // in refresh rate. With [1280x720, 1920x1080@60, 1920x1080@144] starting at index 1: index
        // 2 has the same size, so it continues; it wraps to 0, which differs, so it stops. If
        // every entry has one size, the loop stops when it returns to the start.
        int startResolution = currentResolution;
        while (true)
        {
            int prevWidth = resolutions[currentResolution].width;
            int prevHeight = resolutions[currentResolution].height;
            currentResolution++;
            if (currentResolution >= resolutions.Length)
            {
                currentResolution = 0;
            }
            if (resolutions[currentResolution].width != prevWidth || resolutions[currentResolution].height != prevHeight)
            {
                break;
            }

            if (currentResolution == startResolution)
            {
                break;
            }
        }

        // The "@hz" part shows the display's current refresh rate, not the rate of the chosen
        // entry.
        resolutionTextButton.text = resolutions[currentResolution].width.ToString() + "x" + resolutions[currentResolution].height.ToString() + "@" + Screen.currentResolution.refreshRate.ToString() + "hz";
    }

    public void LoadGame()
    {
        // Returns silently if no save exists or loading fails. Otherwise it sets the flags and
        // loads the scene stored in gsm.gsm.spawnScene.
        if (!gsm.DoesSaveGameExist())
        {
            return;
        }

        if (!gsm.LoadGamePermenant())
        {
            return;
        }

        PlayerPrefs.SetInt("SkipTitleScreen", 1);
        PlayerPrefs.SetInt("OnslaughtMode", 0);
        menuSFXAudioSource.Play();
        uiFader.LoadLevel(gsm.gsm.spawnScene);
    }

    public void ToggleAudioAmbience()
    {
        // Flips 0 to 1; any other stored value becomes 0. The music source is updated immediately.
        int targetValue = PlayerPrefs.GetInt("Ambience", 1);
        if (targetValue == 0)
        {
            targetValue = 1;
        }
        else
        {
            targetValue = 0;
        }
        PlayerPrefs.SetInt("Ambience", targetValue);
        GameObject.Find("Music Audio Source").GetComponent<AudioSource>().volume = targetValue == 1 ? 1f : 0f;

        menuSFXAudioSource.Play();
    }

    public void IncreaseAudioLevel()
    {
        // Cycles 0, 1, 2, 3 and back to 0, so a stored negative value also moves up by one (-1
        // becomes 0). The volumes match UpdateOutbreakUI.
        int target = PlayerPrefs.GetInt("AudioLevel", 2);
        target++;
        if (target > 3)
        {
            target = 0;
        }

        PlayerPrefs.SetInt("AudioLevel", target);

        if (target == 0)
        {
            audioButtonText.text = "VOLUME OFF";
            AudioListener.volume = 0f;
        }
        else if (target == 1)
        {
            audioButtonText.text = "VOLUME LOW";
            AudioListener.volume = 0.3f;
        }
        else if (target == 2)
        {
            audioButtonText.text = "VOLUME MEDIUM";
            AudioListener.volume = 0.6f;
        }
        else
        {
            audioButtonText.text = "VOLUME HIGH";
            AudioListener.volume = 1f;
        }

        menuSFXAudioSource.Play();
    }

    public void IncreaseDifficultyLevel()
    {
        menuSFXAudioSource.Play();
        // The range is 0 to 2 normally and 0 to 4 once GameComplete is 1. For example, 2 without
        // completion steps to 3 and wraps to 0. A stored 4 without completion becomes 5 and wraps
        // to 0.
        bool isComplete = PlayerPrefs.GetInt("GameComplete", 0) == 1;
        int difficultyLevel = PlayerPrefs.GetInt("DifficultyLevel", 1);

        difficultyLevel++;

        if (isComplete)
        {
            if (difficultyLevel > 4)
            {
                difficultyLevel = 0;
            }
        }
        else
        {
            if (difficultyLevel > 2)
            {
                difficultyLevel = 0;
            }
        }

        PlayerPrefs.SetInt("DifficultyLevel", difficultyLevel);

        if (difficultyLevel == 0)
        {
            difficultyButtonText.text = "EASY DIFFICULTY";
        }
        else if (difficultyLevel == 1)
        {
            difficultyButtonText.text = "NORMAL DIFFICULTY";
        }
        else if (difficultyLevel == 2)
        {
            difficultyButtonText.text = "BIOHAZARD DIFFICULTY";
        }
        else if (difficultyLevel == 3)
        {
            difficultyButtonText.text = "NIGHTMARE DIFFICULTY";
        }
        else if (difficultyLevel == 4)
        {
            difficultyButtonText.text = "ARRANGE MODE";
        }
    }

    public void IncreasePlayerSkinLevel()
    {
        // The click plays even when the DLC check then blocks the change. PlayerSkin toggles
        // between 0 and 1.
        menuSFXAudioSource.Play();

        if (!isDeluxeEditionInstalled)
        {
            return;
        }

        int target = PlayerPrefs.GetInt("PlayerSkin", 0);
        target++;
        if (target > 1)
        {
            target = 0;
        }

        PlayerPrefs.SetInt("PlayerSkin", target);

        if (PlayerPrefs.GetInt("PlayerSkin", 0) == 0)
        {
            playerSkinButtonText.text = "EFFECT: NORMAL";
        }
        else if (PlayerPrefs.GetInt("PlayerSkin", 0) == 1)
        {
            playerSkinButtonText.text = "EFFECT: FIRE";
        }
    }

    public void IncreaseFlashlightSkinLevel()
    {
        menuSFXAudioSource.Play();

        if (!isDeluxeEditionInstalled)
        {
            return;
        }

        // Wraps after 3, giving four flashlight options.
        int target = PlayerPrefs.GetInt("FlashlightSkin", 0);
        target++;
        if (target > 3)
        {
            target = 0;
        }

        PlayerPrefs.SetInt("FlashlightSkin", target);

        if (PlayerPrefs.GetInt("FlashlightSkin", 0) == 0)
        {
            flashlightSkinButtonText.text = "FLASHLIGHT: NORMAL";
        }
        else if (PlayerPrefs.GetInt("FlashlightSkin", 0) == 1)
        {
            flashlightSkinButtonText.text = "FLASHLIGHT: RAINBOW";
        }
        else if (PlayerPrefs.GetInt("FlashlightSkin", 0) == 2)
        {
            flashlightSkinButtonText.text = "FLASHLIGHT: VITALS";
        }
        else if (PlayerPrefs.GetInt("FlashlightSkin", 0) == 3)
        {
            flashlightSkinButtonText.text = "FLASHLIGHT: TREASURE";
        }
    }

    public void IncreaseLaserSkinLevel()
    {
        menuSFXAudioSource.Play();

        if (!isDeluxeEditionInstalled)
        {
            return;
        }

        // Wraps after 3, giving four laser options.
        int target = PlayerPrefs.GetInt("LaserSkin", 0);
        target++;
        if (target > 3)
        {
            target = 0;
        }

        PlayerPrefs.SetInt("LaserSkin", target);

        if (PlayerPrefs.GetInt("LaserSkin", 0) == 0)
        {
            laserSkinButtonText.text = "LASER: RED";
        }
        else if (PlayerPrefs.GetInt("LaserSkin", 0) == 1)
        {
            laserSkinButtonText.text = "LASER: RAINBOW";
        }
        else if (PlayerPrefs.GetInt("LaserSkin", 0) == 2)
        {
            laserSkinButtonText.text = "LASER: VITALS";
        }
        else if (PlayerPrefs.GetInt("LaserSkin", 0) == 3)
        {
            laserSkinButtonText.text = "LASER: TREASURE";
        }
    }

    public void IncreaseKnifeLevel()
    {
        menuSFXAudioSource.Play();
        
        // Changes nothing until KnifeUnlocked is nonzero; after that the upgrade toggles between 0
        // and 1.
        if (PlayerPrefs.GetInt("KnifeUnlocked", 0) == 0)
        {
            return;
        }

        int target = PlayerPrefs.GetInt("KnifeUpgrade", 0);
        target++;
        if (target > 1)
        {
            target = 0;
        }

        PlayerPrefs.SetInt("KnifeUpgrade", target);

        if (PlayerPrefs.GetInt("KnifeUpgrade", 0) == 0)
        {
            knifeButtonText.text = "KNIFE: NORMAL";
        }
        else if (PlayerPrefs.GetInt("KnifeUpgrade", 0) == 1)
        {
            knifeButtonText.text = "KNIFE: SUPER";
        }
    }

    public void XboxStartButton()
    {
    }

    public void SwitchProfile()
    {
    }
}
