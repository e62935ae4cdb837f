/*
 * Shows an inspection message over a darkened overlay. The text and a black image fade in to 0.8
 * alpha, hold for the given number of seconds, then fade out. The text comes either from
 * inspectables.items by index or directly as a string. Each display call first cancels any running
 * fade and clears both colors, then starts a new coroutine, with fadeInProcess marking that one is
 * running. Timing uses Time.realtimeSinceStartup, so fades still advance when Time.timeScale is 0.
 */
using System.Collections;
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using UnityEngine;
using UnityEngine.UI;
using DorneVan;

public class OutbreakInspectManager : MonoBehaviour
{
    [ReadOnly] public OutbreakUIManager outbreakUIManager;
    private OutbreakGameStateManager gsm;

    public Image fadeImage;
    public Text text;
    public bool fadeInProcess;
    
    [ReadOnly] public int textId;

    public Inspectables inspectables = new Inspectables();

    private float lastTime;
    
    private void Awake()
    {
        // Both start fully transparent, so nothing shows until a display call.
        fadeImage.color = new Color(0f,0f,0f,0f);
        text.color = new Color(1f,1f,1f, 0f);
        gsm = FindObjectOfType<OutbreakGameStateManager>();
    }

    public void HideText()
    {
        if (fadeInProcess)
        {
            StopAllCoroutines();
            text.color = new Color(1f,1f,1f, 0f);
            fadeImage.color = new Color(0f,0f,0f,0f);
            fadeInProcess = false;
        }
    }
    
    public void DisplayText(float time, int textId)
    {
        if (fadeInProcess)
        {
            StopAllCoroutines();
            text.color = new Color(1f,1f,1f, 0f);
            fadeImage.color = new Color(0f,0f,0f,0f);
            fadeInProcess = false;
        }
        
        // The textId parameter hides the textId field, which this call leaves unchanged.
        StartCoroutine(timeDependentDisplayText(time, inspectables.items[textId]));
    }
    
    public void DisplayTextDirect(float time, string textString)
    {
        if (fadeInProcess)
        {
            StopAllCoroutines();
            text.color = new Color(1f,1f,1f, 0f);
            fadeImage.color = new Color(0f,0f,0f,0f);
            fadeInProcess = false;
        }
        
        StartCoroutine(timeDependentDisplayText(time, textString));
    }

    private IEnumerator timeDependentDisplayText(float time, string newText)
    {
        // Resetting lastTime makes the first deltaTime count from the coroutine's start rather
        // than from an earlier run.
        lastTime = Time.realtimeSinceStartup;
        var deltaTime = 0f;
        float alpha;
        
        text.text = newText;
        
        fadeInProcess = true;

        alpha = 0f;
        var t = 0f;
        // t grows by half the real seconds elapsed, so each fade lasts about 2 seconds; at 60 fps
        // t rises about 0.0083 per frame, roughly 120 frames.
        while (t < 1f)
        {
            deltaTime = Time.realtimeSinceStartup - lastTime;
            lastTime = Time.realtimeSinceStartup;
            fadeImage.color = new Color(0f, 0f, 0f, Mathf.Lerp(alpha, 0.8f , t));
            text.color = new Color(1f, 1f, 1f, Mathf.Lerp(alpha, 0.8f , t));
            yield return null;
            t += deltaTime / 2f;
        }

        var timeToWait = time;
        // The hold counts down real seconds; a time of 0 or less skips it.
        while (timeToWait > 0f)
        {
            deltaTime = Time.realtimeSinceStartup - lastTime;
            lastTime = Time.realtimeSinceStartup;
            timeToWait -= deltaTime;
            yield return null;
        }
        
        deltaTime = Time.realtimeSinceStartup - lastTime;
        lastTime = Time.realtimeSinceStartup;

        alpha = 0.8f;
        t = 0f;
        while (t < 1f)
        {
            deltaTime = Time.realtimeSinceStartup - lastTime;
            lastTime = Time.realtimeSinceStartup;
            fadeImage.color = new Color(0f, 0f, 0f, Mathf.Lerp(alpha, 0f , t));
            text.color = new Color(1f, 1f, 1f, Mathf.Lerp(alpha, 0f , t));
            yield return null;
            t += deltaTime / 2f;
        }
        
        // The fade loop exits once t reaches 1 without drawing that final value, so both alphas
        // are set to exactly 0 here.
        fadeImage.color = new Color(0f,0f,0f,0f);
        text.color = new Color(1f,1f,1f, 0f);

        fadeInProcess = false;
    }
}
