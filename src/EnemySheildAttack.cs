/*
 * Trigger on a shield zombie's attack. When a collider whose tag contains player_torso enters, it
 * damages the player through PlayerHealthController and spawns one to three blood effects at this
 * trigger's position. The player and its health script are looked up once in Start, and the side
 * flag passed on comes from the player's position in the zombie's local space.
 */
using UnityEngine;

public class EnemySheildAttack : MonoBehaviour
{
    PlayerHealthController playerHealthScript;
    GameObject player;
    public GameObject zombie;
    public GameObject hurtBlood;
    // Start is called before the first frame update
    void Start()
    {
        // If the game is already over at Start, player stays null and the null check in
        // OnTriggerEnter2D turns every later contact into a no-op.
        if (!Constants.isGameOver)
        {
            player = GameObject.FindGameObjectWithTag("Player");
            playerHealthScript = player.GetComponent<PlayerHealthController>();
        }
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (player != null && zombie != null)
        {
            string colliderTag = collider.gameObject.tag;
            Vector3 playerRelativePos = zombie.transform.InverseTransformPoint(player.transform.position);
            bool isPlayerLeft = false;
            // isPlayerLeft is true when the player lies on the zombie's local positive x side, for
            // example at relative x 1.5; zero or less gives false.
            if (playerRelativePos.x > 0)
            {
                isPlayerLeft = true;
            }
            else
            {
                isPlayerLeft = false;
            }
            // The tag is lowercased and matched as a substring, so the match ignores case and
            // allows extra text around player_torso.
            if (colliderTag.ToLower().Contains("player_torso"))
            {
                playerHealthScript.DecreasePlayerHealth(0.1f, isPlayerLeft);
                ShowPlayerHurtBlood(isPlayerLeft);
            }
        }
    }

    void ShowPlayerHurtBlood(bool isLeft)
    {
        // With the int overload this yields 1 to 3, so one to three blood effects.
        int randomNumber = Random.Range(1, 4);
        Vector3 bloodPosition;
        if (isLeft)
        {
            bloodPosition = transform.position;
        }
        else
        {
            bloodPosition = transform.position;
        }
        switch (randomNumber)
        {
            case 1:
                Instantiate(hurtBlood, bloodPosition, Quaternion.identity);
                break;
            case 2:
                Instantiate(hurtBlood, bloodPosition, Quaternion.identity);
                Instantiate(hurtBlood, bloodPosition, Quaternion.identity);
                break;
            case 3:
                Instantiate(hurtBlood, bloodPosition, Quaternion.identity);
                Instantiate(hurtBlood, bloodPosition, Quaternion.identity);
                Instantiate(hurtBlood, bloodPosition, Quaternion.identity);
                break;
        }
    }
}
