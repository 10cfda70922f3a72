/*
 * Hurts the player and spawns blood when this mace touches it. Start caches the object tagged
 * "Player" and its PlayerHealthController. On collision, the player's side relative to the mace is
 * passed with the value 0.3 to that controller, and blood effects are spawned.
 */
using UnityEngine;

public class MaceOnChainController : MonoBehaviour
{
    public GameObject hurtBlood;
    private PlayerHealthController playerScript;

    private GameObject player;

    private void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        playerScript = player.GetComponent<PlayerHealthController>();
    }

    private void OnCollisionEnter2D(Collision2D coll)
    {
        // A case-insensitive substring test, so any tag containing "player" counts.
        if (coll.gameObject.tag.ToLower().Contains("Player".ToLower()))
        {
            // The player's position is taken in the mace's local space, so the side follows the
            // mace's rotation. A positive local x gives isLeft true.
            Vector3 colliderPosi = transform.InverseTransformPoint(player.transform.position);
            bool isLeft = false;
            if (colliderPosi.x > 0)
            {
                isLeft = true;
            }
            else
            {
                isLeft = false;
            }

            ContactPoint2D contact = coll.contacts[0];

            playerScript.DecreaseHealthOnChainAndSawHit(isLeft, .3f);
            
            Vector3 hitPosition = contact.point;
            ShowPlayerHurtBlood(isLeft, hitPosition);
        }
    }

    private void ShowPlayerHurtBlood(bool isLeft, Vector3 position)
    {
        // Integer Random.Range excludes its upper bound, so this returns 1 or 2 and spawns one or
        // two blood copies.
        var random = Random.Range(1, 3);

        var pos = position;

        // Both branches place the blood at the mace's own position.
        if (isLeft)
        {
            pos = transform.position;
        }
        else
        {
            pos = transform.position;
        }

        switch (random)
        {
            case 1:
                Instantiate(hurtBlood, pos, Quaternion.identity);
                break;
            case 2:
                Instantiate(hurtBlood, pos, Quaternion.identity);
                Instantiate(hurtBlood, pos, Quaternion.identity);
                break;
            case 3:
                Instantiate(hurtBlood, pos, Quaternion.identity);
                Instantiate(hurtBlood, pos, Quaternion.identity);
                Instantiate(hurtBlood, pos, Quaternion.identity);
                break;
        }
    }
}
