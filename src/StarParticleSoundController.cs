/*
 * Plays its AudioSource once at the sound-effect volume when Constants allows sound, otherwise
 * stops it. Either way, it destroys the object after four seconds.
 */
using UnityEngine;

public class StarParticleSoundController : MonoBehaviour {

	// Use this for initialization
	void Start () {

        if (Constants.CanPlaySound() == true)
        {
            GetComponent<AudioSource>().Play();
            GetComponent<AudioSource>().volume = Constants.GetSoundFxVolume();
            GetComponent<AudioSource>().loop = false;
        }
        else
        {
            GetComponent<AudioSource>().Stop();
        }
        Destroy(gameObject, 4f);
	}
}
