using UnityEngine;


//this class manages the player death and mainly sets the game over part of the game.
public class BottomDestroyerController : MonoBehaviour
{
    public SceneManger sceneManager;//to manage the scene if the player has dide
    private Camera gameCamera;//game camera
    private Vector3 thisPosition;//player position
    private float cameraXPosition;// camera game postion
    // Use this for initialization
    void Start()
    {
        gameCamera = Camera.main;//assigning the camera
    }


    //when player collide with the camera boundry then it is a game over
    private void OnTriggerEnter2D(Collider2D other)
    {
        // The first collider whose tag contains "Player" triggers game over; the others find the flag set.
        if (!Constants.isGameOver && other.gameObject.tag.Contains("Player"))
        {
            // The static flag is set first so every boss switches to its game-over idle branch on
            // the next physics step.
            Constants.isGameOver = true;
            sceneManager.gameState = SceneManger.GameStates.gameOver;
            sceneManager.GameOver();


        }
    }
}
