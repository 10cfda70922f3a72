/*
 * Plays the attached audio once when Constants.CanPlaySound allows, otherwise stops it, then
 * schedules the object's removal.
 */
using UnityEngine;

public class SmallExplosionController : MonoBehaviour
{

    
    
    
    void Start ()
    {
		if (Constants.CanPlaySound())
        {
            GetComponent<AudioSource>().Play();
            GetComponent<AudioSource>().volume = Constants.GetSoundFxVolume();
            GetComponent<AudioSource>().loop = false;
        }else
            GetComponent<AudioSource>().Stop();
        
        // Runs in both branches, so the object is removed either way.
        Destroy(gameObject, 1.5f);
	}
	
	
	void Update ()
    {
	
	}
}
