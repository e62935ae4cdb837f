using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OutbreakFadeOutLight : MonoBehaviour
{
    public Light light;

    private void Start()
    {
        StartCoroutine(FadeLight());
    }

    IEnumerator FadeLight()
    {
        // Lowers the intensity a step every 0.01 seconds until the light's range or intensity
        // reaches zero.
        while (light.range > 0f && light.intensity > 0f)
        {
            light.intensity -= 0.01f;
            yield return new WaitForSeconds(0.01f);
        }
    }
}
