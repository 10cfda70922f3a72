/*
 * Moves a saw hazard back and forth between pointA and pointB, and hurts the player when they
 * collide during play. The isDown flag picks the current target. It flips when the saw's y equals
 * the target y cached in Start, so arrival is judged on height alone. On contact the saw works out
 * which side the player is on, calls the player's health controller and spawns blood effects.
 */
using UnityEngine;

public class ChainAndSawController : MonoBehaviour {

    public Transform pointA;
    public Transform pointB;
    /// <summary>
    /// This is the maximum distance per physics step, not per second, because MoveTowards receives
    /// it without deltaTime. At 0.3 and 50 steps a second that is 15 units a second.
    /// </summary>
    public float speed = 0.3f;

    public bool isDown = true;
    public GameObject hurtBlood;
    private Rigidbody2D body;

    /// <summary>
    /// Only y is kept, with x and z zeroed, so the arrival tests compare heights alone.
    /// </summary>
    Vector3 pointAPosition;
    Vector3 pointBPosition;

    PlayerHealthController playerScript;
    GameObject player;

    SceneManger sceneManger;
    // Use this for initialization
    void Start () {
        sceneManger = SceneManger.sceneMangerSingleTone;
        if (pointA != null  && pointB != null)
        {
            // The endpoint heights are cached once. If the endpoints move later, the movement
            // targets follow them but the arrival tests do not.
            pointAPosition = new Vector3(0, pointA.position.y, 0);
            pointBPosition = new Vector3(0, pointB.position.y, 0);
        }
        player = GameObject.FindGameObjectWithTag("Player");
        playerScript = player.GetComponent<PlayerHealthController>();

    }
	
	// Update is called once per frame
	void FixedUpdate () {

        if (pointA != null && pointB != null)
        {
            Vector3 thisPosition = new Vector3(0, transform.position.y, 0);
            if (isDown == true)
            {

                transform.position = Vector3.MoveTowards(transform.position, pointB.position, speed) ;
                // thisPosition is read before this step's move, so the flag flips on the step
                // after the saw lands exactly on pointB. MoveTowards lands exactly on the target
                // once it is within speed.
                if (thisPosition.Equals(pointBPosition))
                {
                    isDown = false;
                }
            }
            else
            {
                transform.position = Vector3.MoveTowards(transform.position, pointA.position, speed);
                if (thisPosition.Equals(pointAPosition))
                {
                    isDown = true;
                }
            }
        }

    }

    void OnCollisionEnter2D(Collision2D coll){

        // Damage applies only while the game is not over and the scene state is playing.
        if (!Constants.isGameOver && sceneManger.gameState == SceneManger.GameStates.playing)
        {
            // Any tag that contains "player", in any letter case, counts as the player.
            if (coll.gameObject.tag.ToLower().Contains("Player".ToLower()))
            {
                // The player's position in this object's local space. A positive x sets isLeft.
                Vector3 direction = transform.InverseTransformPoint(player.transform.position);
                bool isLeft = false;
                if (direction.x > 0)
                {
                    isLeft = true;
                }
                else
                {
                    isLeft = false;
                }

                ContactPoint2D hit = coll.contacts[0];

                // The first contact is used for the hit point, and the player loses 0.3 health.
                playerScript.DecreaseHealthOnChainAndSawHit(isLeft, 0.3f);
                Vector3 vect = hit.point;

                ShowPlayerHurtBlood(isLeft, vect);
            }
        }   
    }

    void ShowPlayerHurtBlood(bool isLeft, Vector3 position){

        // Random.Range with int bounds excludes the maximum, so number is 1 or 2.
        int number = Random.Range(1, 3);
        Vector3 positionOfBlood = position;
        // Both branches place the blood at the saw's own position.
        if (isLeft)
        {
            positionOfBlood = transform.position;
        }
        else
        {
            positionOfBlood = transform.position;
        }

        switch (number)
        {

            case 1:
                Instantiate(hurtBlood, positionOfBlood, Quaternion.identity);
                break;
            case 2:
                Instantiate(hurtBlood, positionOfBlood, Quaternion.identity);
                Instantiate(hurtBlood, positionOfBlood, Quaternion.identity);
                break;
            case 3:
                Instantiate(hurtBlood, positionOfBlood, Quaternion.identity);
                Instantiate(hurtBlood, positionOfBlood, Quaternion.identity);
                Instantiate(hurtBlood, positionOfBlood, Quaternion.identity);
                break;

        }


    }
}
