using UnityEngine;

/// <summary>
/// Only the target field is used; follow, smoothing and the distance fields are never read here.
/// </summary>
public class CameraFollowPlayer : MonoBehaviour
{
    //This script makes the camera follow the player by checking its position

    public Transform follow;


    //Distances between the viewport border and the player

    public float offsetX;
    public float offsetY;
    // The amount of time it will take to smooth from current position to target position
    public float smoothing = 5f;
    public float interpVelocity;
    public float minDistance;
    public float followDistance;
    public GameObject target;
    public Vector3 offset;
    Vector3 targetPos;

    private float deltaTime;
    private SceneManger sceneManger;




    // Use this for initialization
    void Start()
    {
        targetPos = transform.position;
        sceneManger = GameObject.FindWithTag("SceneManager").GetComponent<SceneManger>();
    }

    // Update is called once per frame
    void FixedUpdate()
    {

        // Freezes the camera during game over and while saving.
        if (sceneManger.gameState != SceneManger.GameStates.gameOver && sceneManger.gameState != SceneManger.GameStates.trySaving)
        {
            if (target)
            {
                Vector3 posNoZ = transform.position;
                // Matching z means the distance and direction cover x and y only.
                posNoZ.z = target.transform.position.z;

                Vector3 targetDirection = (target.transform.position - posNoZ);

                // With speed set to five times the distance, the step is 5 * distance * deltaTime;
                // at a 0.02 fixed step that is a tenth of the gap per tick, so the camera eases
                // in.
                interpVelocity = targetDirection.magnitude * 5f;

                targetPos = transform.position + (targetDirection.normalized * interpVelocity * Time.deltaTime);

                // A factor of 1 makes the Lerp jump straight to targetPos plus offset.
                transform.position = Vector3.Lerp(transform.position, targetPos + offset, 1f);
            }
        }
        

    }
}
