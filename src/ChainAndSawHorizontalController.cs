/*
 * Moves a saw back and forth between pointA and pointB, and hurts the player the same way the
 * vertical saw does. Unlike that version, it caches both x and y of each endpoint. It tests for
 * arrival before moving, and it also flips once the saw has passed an endpoint on x. The x
 * comparisons treat pointB as the right end and pointA as the left end, so with the points swapped
 * the flag would flip on every step.
 */
using UnityEngine;

public class ChainAndSawHorizontalController : MonoBehaviour {

    public Transform pointA;
    public Transform pointB;
    /// <summary>
    /// This is the distance per physics step, since no deltaTime is applied.
    /// </summary>
    public float speed = 0.3f;

    public bool isDown = true;
    public GameObject hurtBlood;
    private Rigidbody2D body;

    Vector3 pointAPosition;
    Vector3 pointBPosition;

    PlayerHealthController playerScript;
    GameObject player;

    SceneManger sceneManger;
    // Use this for initialization
    void Start () {
        sceneManger = SceneManger.sceneMangerSingleTone;
        if (pointA != null && pointB != null)
        {
            // The endpoints are cached with z zeroed so that they can be compared with
            // thisPosition, which is also flattened.
            pointAPosition = new Vector3(pointA.position.x, pointA.position.y, 0);
            pointBPosition = new Vector3(pointB.position.x, pointB.position.y, 0);
        }
        player = GameObject.FindGameObjectWithTag("Player");
        playerScript = player.GetComponent<PlayerHealthController>();

    }
	
	// Update is called once per frame
	void FixedUpdate () {

        if (pointA != null && pointB != null)
        {
            Vector3 thisPosition = new Vector3(transform.position.x, transform.position.y, 0);
            if (isDown == true)
            {

                // For example, with pointB.x = 5, speed 0.3 and the saw at x = 4.9, this step
                // moves it exactly onto B. The next step sees equality and flips isDown, and the
                // step after that starts back toward A.
                if (thisPosition.Equals(pointBPosition) || thisPosition.x > pointBPosition.x)
                {
                    isDown = false;
                }
                else
                {
                    transform.position = Vector3.MoveTowards(transform.position, pointB.position, speed);
                }
            }
            else
            {
                // When moving toward A, going below A's x also counts as arriving.
                if (thisPosition.Equals(pointAPosition) || thisPosition.x < pointAPosition.x)
                {
                    isDown = true;
                }
                else
                {
                    transform.position = Vector3.MoveTowards(transform.position, pointA.position, speed);
                }
                
            }
        }

    }

    void OnCollisionEnter2D(Collision2D coll){

        // Hits are ignored once the game is over or the state is anything other than playing.
        if (!Constants.isGameOver && sceneManger.gameState == SceneManger.GameStates.playing)
        {
            if (coll.gameObject.tag.ToLower().Contains("Player".ToLower()))
            {
                // The player's position in the saw's local space. A positive x sets isLeft.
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

                // The player loses 0.3 health, with the side passed along.
                playerScript.DecreaseHealthOnChainAndSawHit(isLeft, 0.3f);
                Vector3 vect = hit.point;

                ShowPlayerHurtBlood(isLeft, vect);
            }
        }   
    }

    void ShowPlayerHurtBlood(bool isLeft, Vector3 position){

        // The int overload of Random.Range excludes 3, so number is 1 or 2.
        int number = Random.Range(1, 3);
        Vector3 positionOfBlood = position;
        if (isLeft)
        {
            // Blood appears at the saw's position whichever side was hit.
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
