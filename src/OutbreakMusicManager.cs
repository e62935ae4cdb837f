using System.Collections;
using UnityEngine;

public class OutbreakMusicManager : MonoBehaviour
{

    public AudioSource audioSource;

    public AudioClip[] music;

    private int ambience = 1;

    private int currentTrack = -1;

    private bool switchingTracks;

    void Awake()
    {
        // Music switching only happens when the "Ambience" preference is 1, which is also its
        // default.
        ambience = PlayerPrefs.GetInt("Ambience", 1);

        // In story mode the track starts silent, so the first SwitchTrack fades it up from zero.
        if (PlayerPrefs.GetInt("OnslaughtMode", 0) == 0 && ambience == 1)
        {
            audioSource.volume = 0;
        }
    }

    public void SwitchTrack(int track)
    {
        if (ambience != 1)
        {
            return;
        }

        // Asking for the track that is already playing, or already being switched to, does
        // nothing, so repeated triggers do not restart it.
        if (currentTrack == track)
        {
            return;
        }

        // Stopping a fade halfway leaves the volume in between. Setting it to zero lets the new
        // fade go straight to the swap.
        if (switchingTracks)
        {
            StopAllCoroutines();
            switchingTracks = false;
            audioSource.volume = 0;
        }

        StartCoroutine(ProcessTrackChange(track));
    }

    /// <summary>
    /// Fades out at 0.3 volume per second, swaps the clip, then fades back in. A full fade from 1
    /// to 0 takes about 3.3 seconds each way. With a timeScale of 0 and deltaTime of 0 (a paused
    /// game) the fade does not move.
    /// </summary>
    IEnumerator ProcessTrackChange(int track)
    {
        float fadeSpeed = 0.3f;
        switchingTracks = true;
        // currentTrack names the track being switched to from the start of the fade, so asking for
        // the old track during the fade-out switches back to it.
        currentTrack = track;

        // The volume is clamped at 0 and 1 by AudioSource, so both loops end once they reach the
        // limit.
        while (audioSource.volume > 0)
        {
            audioSource.volume -= fadeSpeed * Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

        audioSource.Stop();
        // track indexes music directly. An id outside the array throws here, after the old clip
        // has already stopped.
        audioSource.clip = music[track];
        audioSource.Play();

        while (audioSource.volume < 1)
        {
            audioSource.volume += fadeSpeed * Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

        switchingTracks = false;

        yield return null;
    }

}
