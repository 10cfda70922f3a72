/*
 * Keeps the player's health as a fraction starting at 1, shows it on a slider, and on each
 * damaging call plays either a hurt reaction or, once the value is zero or below, the death
 * animation. Each damage entry point subtracts first, updates the slider, then branches. Refilling
 * sets the value back to full. Sounds are spawned as separate objects, and only when sound is
 * enabled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerHealthController : MonoBehaviour
{
    public Slider healthSlider;
    /// <summary>
    /// Not clamped, so repeated damage can push it below zero while the slider shows only its own
    /// range: 1.0 minus two 0.6 hits gives -0.2.
    /// </summary>
    private float sliderValue = 1.0f;
    public Player playerScript;

    public GameObject hurtSoundObject;
    public AudioClip maleHurt;
    public AudioClip femaleHurt;

    public GameObject dieSoundObject;
    public List<AudioClip> dieSoundList;

    void Start()
    {
        // Replaces any inspector value with the Player component on this object.
        playerScript = GetComponent<Player>();
    }

    public void DecreasePlayerHealth(float damage, Boolean isleft)
    {
        sliderValue -= damage;
        healthSlider.value = sliderValue;
        if (sliderValue > 0)
        {
            playerScript.PlayHurtAnimation(isleft);
            this.PlayHurtSound();
        }
        else
        {
            this.PlayDeadSound();
            playerScript.PlayDeadAnimation();
        }
    }

    public void BossHit(float damage, Boolean isLeft)
    {
        sliderValue -= damage;
        healthSlider.value = sliderValue;
        if (sliderValue > 0)
        {
            playerScript.PlayBigHitAnimtion(isLeft);
            this.PlayHurtSound();
        }
        else
        {
            playerScript.PlayDeadAnimation();
        }
    }


    /// <summary>
    /// Kills through the lava animation without touching the health value or the slider.
    /// </summary>
    public void LavaDrowning()
    {
        playerScript.PlayDeadAnimationWithLava();
    }

    public void DecreaseHealthOnChainAndSawHit(Boolean isLeft, float damage)
    {
        sliderValue -= damage;
        healthSlider.value = sliderValue;
        if (sliderValue > 0)
        {
            playerScript.ChainAndSawHit(isLeft);
            this.PlayHurtSound();
        }
        else
        {
            this.PlayDeadSound();
            playerScript.PlayDeadAnimation();
        }
    }


    /// <summary>
    /// Refills the health, and the slider shows it.
    /// </summary>
    public void CompletePlayerHealth()
    {
        sliderValue = 1.0f;
        healthSlider.value = sliderValue;
    }

    void PlayHurtSound()
    {
        if (Constants.CanPlaySound())
        {
            // The spawned object plays the clip, and its volume is set right after Play from the
            // sound-effects setting.
            GameObject sound = Instantiate(hurtSoundObject, transform.position, Quaternion.identity);
            sound.GetComponent<AudioSource>().clip = this.maleHurt;
            sound.GetComponent<AudioSource>().Play();
            sound.GetComponent<AudioSource>().volume = Constants.GetSoundFxVolume();
        }
    }

    void PlayDeadSound()
    {
        // The integer Range excludes its maximum, so the index runs from 0 to Count-1.
        int rnd = UnityEngine.Random.Range(0, dieSoundList.Count);
        if (Constants.CanPlaySound())
        {
            GameObject sound = Instantiate(dieSoundObject, transform.position, Quaternion.identity);
            AudioClip clip = dieSoundList[rnd];
            sound.GetComponent<AudioSource>().clip = clip;
            sound.GetComponent<AudioSource>().Play();
            sound.GetComponent<AudioSource>().volume = Constants.GetSoundFxVolume();
        }
    }
}
