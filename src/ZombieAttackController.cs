/*
 * Hurts the player when a collider tagged "Player_big_boss_attack_collider" enters this trigger.
 * The game must not be over, the scene must be in its playing state, and both the player and
 * zombie references must exist. It finds the player's side in the zombie's local space and passes
 * it to DecreasePlayerHealth with a fixed 0.1 damage. It then spawns one to three blood effects.
 */
using System;
using UnityEngine;

public class ZombieAttackController : MonoBehaviour {

    public GameObject zombie, hurtBlood;

    PlayerHealthController playerHealthScript;
    GameObject player;
    SceneManger sceneManger;
	// Use this for initialization
	void Start () {
        sceneManger = SceneManger.sceneMangerSingleTone;
        // If the game is already over at start, player stays null, and the trigger check then does
        // nothing.
        if (!Constants.isGameOver)
        {

        player = GameObject.FindGameObjectWithTag("Player");
        playerHealthScript = player.GetComponent<PlayerHealthController>();
        }
	}

    private void OnTriggerEnter2D(Collider2D collider)
    {
 
        if (!Constants.isGameOver
            &&
            sceneManger.gameState == SceneManger.GameStates.playing
            && player != null
            && zombie != null)
        {
            String colliderTag = collider.gameObject.tag;

   

            // The local point follows the zombie's rotation and scale. A zombie mirrored by a
            // negative x scale flips the sign, so the side flag follows the zombie's facing rather
            // than world direction.
            Vector3 playerRelativePosition =  zombie.transform.InverseTransformPoint(player.transform.position);

            bool isPlayerFromLeft = false;
            // A positive local x sets isPlayerFromLeft to true.
            if (playerRelativePosition.x > 0)
            {
                //player on the right
                isPlayerFromLeft = true;
            }
            else
            {
                //player on the left
                isPlayerFromLeft = false;
            }


            if (colliderTag.Equals("Player_big_boss_attack_collider"))
            {
                playerHealthScript.DecreasePlayerHealth(0.1f, isPlayerFromLeft);
                ShowPlayerHurtBlood(isPlayerFromLeft);
            }
        }
    }
    private void ShowPlayerHurtBlood(bool isLeft)
    {
        // Integer Range(1, 4) returns 1, 2 or 3, which is the number of blood effects spawned.
        int value = UnityEngine.Random.Range(1, 4);
        Vector3 instanceVector;
        // Both branches use this object's position, so the side does not change where the blood
        // appears.
        if (isLeft)
        {
            instanceVector = this.transform.position;

        }
        else
        {
            instanceVector = this.transform.position ;
        }
        switch (value)
        {
            case 1:
                GameObject.Instantiate(hurtBlood, instanceVector, Quaternion.identity);
                break;
            case 2:
                GameObject.Instantiate(hurtBlood, instanceVector, Quaternion.identity);
                GameObject.Instantiate(hurtBlood, instanceVector, Quaternion.identity);
                break;
            case 3:
                GameObject.Instantiate(hurtBlood, instanceVector, Quaternion.identity);
                GameObject.Instantiate(hurtBlood, instanceVector, Quaternion.identity);
                GameObject.Instantiate(hurtBlood, instanceVector, Quaternion.identity);
                break;
        }
    }
}
