/*
 * When enabled with sound allowed, it sets its AudioSource volume from the saved setting and
 * deactivates itself once the clip's length has passed.
 */
using UnityEngine;

public class CoinSoundController : MonoBehaviour {

	void DisableObejct () {
        gameObject.SetActive(false);
	}

    private void OnEnable()
    {
        if(Constants.CanPlaySound())
        {
            GetComponent<AudioSource>().volume = Constants.GetSoundFxVolume();
            Invoke("DisableObejct", GetComponent<AudioSource>().clip.length);
        }
        
    }
}
