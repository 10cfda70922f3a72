/*
 * Plays the hurt clip once on the assigned source, then stops the source and clears its clip after
 * the clip's length.
 */
using UnityEngine;

public class PlayerAudioController : MonoBehaviour
{
    public AudioSource hurtAudioSource;
    public AudioClip hurtAudioClip;

    public void PlayerHurtAudio()
    {
        hurtAudioSource.clip = this.hurtAudioClip;
        hurtAudioSource.Play();
        hurtAudioSource.loop = false;
        // The length is read here, before StopHurtAudio clears the clip.
        Invoke("StopHurtAudio", hurtAudioSource.clip.length);
    }

    void StopHurtAudio()
    {
        hurtAudioSource.Stop();
        this.hurtAudioSource.clip = null;
    }

}
