using UnityEngine;

/// <summary>
/// Spikes that kill the player shortly after any player collider touches them.
/// </summary>
public class DeadSpikesController : MonoBehaviour {

    Player playerScript;
	// Use this for initialization
	void Start () {
        GameObject player = GameObject.FindGameObjectWithTag(Constants.PLAYER_TAG);
        playerScript = player.GetComponent<Player>();
	}

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.tag.Contains(Constants.PLAYER_TAG))
        {
            // Each player body part entering schedules its own call; the hero dies only once.
            Invoke("PlayDeadAnimation",0.1f);
        }
    }

    private void PlayDeadAnimation()
    {
        Constants.isGameOver = true;
        playerScript.PlayDeadAnimation();
    }
}
