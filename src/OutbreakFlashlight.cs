/*
 * Applies a flashlight skin from player preferences, but only when the Steam DLC check succeeds.
 * Skin 1 cycles the light through rainbow colors, skin 2 tints it by the player's poison and
 * health state, and skin 3 sets a fixed yellow; any other value leaves the light unchanged. The
 * beam's color is copied from the light on every change. Because enabling and disabling stop all
 * coroutines, at most one color loop runs at a time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VLB;

public class OutbreakFlashlight : MonoBehaviour
{
    /// <summary>
    /// Start never resets this, so a skin read on an earlier enable stays in effect if the
    /// preference later reads 0.
    /// </summary>
    int flashlightEffect = 0;
    Light light;
    OutbreakInventoryManager inventoryManager;
    VolumetricLightBeam lightBeam;

    private void Awake()
    {
        inventoryManager = FindObjectOfType<OutbreakInventoryManager>();
        lightBeam = GetComponent<VolumetricLightBeam>();
        light = GetComponent<Light>();
    }

    void Start()
    {
        // OnEnable already ran this once on the first enable; stopping its loop keeps one running.
        StopAllCoroutines();
        bool hasDlc = false;
        try
        {
            // hasDlc stays false when Steam is not initialized or the check throws.
            if (SteamManager.Initialized && Steamworks.SteamApps.BIsDlcInstalled(new Steamworks.AppId_t(1067230)))
            {
                hasDlc = true;
            }
        }
        catch
        {
            //Steam DLL error, player does not own DLC.
        }

        if(hasDlc && PlayerPrefs.GetInt("FlashlightSkin") != 0)
        {
            flashlightEffect = PlayerPrefs.GetInt("FlashlightSkin");
        }

        if (flashlightEffect == 1)
        {
            // The beam tracks changes at runtime and no longer takes its color from the light, so
            // the coroutines set its color directly.
            lightBeam.trackChangesDuringPlaytime = true;
            lightBeam.colorFromLight = false;
            StartCoroutine(RainbowUpdate());
        }
        else if (flashlightEffect == 2)
        {
            lightBeam.trackChangesDuringPlaytime = true;
            lightBeam.colorFromLight = false;
            StartCoroutine(VitalSignsUpdate());
        }
        else if (flashlightEffect == 3)
        {
            light.color = Color.yellow;
            // Keeps yellow's color channels but sets alpha to 0.09, the alpha that every skin
            // color here uses.
            light.color = new Color(light.color.r, light.color.g, light.color.b, 0.09f);
            lightBeam.trackChangesDuringPlaytime = true;
            lightBeam.colorFromLight = false;
            lightBeam.color = light.color;
        }
    }

    IEnumerator VitalSignsUpdate()
    {
        Color toColor = Color.green;
        while (true)
        {
            // Poison takes precedence over health. Health at or below 30, including 0, is red; up
            // to 60 is orange; up to 80 is yellow; above 80 is green.
            if (inventoryManager.outbreakPlayer.isPoisoned)
            {
                toColor = new Color(0.5f, 0.0f, 0.5f, 0.09f);
            }
            else if (inventoryManager.playerHealth.HealthValue <= 0f)
            {
                toColor = new Color(1f, 0.0f, 0.0f, 0.09f);
            }
            else if (inventoryManager.playerHealth.HealthValue <= 30f)
            {
                toColor = new Color(1f, 0.0f, 0.0f, 0.09f);
            }
            else if (inventoryManager.playerHealth.HealthValue <= 60f)
            {
                toColor = new Color(1f, 0.6f, 0.0f, 0.09f);
            }
            else if (inventoryManager.playerHealth.HealthValue <= 80f)
            {
                toColor = Color.yellow;
                toColor = new Color(toColor.r, toColor.g, toColor.b, 0.09f);
            }
            else
            {
                toColor = Color.green;
                toColor = new Color(toColor.r, toColor.g, toColor.b, 0.09f);
            }
            // Each pass eases from the current color toward the target, with i growing by 0.1 per
            // second of game time, so a pass lasts about ten seconds at any frame rate; at 60 fps,
            // i grows by about 0.0017 per frame. Because the start color moves every frame, the
            // light nears the target well before i reaches 1. Health is sampled again only after
            // each pass ends.
            float i = 0f;
            while (i < 1f)
            {
                light.color = Color.Lerp(light.color, toColor, i);
                lightBeam.color = light.color;
                i += 0.1f * Time.deltaTime;
                yield return new WaitForEndOfFrame();
            }
        }
    }

    IEnumerator RainbowUpdate()
    {
        // colorId selects one of seven segments, 0 to 6, each blending one fixed color into the
        // next. Segment 6 ends on red, where segment 0 begins, so the cycle has no jump.
        int colorId = 0;
        Color fromColor = Color.red;
        Color toColor = Color.red;

        while (true)
        {
            switch (colorId)
            {
                case 0:
                    fromColor = Color.red;
                    toColor = new Color(1, 0.6f, 0);
                    fromColor = new Color(fromColor.r, fromColor.g, fromColor.b, 0.09f);
                    toColor = new Color(toColor.r, toColor.g, toColor.b, 0.09f);
                    break;
                case 1:
                    fromColor = new Color(1, 0.6f, 0);
                    toColor = Color.yellow;
                    fromColor = new Color(fromColor.r, fromColor.g, fromColor.b, 0.09f);
                    toColor = new Color(toColor.r, toColor.g, toColor.b, 0.09f);
                    break;
                case 2:
                    fromColor = Color.yellow;
                    toColor = Color.green;
                    fromColor = new Color(fromColor.r, fromColor.g, fromColor.b, 0.09f);
                    toColor = new Color(toColor.r, toColor.g, toColor.b, 0.09f);
                    break;
                case 3:
                    fromColor = Color.green;
                    toColor = Color.blue;
                    fromColor = new Color(fromColor.r, fromColor.g, fromColor.b, 0.09f);
                    toColor = new Color(toColor.r, toColor.g, toColor.b, 0.09f);
                    break;
                case 4:
                    fromColor = Color.blue;
                    toColor = new Color(0.29f, 0.0f, 0.5f);
                    fromColor = new Color(fromColor.r, fromColor.g, fromColor.b, 0.09f);
                    toColor = new Color(toColor.r, toColor.g, toColor.b, 0.09f);
                    break;
                case 5:
                    fromColor = new Color(0.29f, 0.0f, 0.5f);
                    toColor = new Color(0.93f, 0.51f, 0.93f);
                    fromColor = new Color(fromColor.r, fromColor.g, fromColor.b, 0.09f);
                    toColor = new Color(toColor.r, toColor.g, toColor.b, 0.09f);
                    break;
                case 6:
                    fromColor = new Color(0.93f, 0.51f, 0.93f);
                    toColor = Color.red;
                    fromColor = new Color(fromColor.r, fromColor.g, fromColor.b, 0.09f);
                    toColor = new Color(toColor.r, toColor.g, toColor.b, 0.09f);
                    break;
            }

            // Unlike the vital signs loop, this lerps between fixed endpoints, so each segment
            // progresses linearly over about ten seconds, and a full cycle takes about seventy.
            float i = 0f;
            while (i < 1f)
            {
                light.color = Color.Lerp(fromColor, toColor, i);
                lightBeam.color = light.color;
                i += 0.1f * Time.deltaTime;
                yield return new WaitForEndOfFrame();
            }
            // After segment 6, the index wraps back to 0.
            colorId++;
            if (colorId > 6)
            {
                colorId = 0;
            }
        }
    }

    /// <summary>
    /// Restarts the skin on every enable, reading the DLC state and the preference again each time.
    /// </summary>
    public void OnEnable()
    {
        StopAllCoroutines();
        Start();
    }

    public void OnDisable()
    {
        StopAllCoroutines();
    }
}
