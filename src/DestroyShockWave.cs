/*
 * Destroys its GameObject two seconds after Start, which gives the object a fixed lifetime.
 */
using UnityEngine;

public class DestroyShockWave : MonoBehaviour {

	// Use this for initialization
	void Start () {
        Invoke("DestroyObject", 2f);
    }
	
	void DestroyObject()
    {
        Destroy(this.gameObject);
    }
}
