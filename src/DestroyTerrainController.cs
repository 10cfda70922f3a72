/*
 * Makes a platform crumble after the player touches it. Half a second after contact the animator
 * starts, a second later physics takes over so it falls, and 0.2 seconds after that it is
 * destroyed.
 */
using UnityEngine;

public class DestroyTerrainController : MonoBehaviour {

    Animator terrrainAnimator;
    Rigidbody2D terrainRigidbody;

	// Use this for initialization
	void Start () {

        terrrainAnimator = GetComponent<Animator>();
        terrrainAnimator.enabled = false;

        terrainRigidbody = GetComponent<Rigidbody2D>();
        terrainRigidbody.isKinematic = true;

	}

    private void OnCollisionEnter2D(Collision2D coll)
    {
        // Lower-casing both sides lets "player_torso" match as well as "Player".
        if(coll.gameObject.tag.ToLower().Contains(Constants.PLAYER_TAG.ToLower()))
        {
            Invoke("EnableAnimator", 0.5f);
        }
    }

    void EnableAnimator()
    {
        terrrainAnimator.enabled = true;
        Invoke("FallTheTerrain", 1f);
    }

    void FallTheTerrain()
    {
            terrainRigidbody.isKinematic = false;
            Invoke("DestroyTerrain",0.2f);
    }

    void DestroyTerrain()
    {
        Destroy(this.gameObject);
    }
}
