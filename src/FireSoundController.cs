/*
 * Plays the shot sound for the weapon selected in Constants, where ids 1, 2 and 3 pick the pistol,
 * machine-gun and big-gun clips. The object is removed once that clip's length has passed, and any
 * other id leaves the AudioSource's existing clip in place.
 */
using UnityEngine;

public class FireSoundController : MonoBehaviour
{
    public AudioClip pistolClip, machineGunClip, bigGunClip;
    // Start is called before the first frame update
    void Start()
    {
        if (Constants.GetSelectedWeapon().Equals("1"))
        {
            GetComponent<AudioSource>().clip = pistolClip;
        }
        else if (Constants.GetSelectedWeapon().Equals("2"))
        {
            GetComponent<AudioSource>().clip = machineGunClip;
        }
        else if (Constants.GetSelectedWeapon().Equals("3"))
        {
            GetComponent<AudioSource>().clip = bigGunClip;
        }

        GetComponent<AudioSource>().Play();
        GetComponent<AudioSource>().volume = Constants.GetSoundFxVolume();
        Invoke("DestroyObject", GetComponent<AudioSource>().clip.length);
    }

    void DestroyObject()
    {
        Destroy(gameObject);
    }
}
