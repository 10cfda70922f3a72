/*
 * Shows an on/off toggle for music or for sound, chosen by whether the parent's name contains
 * "music" or "sound"; music wins if it contains both. OnEnable restores the sprite, the labels and
 * switchScript.isOn from "musicPref" or "soundPref": "1" means on, and any other non-empty value
 * means off. OnValueChanged mirrors switchScript.isOn in the same visuals and writes "1" or "0"
 * back. For music only, it also starts or stops audioSource.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SwitchController : MonoBehaviour {

    public Image switchImage;
    public Text onText, offText;
    public Switch switchScript;
    public Sprite toolgeOnSprite, toogleOffSprite;
    public AudioSource audioSource;

    GameObject parent;

    bool isOn;
    private void OnEnable()
    {
         
        // parent is set only here, so OnValueChanged depends on OnEnable having run first.
        parent = transform.parent.gameObject;
        if (parent.name.ToLower().Contains("music"))
        {
            if (!String.IsNullOrEmpty(PlayerPrefs.GetString("musicPref")))
            {
                if(PlayerPrefs.GetString("musicPref").Equals("1"))
                {
                    switchImage.sprite = toolgeOnSprite;
                    onText.enabled = true;
                    offText.enabled = false;
                    onText.color = new Color(1, 1, 1, 1);
                    switchScript.isOn = true;

                }
                else{
                    switchImage.sprite = toogleOffSprite;
                    offText.enabled = true;
                    onText.enabled = false;
                    offText.color = new Color(1,1,1,1);
                    switchScript.isOn = false;
                }
            }
            else{

                // With no saved preference the switch is drawn as on, but switchScript.isOn and
                // the label colour are left unchanged.
                switchImage.sprite = toolgeOnSprite;
                onText.enabled = true;
                offText.enabled = false;
            }
           
               
        }
        else if(parent.name.ToLower().Contains("sound"))
        {
            if (!String.IsNullOrEmpty(PlayerPrefs.GetString("soundPref")))
            {
                if (PlayerPrefs.GetString("soundPref").Equals("1"))
                {
                    switchImage.sprite = toolgeOnSprite;
                    onText.enabled = true;
                    offText.enabled = false;
                    onText.color = new Color(1, 1, 1, 1);
                    switchScript.isOn = true;
                }
                else
                {
                    switchImage.sprite = toogleOffSprite;
                    offText.enabled = true;
                    onText.enabled = false;
                    offText.color = new Color(1, 1, 1, 1);
                    switchScript.isOn = false;
                }
            }
            else
            {

                switchImage.sprite = toolgeOnSprite;
                onText.enabled = true;
                offText.enabled = false;
            }
        }
    }

    public void OnValueChanged()
    {
        // Reads switchScript.isOn as it stands; this method never flips the value itself.
        if(switchScript.isOn)
        {
            switchImage.sprite = toolgeOnSprite;
            onText.enabled = true;
            offText.enabled = false;
            onText.color = new Color(1, 1, 1, 1);
            if (parent.name.ToLower().Contains("music"))
            {
                PlayerPrefs.SetString("musicPref", "1");
                audioSource.Play();
            }
            else if (parent.name.ToLower().Contains("sound"))
            {
                // Only music has an audio side effect; the sound branch just stores the
                // preference.
                PlayerPrefs.SetString("soundPref", "1");
            }
        }
        else
        {
            switchImage.sprite = toogleOffSprite;
            offText.enabled = true;
            onText.enabled = false;
            offText.color = new Color(1,1,1,1); 
            if (parent.name.ToLower().Contains("music"))
            {
                PlayerPrefs.SetString("musicPref", "0");
                audioSource.Stop();
            }
            else if (parent.name.ToLower().Contains("sound"))
            {
                PlayerPrefs.SetString("soundPref", "0");
            }
        }
    }
   
}
