/*
 * Runs an acid particle stream in a repeating on/off cycle and damages the player when they touch
 * it. Start caches the particle system and, unless the game is over, the tagged player and its
 * health script. It then schedules StartProcess, which toggles the stream and its collider and
 * reschedules itself every delayTime seconds. A player entering the trigger takes one hit, and
 * isCollided blocks further hits until they leave.
 */
using UnityEngine;

public class AcidFallController : MonoBehaviour
{
    public Collider2D acidCollider;
    public GameObject acidFallObject;
    public float delayTime = 2.5f;
    public GameObject hurtBlood;
    private GameObject player;

    private PlayerHealthController playerScript;

    private ParticleSystem ps;

    private bool isCollided;

    void Start()
    {
        ps = acidFallObject.GetComponent<ParticleSystem>();
        if (!Constants.isGameOver)
        {
            player = GameObject.FindGameObjectWithTag("Player");
            playerScript = player.GetComponent<PlayerHealthController>();
        }
        // Queues the first toggle; from then on StartProcess keeps rescheduling itself.
        Invoke("StartProcess", 0);
    }

    private void StartProcess()
    {
        // Stream and collider switch together, so acid hurts only while particles play; with
        // delayTime 2.5 the cycle is 2.5 s on, 2.5 s off.
        if (ps.isStopped)
        {
            ps.Play();
            acidCollider.enabled = true;
        }
        else
        {
            acidCollider.enabled = false;
            ps.Stop();
        }
        Invoke("StartProcess", delayTime);
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        // Matches the tag case-insensitively and by substring.
        if (coll.gameObject.tag.ToLower().Contains("Player".ToLower()) && (!isCollided))
        {
            Vector3 localPos = transform.InverseTransformPoint(player.transform.position);
                 
            bool isLeft = false;

            isCollided = true;

            // A positive local x means the player is on this object's positive-x side.
            if (localPos.x > 0)
            {
                isLeft = true;
            }
            else
            {
                isLeft = false;
            }

            playerScript.DecreaseHealthOnChainAndSawHit(isLeft, .3f);
        }
    }
        
    void OnTriggerExit2D(Collider2D coll)
    {
        // Clearing the flag on exit lets the next entry hurt again.
        if (coll.gameObject.tag.ToLower().Contains("Player".ToLower()) && (isCollided))
        {
            isCollided = false;
        }
    }

    /// <summary>
    /// Spawns hurtBlood copies at this object's own position, with the count picked by the random
    /// switch.
    /// </summary>
    void ShowPlayerHurtBlood(bool isLeft, Vector3 position)
    {
        int range = Random.Range(1, 3);

        Vector3 pos = position;

        if (isLeft)
        {
            pos = transform.position;
        }
        else
        {
            pos = transform.position;
        }

        switch (range)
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
