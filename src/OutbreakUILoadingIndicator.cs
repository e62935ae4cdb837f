/*
 * Animates a loading icon by cycling Image.overrideSprite through images every 0.2 s of real time,
 * while fading its alpha from 0 up to 1 over about one second. Both loops use
 * realtimeSinceStartup, so they keep running when timeScale is 0. Awake hides the icon before
 * either loop starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OutbreakUILoadingIndicator : MonoBehaviour
{
    public Image image;
    public Sprite[] images;
    int currentFrame = 0;

    void Awake()
    {
        image.color = new Color(image.color.r, image.color.g, image.color.b, 0);
    }

    private void Start()
    {
        StartCoroutine(NextFrame());
        StartCoroutine(FadeIn());
    }

    IEnumerator NextFrame()
    {
        float lastTime = Time.realtimeSinceStartup;
        float deltaTime = 0f;
        float nextFrameTimer = 0.2f;
        while (true)
        {
            deltaTime = Time.realtimeSinceStartup - lastTime;
            lastTime = Time.realtimeSinceStartup;

            nextFrameTimer -= deltaTime;

            // The timer resets to 0.2 rather than carrying the overshoot, so a long frame delays
            // the next sprite instead of skipping one.
            if (nextFrameTimer <= 0)
            {
                nextFrameTimer = 0.2f;
                image.overrideSprite = images[currentFrame];

                currentFrame++;
                if (currentFrame >= images.Length)
                {
                    currentFrame = 0;
                }
            }

            yield return null;
        }
    }

    IEnumerator FadeIn()
    {
        float lastTime = Time.realtimeSinceStartup;
        float deltaTime = 0f;
        while (image.color.a < 1f)
        {
            deltaTime = Time.realtimeSinceStartup - lastTime;
            lastTime = Time.realtimeSinceStartup;

            // Alpha rises by the real seconds elapsed, so it reaches 1 after about one second, and
            // the last step can go slightly past 1.
            image.color = new Color(image.color.r, image.color.g, image.color.b, image.color.a + (deltaTime * 1f));
            yield return null;
        }
        yield break;
    }
}
