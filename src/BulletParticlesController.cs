/*
 * Removes the particle object 0.2 seconds after it starts, and DestroyParticles removes it at
 * once.
 */
using UnityEngine;

public class BulletParticlesController : MonoBehaviour {

	// Use this for initialization
	void Start () {
        Destroy(this.gameObject, 0.2f);
	}
    void DestroyParticles()
    {
        Destroy(this.gameObject);
    }
}
