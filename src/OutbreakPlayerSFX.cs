/*
 * Plays the player's voice clips through one AudioSource. Remarks are limited by a countdown
 * cooldown plus a random chance, while hit and continuous-damage clips play immediately.
 */
using UnityEngine;

public class OutbreakPlayerSFX : MonoBehaviour
{
    public AudioSource source;
    public AudioClip[] remarkClips;
    public AudioClip[] gotHurtClips;
    public AudioClip[] ongoingHurtClips;

    /// <summary>
    /// Seconds left before another remark may play; Update lowers it each frame, and PlayRemark
    /// sets it to 7 to 10 seconds.
    /// </summary>
    private float timeSinceLastRemark;

    void Awake()
    {
        // The source is set up for one-shot use only, so it does not start or loop a clip by
        // itself.
        source.clip = null;
        source.loop = false;
        source.playOnAwake = false;
        source.volume = 1f;
    }

    // Update is called once per frame
    public void Update()
    {
        if(timeSinceLastRemark > 0)
        {
            timeSinceLastRemark -= Time.deltaTime;
        }
    }

    public bool SafeToPlaySound(bool ignoreRandomizer)
    {
        if(timeSinceLastRemark > 0)
        {
            return false;
        }
        if(!ignoreRandomizer)
            if(Random.Range(0,100) > 40)
            {
                return false;
            }
        return true;
    }

    public void PlayRemark()
    {
        if (!SafeToPlaySound(false))
            return;
        
        source.PlayOneShot(remarkClips[Random.Range(0, remarkClips.Length)]);
        timeSinceLastRemark = Random.Range(7f,10f);
        return;
    }

    public void PlayOnHit()
    {
        // Hit and continuous-damage clips bypass SafeToPlaySound and leave the remark cooldown
        // unchanged.
        source.PlayOneShot(gotHurtClips[Random.Range(0, gotHurtClips.Length)]);
        return;
    }

    public void PlayContinuousDamage()
    {
        source.PlayOneShot(ongoingHurtClips[Random.Range(0, ongoingHurtClips.Length)]);
        return;
    }
}
