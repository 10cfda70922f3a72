/*
 * Handles one collectible coin. On Start it either launches itself with a random upward velocity
 * or, if its rigidbody is kinematic, hides its sprite. Trigger contacts then show or hide the
 * sprite at the edge colliders, freeze it on the ground, and on the first player contact credit
 * the coin and destroy it.
 */
using UnityEngine;

public class CoinController : MonoBehaviour {

    Rigidbody2D body;
    bool isKinematic;
    SceneManger sceneManager;
    bool isTriggered;
    PlayerAudioController playerAudioController;
    SpriteRenderer spriteRenderer;
    ObjectPooler objectPooler;

    public float space = 25f;
	// Use this for initialization
	void Start () {

        // The pooler singleton, the tagged scene manager and the player are all looked up here, so
        // they must already exist when this Start runs.
        objectPooler = ObjectPooler.singletonObjectPooler;

        GameObject go = GameObject.FindGameObjectWithTag("SceneManager");
        sceneManager = go.GetComponent<SceneManger>();

        body = GetComponent<Rigidbody2D>();
        isKinematic = body.isKinematic;

        playerAudioController = GameObject.FindWithTag("Player").GetComponent<PlayerAudioController>();

        spriteRenderer = GetComponent<SpriteRenderer>();

        if (!isKinematic)
        {
            // Integer Random.Range excludes its maximum, so dir is -4..3 and jumpVel is 10..15.
            int j = UnityEngine.Random.Range(0, 10);
            int jumpVel = UnityEngine.Random.Range(10, 16);
            int dir = UnityEngine.Random.Range(-4, 4);

            if (j < 5)
            {
                body.velocity = new Vector2(dir, jumpVel);

            }
            else
            {
                body.velocity = new Vector2(dir, jumpVel);
            }
        }
        else
        {
            // Kinematic coins stay hidden until they enter a RightCollider trigger.
            spriteRenderer.enabled = false;
        }
        

	}

    private void OnTriggerEnter2D(Collider2D other)
    {
        string colliderTag = other.gameObject.tag;

        if (colliderTag.Equals(Constants.RIGHT_COLLIDER_TAG))
        {
            if(spriteRenderer!=null && !spriteRenderer.enabled)
            {
                spriteRenderer.enabled = true;
            }
        }else if (colliderTag.Equals(Constants.LEFT_COLLIDER_TAG))
        {
            if (spriteRenderer != null && spriteRenderer.enabled)
            {
                spriteRenderer.enabled = false;
            }
        }
        else if (colliderTag.Equals(Constants.GROUND_TAG))
        {
            if (body != null)
            {
                body.constraints = RigidbodyConstraints2D.FreezeAll;
            }
        }
        else if (colliderTag.Contains(Constants.PLAYER_TAG) && !isTriggered)
        {
           
            // Several player colliders can enter in one step, and Destroy only takes effect at the
            // end of the frame, so this flag keeps the coin from being counted twice. The Contains
            // test above matches any tag holding "Player", such as "Player_Left_hand".
            isTriggered = true;

            if(Constants.CanPlaySound())
            {
                objectPooler.SpawnObject("CoinSound", transform.position, Quaternion.identity);
            }

            sceneManager.IncreaseCoins();

            objectPooler.SpawnObject("CoinParticleObject", transform.position, Quaternion.identity);
            Destroy(this.gameObject);
        }
    }
}
