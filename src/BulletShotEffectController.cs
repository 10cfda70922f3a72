/*
 * Removes the shot effect object 0.2 seconds after it starts, through a delayed Invoke of
 * DestroyObject.
 */
using UnityEngine;

public class BulletShotEffectController : MonoBehaviour {

	// Use this for initialization
	void Start () {
        Invoke("DestroyObject", 0.2f);
	}

    void DestroyObject()
    {
        Destroy(gameObject);
    }
}
