/*
 * Deactivates player and center bullets that enter its trigger, rather than destroying them; other
 * tags are ignored.
 */
using UnityEngine;

public class Destroyer : MonoBehaviour {
    
    private void OnTriggerEnter2D(Collider2D other)
    {

        string colliderTag = other.gameObject.tag;

        if (colliderTag.Equals(Constants.PLAYER_BULLET_TAG) ||
            colliderTag.Equals(Constants.CENTER_BULLET_TAG))
        {
            other.gameObject.SetActive(false);
        }
    }
}
