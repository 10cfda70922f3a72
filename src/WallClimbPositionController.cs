/*
 * Only looks up the "Player"-tagged object at start, skipped when the game is over.
 */
using UnityEngine;

public class WallClimbPositionController : MonoBehaviour {

    GameObject player;
 
    bool isPlayerTriggered;
    // Use this for initialization
    void Start () {
        if(!Constants.isGameOver)
        {
        player = GameObject.FindGameObjectWithTag("Player");
        }
	}
}
