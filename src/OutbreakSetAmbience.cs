/*
 * Sets an ambience AudioSource to silent or full volume from the Ambience preference on Awake; an
 * unset preference means full volume.
 */
using UnityEngine;

public class OutbreakSetAmbience : MonoBehaviour
{
    public AudioSource audioSource;

    void Awake()
    {
        if(PlayerPrefs.GetInt("Ambience",1) == 0)
        {
            audioSource.volume = 0f;
            return;
        }
        audioSource.volume = 1f;
    }
}
