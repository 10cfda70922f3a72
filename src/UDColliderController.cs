/*
 * Carries the player along with this object. The player's transform is parented here while a
 * collider tagged "Player_big_boss_attack_collider" stays in the trigger. On exit it is
 * unparented, but only if it is still this object's child. The player is looked up once in Start,
 * and only when the game is not over.
 */
using UnityEngine;

public class UDColliderController : MonoBehaviour {

    GameObject playerObejct;
	// Use this for initialization
	void Start () {
        if (!Constants.isGameOver)
        {
            playerObejct = GameObject.FindGameObjectWithTag("Player");
        }
	}

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.tag.ToLower().Equals("Player_big_boss_attack_collider".ToLower()) && playerObejct.transform.parent == gameObject.transform)
        {
            playerObejct.transform.parent = null;
        }
    }
    void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.gameObject.tag.Equals("Player_big_boss_attack_collider"))
        {
            playerObejct.transform.parent = gameObject.transform;
        }
    }
}
