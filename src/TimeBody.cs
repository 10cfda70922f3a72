/*
 * Records the player's position, rotation and state on every physics step and can play them back
 * for a rewind. Record inserts the newest snapshot at index 0 and trims from the end. Rewind
 * consumes from index 0, so it replays the newest snapshot first. Recording pauses while
 * Constants.isGameOver is set or canRecord is false. When a rewind empties the list, it clears
 * game over, sets the scene state back to playing and turns physics back on.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TimeBody : MonoBehaviour {
    public float recordTime = 5f;
    bool isSaving;
    List<PointsInTime> pointsInTime;
    bool isRewinding;
    Rigidbody2D rb;
    public bool canRecord = true;
    SceneManger sceneManger;

    public List<PointsInTime> PointsInTime
    {
        get
        {
            return pointsInTime;
        }

    }
    // Use this for initialization
    void Start() {
        pointsInTime = new List<PointsInTime>();
        rb = GetComponent<Rigidbody2D>();
        sceneManger = SceneManger.sceneMangerSingleTone;
    }

    private void FixedUpdate()
    {
        if (isRewinding)
        {
            Rewind();
        }
        else if (!Constants.isGameOver && canRecord)
        {
            Record();

        }
    }

    void Rewind()
    {
        if (pointsInTime.Count > 0)
        {
            PointsInTime pointInTime = pointsInTime[0];
            transform.position = pointInTime.Position;
            transform.rotation = pointInTime.Rotation;
             // Restoring the recorded state lets the player's logic match the replayed pose.
             this.GetComponent<Player>().currentState = pointInTime.PlayerStates;
        
            pointsInTime.RemoveAt(0);
        }
        else
        {
            Constants.isGameOver = false;
            if(sceneManger.gameState != SceneManger.GameStates.playing)
            {
                sceneManger.gameState = SceneManger.GameStates.playing;
            }

            StopRewind();
        }
    }

    void Record()
    {
        // With recordTime 5 and the default 0.02 s fixed step, the limit rounds to 250. Because
        // the check runs before the insert, the list settles at 251 entries.
        if (pointsInTime.Count > Mathf.Round(recordTime / Time.fixedDeltaTime))
        {
            pointsInTime.RemoveAt(pointsInTime.Count - 1);
        }
        pointsInTime.Insert(0, new PointsInTime(transform.position, transform.rotation, this.GetComponent<Player>().currentState,this.GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName.ToString()));
    }
    public void StartRewind()
    {
        isRewinding = true;
        // A kinematic body stops physics from fighting the positions written on each rewind step.
        rb.isKinematic = true;
    }

    public void StopRewind()
    {
        isRewinding = false;
        rb.isKinematic = false;

    }
}
