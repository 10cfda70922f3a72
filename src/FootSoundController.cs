/*
 * Plays a footstep sound when a foot collides while the player is running and sound is enabled.
 * The script's own object tag picks the left source and clip, any other tag the right ones, and a
 * missing source or clip skips the sound. Start needs an object tagged Player that carries a
 * Player component.
 */
using UnityEngine;

public class FootSoundController : MonoBehaviour
{
    public AudioSource lFootAS, rFootAS;
    public AudioClip lFootAC, rFootAC;
    Player playerS;
    // Start is called before the first frame update
    void Start()
    {
        playerS = GameObject.FindWithTag("Player").GetComponent<Player>();
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (Constants.CanPlaySound() && playerS.currentState == Player.PlayerStates.running)
        {
            // tag here is this foot's own tag, not the tag of the object it hit.
            if (tag.Equals("player_l_foot"))
            {
                if (lFootAS != null && lFootAC != null)
                {
                    lFootAS.clip = lFootAC;
                    lFootAS.Play();
                    lFootAS.volume = Constants.GetSoundFxVolume();
                    lFootAS.loop = false;
                }
            }
            else
            {
                if (rFootAS != null && rFootAC != null)
                {
                    rFootAS.clip = rFootAC;
                    rFootAS.Play();
                    rFootAS.volume = Constants.GetSoundFxVolume();
                    rFootAS.loop = false;
                }
            }
        }
    }
}
