/*
 * Pauses the player's TimeBody recording while a collider tagged "Player_big_boss_attack_collider"
 * is inside this trigger, and resumes recording on exit. The isTrigger flag makes enter and exit
 * act only once each. While the flag is set, the stay handler sets canRecord back to false on
 * every physics step. Start must find a "Player"-tagged object with a TimeBody before any trigger
 * event.
 */
using UnityEngine;

public class StopRecordController : MonoBehaviour {
    private TimeBody timeBody;
    public bool isTrigger;
	// Use this for initialization
	void Start () {
        timeBody = GameObject.FindGameObjectWithTag("Player").GetComponent<TimeBody>();
        
	}

    private void OnTriggerEnter2D(Collider2D collision)
    {
        string colliderTag = collision.gameObject.tag;
        if (!isTrigger && colliderTag.Equals("Player_big_boss_attack_collider"))
        {
            isTrigger = true;
            timeBody.canRecord = false;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        string colliderTag = collision.gameObject.tag;
        if (isTrigger && colliderTag.Equals("Player_big_boss_attack_collider"))
        {
            isTrigger = false;
            timeBody.canRecord = true;
        }
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        string colliderTag = collision.gameObject.tag;
        if (isTrigger && colliderTag.Equals("Player_big_boss_attack_collider"))
        {
            isTrigger = true;
            timeBody.canRecord = false;
        }
    }
}
