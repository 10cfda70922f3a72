/*
 * Removes its game object lifeTime seconds after Start, using a coroutine that waits and then
 * destroys it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DecalDestroyer : MonoBehaviour {
    public float lifeTime = 5.0f;
    

	IEnumerator DestoryerParticles()
	{
	
	yield return new WaitForSeconds( lifeTime );
	Destroy( this.gameObject );

	}

	void Start()
	{

	 StartCoroutine(DestoryerParticles());
	}

}
