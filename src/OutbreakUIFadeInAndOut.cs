/*
 * Pulses the save indicator Image on the same object: its alpha goes up toward 1, then down toward
 * 0, and each phase lasts about two seconds of real time, so it also runs while timeScale is 0.
 * StartAnimation ignores calls while a pulse is running.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class OutbreakUIFadeInAndOut : MonoBehaviour 
{
	Image saveIndicatorImage;
	float lastTime;
	bool animationInProcess = false;

	void Awake()
	{
		saveIndicatorImage = GetComponent<Image>();
	}

	public void StartAnimation()
	{
		if (animationInProcess)
		{
			return;
		}
		
		StartCoroutine(ProcessAnimation());
	}

	IEnumerator ProcessAnimation()
	{
		animationInProcess = true;
		lastTime = Time.realtimeSinceStartup;
		
		float deltaTime = 0;
		float t = 0f;
		while (t < 1f) 
		{
			deltaTime = Time.realtimeSinceStartup - lastTime;
			lastTime = Time.realtimeSinceStartup;
			
			// Lerps from the current alpha toward the target by t each frame, so the approach
			// speeds up as t grows. The colour is forced to white.
			Color newColor = new Color(1, 1, 1, Mathf.Lerp(saveIndicatorImage.color.a, 1f, t));
			saveIndicatorImage.color = newColor;
			yield return new WaitForEndOfFrame();
			// t grows by half the real seconds elapsed, so each phase ends after about 2 s.
			t += deltaTime/2;
		}

		t = 0f;
		while (t < 1f) 
		{
			deltaTime = Time.realtimeSinceStartup - lastTime;
			lastTime = Time.realtimeSinceStartup;

			Color newColor = new Color(1, 1, 1, Mathf.Lerp(saveIndicatorImage.color.a, 0f, t));
			saveIndicatorImage.color = newColor;
			yield return new WaitForEndOfFrame();
			t += deltaTime/2;
		}
		
		animationInProcess = false;
	}
}
