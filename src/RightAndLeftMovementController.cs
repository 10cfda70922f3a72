/*
 * Moves a platform back and forth between pointA and pointB, and carries the player by making the
 * platform the player's parent while they touch.
 */
using System;
using UnityEngine;

public class RightAndLeftMovementController : MonoBehaviour
{
    public Boolean isRight = true;
    public float speed = 0.3f;
    public Transform pointA, pointB, pointPlayer;
    private Vector3 pointAPosition, pointBPosition;
    GameObject playerObejct;

    private bool isColliding;

    void Start()
    {
        // Only x is kept, so arrival is judged by x alone.
        pointAPosition = new Vector3(pointA.position.x, 0f, 0f);
        pointBPosition = new Vector3(pointB.position.x, 0f, 0f);
        if (!Constants.isGameOver)
        {
            playerObejct = GameObject.FindGameObjectWithTag("Player");
        }
    }


    void Update()
    {
        // Captured before the move, so the direction flips on the frame after the platform reaches
        // a point.
        Vector3 transformPosition = new Vector3(transform.position.x, 0f, 0f);
        if (isRight)
        {
            // speed is a distance per frame, not scaled by deltaTime. MoveTowards stops exactly on
            // the target, which lets the exact Equals check match.
            transform.position = Vector3.MoveTowards(transform.position, pointB.position, this.speed);
            if (transformPosition.Equals(pointBPosition))
            {
                isRight = false;
            }
        }
        else
        {
            transform.position = Vector3.MoveTowards(transform.position, pointA.position, speed);
            if (transformPosition.Equals(pointAPosition))
            {
                isRight = true;
            }
        }
    }

    void OnCollisionStay2D(Collision2D coll)
    {
        if (coll.gameObject.tag.ToLower().Contains("Player".ToLower()))
        {
            isColliding = true;
            // Only a player with no parent is attached, so the platform never takes the player
            // from another parent.
            if (playerObejct.transform.parent == null)
            {
                playerObejct.transform.parent = this.gameObject.transform;
            }
        }
    }

    void OnCollisionExit2D(Collision2D coll)
    {
        if (coll.gameObject.tag.ToLower().Contains("Player".ToLower()))
        {
            isColliding = false;
            if (playerObejct.transform.parent == this.gameObject.transform)
            {
                playerObejct.transform.parent = null;
            }
        }
    }

}
