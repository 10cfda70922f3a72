/*
 * Hides the child object at start. It shows the child only while a collider whose tag matches
 * "Player_big_boss_attack_collider", ignoring case, is inside this trigger.
 */
using UnityEngine;

public class TorchController : MonoBehaviour {

    public GameObject childObject;
	// Use this for initialization
	void Start () {
        childObject.SetActive(false);
	}

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag.ToLower().Equals("Player_big_boss_attack_collider".ToLower()))
        {
            childObject.SetActive(true);
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.tag.ToLower().Equals("Player_big_boss_attack_collider".ToLower()))
        {
            childObject.SetActive(false);
        }
    }
}
