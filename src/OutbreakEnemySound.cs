/*
 * Plays random enemy sounds at random intervals while the object named Gwen is within 18 units. It
 * stops for good once the parent's CharacterHealth reaches zero.
 */
using Opsive.UltimateCharacterController.Traits;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Controls when enemies will play SFX, based on proximity to player.
/// </summary>
public class OutbreakEnemySound : MonoBehaviour
{
    public AudioSource source;
    public AudioClip[] clips;

    private Transform gwen;
    private CharacterHealth health;

    void Awake()
    {
        // Resets the source so it only plays one-shot clips, at full volume, with falloff between
        // 4 and 14 units.
        source.clip = null;
        source.loop = false;
        source.playOnAwake = false;
        source.volume = 1f;
        source.minDistance = 4f;
        source.maxDistance = 14f;
        GameObject findGwen = GameObject.Find("Gwen");
        
        if(findGwen != null)
        {
            gwen = findGwen.GetComponent<Transform>();
        }

        if(transform.parent != null)
        {
            health = transform.parent.GetComponent<CharacterHealth>();
        }
    }

    void Start()
    {
        StartCoroutine(ZombieSoundPlay());
    }

    IEnumerator ZombieSoundPlay()
    {
        while(true)
        {
            // If the parent has no CharacterHealth, this check never ends the loop.
            if(health != null && health.HealthValue <= 0f)
            {
                if (Debug.isDebugBuild)
                {
                    Debug.Log("Enemy is dead so SFX is done.");
                }
                break;
            }
            if (gwen != null)
            {
                if (Vector3.Distance(transform.position, gwen.position) < 18f)
                {
                    // Integer Range excludes its upper bound, so three clips give indices 0 to 2.
                    source.PlayOneShot(clips[UnityEngine.Random.Range(0, clips.Length)]);
                }
            }
            // Waits 4 to 12 seconds between attempts, whether or not a clip was played.
            yield return new WaitForSeconds(UnityEngine.Random.Range(4f,12f));
        }
    }
}
