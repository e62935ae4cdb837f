/*
 * Fades a full-screen black Image for scene loads, menu switches and quitting. FadeTo does every
 * fade: it sets fadeInProgress, lerps the alpha over aTime seconds, snaps to the target, then
 * loads a scene asynchronously or quits if asked. The public entry points start it only when no
 * fade is running, so calls that overlap a fade are dropped. Start picks the opening fade from the
 * scene name and SkipTitleScreen.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class OutbreakUIFader : MonoBehaviour
{
    public Image fadeImage;
    public GameObject loadingIndicator;

    public bool fadeInProgress = false;

    void Start()
    {
        if (SceneManager.GetActiveScene().name == "TitleScreen" && PlayerPrefs.GetInt("SkipTitleScreen") == 0)
        {
            StartCoroutine(FadeTo(0f, 1f, "", false));
        }

        // On TitleScreen with SkipTitleScreen set, nothing starts here, because the title screen's
        // forced menu switch calls FadeOut and FadeIn itself. Scenes other than Initial and
        // TitleScreen wait 1 s before fading in.
        if (SceneManager.GetActiveScene().name == "TitleScreen" && PlayerPrefs.GetInt("SkipTitleScreen") == 1)
        {
            
        }
        else
        {
            if (SceneManager.GetActiveScene().name == "Initial")
            {
				StartCoroutine(FadeTo(0f, 1f, "", false));
            }
            else if (SceneManager.GetActiveScene().name != "TitleScreen")
            {
                StartCoroutine(GameStartFadeIn());
            }
            else
            {
                StartCoroutine(FadeTo(0f, 1f, "", false));
            }
        }
    }

    public void LoadLevel(string levelName, bool overrideAtAllCosts = false)
    {
        // Stops every coroutine on this component, including a running fade, and clears the flag
        // so the load always starts.
        if (overrideAtAllCosts)
        {
            StopAllCoroutines();
            fadeInProgress = false;
        }

        if (!fadeInProgress)
        {
            StartCoroutine(FadeTo(1f, 1f, levelName));
        }
    }

    public void TerminateGame()
    {
        if (!fadeInProgress)
        {
            StartCoroutine(FadeTo(1f, 1f, "", true));
        }
    }

    public void FadeOut()
    {
        if (!fadeInProgress)
        {
            StartCoroutine(FadeTo(1f, 1f, ""));
        }
    }

    public void FadeIn()
    {
        if (!fadeInProgress)
        {
            StartCoroutine(FadeTo(0f, 1f, ""));
        }
    }

    IEnumerator GameStartFadeIn()
    {
        yield return new WaitForSeconds(1f);
        StartCoroutine(FadeTo(0f, 1f, ""));
    }

    IEnumerator FadeTo(float aValue, float aTime, string levelName, bool quitApplication = false)
    {
        // Resets timeScale to 1 so that Time.deltaTime, which drives the loop, advances even if
        // the game was paused.
        Time.timeScale = 1;
        fadeInProgress = true;

        if (levelName != "" && loadingIndicator != null)
        {
            loadingIndicator.SetActive(true);
        }

        float alpha = fadeImage.color.a;
        // With aTime 1 at 60 fps this takes about 60 frames. The loop exits before t reaches 1, so
        // the next line snaps to the exact target.
        for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / aTime)
        {
            Color newColor = new Color(0, 0, 0, Mathf.Lerp(alpha, aValue, t));
            fadeImage.color = newColor;
            yield return null;
        }
        fadeImage.color = new Color(0, 0, 0, aValue);
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        if (levelName != "")
        {
            // fadeInProgress stays true until the async load reports done, so no other fade can
            // start during a load.
            AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(levelName);
            while (!asyncLoad.isDone)
            {
                yield return null;
            }
        }

        if (quitApplication)
        {
            Application.Quit();
        }

        fadeInProgress = false;
    }
}
