/*
 * Gives an object four contact flags by raycasting from marker children every frame. Start
 * collects the children of a child named "RayCasting". Update then casts one ray per marker named
 * "up", "down", "left" or "right", in that direction from the marker's current position, and sets
 * a flag when any ray in its group hits a collider. With showRays on, matching debug lines are
 * drawn as well.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DirectionRaycasting2DCollider : MonoBehaviour
{

    /// <summary>
    /// These flags are overwritten in every Update, so a value written from elsewhere lasts only
    /// until the next frame.
    /// </summary>
    public bool collisionUp;
    public bool collisionDown;
    public bool collisionLeft;
    public bool collisionRight;

    public bool showRays;
    /// <summary>
    /// The length of each ray. The cast adds 0.001, so a distance of 0.1 casts 0.101, while the
    /// debug line is drawn 0.1 long.
    /// </summary>
    public float rayDistance;
    /// <summary>
    /// Holds the result of the most recent raycast, hit or miss, and is reset at the start of each
    /// frame's check.
    /// </summary>
    public RaycastHit2D TileHit;
    public List<GameObject> rayPoints;

    public List<Ray2D> rays;
    public List<Ray2D> raysUp;
    public List<Ray2D> raysDown;
    public List<Ray2D> raysLeft;
    public List<Ray2D> raysRight;


    // Use this for initialization
    void Start()
    {
        rayPoints = new List<GameObject>();
        // This must fill rayPoints before the first Update, since every check loops over it.
        getRays();
    }

    // Update is called once per frame
    void Update()
    {
        checkCollision();
        if (showRays)
        {
            drawRaycast();
        }
    }

    void getRays()
    {
        List<GameObject> gameObjects = gameObject.GetChildren();
        List<GameObject> rangeObjects = new List<GameObject>();
        for (int i = 0; i < gameObjects.Count; i++)
        {
            // If more than one child is named "RayCasting", the last one's children are used. With
            // none, rayPoints stays empty and all four flags stay false.
            if (gameObjects[i].name == "RayCasting")
            {
                var go = gameObjects[i];
                rangeObjects = go.GetChildren();
            }
        }
        for (int i = 0; i < rangeObjects.Count; i++)
        {
            rayPoints.Add(rangeObjects[i]);
        }
    }

    void checkCollision()
    {
        // Rays are rebuilt from the markers' live positions every frame, so they follow the
        // object. Names are matched exactly, so a marker named "Up" is ignored.
        List<Ray2D> upRay = new List<Ray2D>();
        List<Ray2D> downRay = new List<Ray2D>();
        List<Ray2D> leftRay = new List<Ray2D>();
        List<Ray2D> rightRay = new List<Ray2D>();

        TileHit = new RaycastHit2D();

        for (int i = 0; i < rayPoints.Count; i++)
        {
            if (rayPoints[i].gameObject.name == "up")
            {
                upRay.Add(new Ray2D(new Vector2(rayPoints[i].gameObject.transform.position.x,
                    rayPoints[i].gameObject.transform.position.y), Vector2.up));
            }
            if (rayPoints[i].gameObject.name == "down")
            {
                downRay.Add(new Ray2D(new Vector2(rayPoints[i].gameObject.transform.position.x,
               rayPoints[i].gameObject.transform.position.y), -Vector2.up));
            }
            if (rayPoints[i].gameObject.name == "left")
            {
                leftRay.Add(new Ray2D(new Vector2(rayPoints[i].gameObject.transform.position.x,
               rayPoints[i].gameObject.transform.position.y), -Vector2.right));
            }
            if (rayPoints[i].gameObject.name == "right")
            {
                rightRay.Add(new Ray2D(new Vector2(rayPoints[i].gameObject.transform.position.x,
                rayPoints[i].gameObject.transform.position.y), Vector2.right));
            }
        }
        // Each call overwrites TileHit, so after these four calls it holds the last ray cast among
        // them.
        collisionDown = checkCollision(downRay);
        collisionUp = checkCollision(upRay);
        collisionLeft = checkCollision(leftRay);
        collisionRight = checkCollision(rightRay);
    }

    void drawRaycast()
    {
        for (int i = 0; i < rayPoints.Count; i++)
        {
            if (rayPoints[i].gameObject.name == "up")
            {
                // Each line lasts one frame and mirrors the ray cast this frame.
                Debug.DrawLine(rayPoints[i].gameObject.transform.position,
                    new Vector3(rayPoints[i].gameObject.transform.position.x,
                    rayPoints[i].gameObject.transform.position.y + rayDistance,
                    rayPoints[i].gameObject.transform.position.z), Color.red);
            }
            if (rayPoints[i].gameObject.name == "down")
            {
                Debug.DrawLine(rayPoints[i].gameObject.transform.position,
                    new Vector3(rayPoints[i].gameObject.transform.position.x,
                    rayPoints[i].gameObject.transform.position.y-rayDistance,
                    rayPoints[i].gameObject.transform.position.z), Color.red);
            }
            if (rayPoints[i].gameObject.name == "left")
            {
                Debug.DrawLine(rayPoints[i].gameObject.transform.position,
                    new Vector3(rayPoints[i].gameObject.transform.position.x- rayDistance,
                    rayPoints[i].gameObject.transform.position.y,
                    rayPoints[i].gameObject.transform.position.z), Color.red);
            }
            if (rayPoints[i].gameObject.name == "right")
            {
                Debug.DrawLine(rayPoints[i].gameObject.transform.position,
                    new Vector3(rayPoints[i].gameObject.transform.position.x + rayDistance,
                    rayPoints[i].gameObject.transform.position.y,
                    rayPoints[i].gameObject.transform.position.z), Color.red);
            }
        }
    }

    /// <summary>
    /// Stops at the first ray that hits anything and returns true; an empty list returns false.
    /// </summary>
    bool checkCollision(List<Ray2D> rayList)
    {

        for (int i = 0; i < rayList.Count; i++)
        {
            TileHit = Physics2D.Raycast(rayList[i].origin, rayList[i].direction, rayDistance + 0.001f);
            if (TileHit.collider != null)
            {
                // A hit on a "PointA" collider is logged but still counts as contact.
                if(TileHit.collider.gameObject.tag.Equals("PointA"))
                {
                    Debug.Log("Collider tag: " + TileHit.collider.gameObject.tag);
                }
                
                return true;
            }
        }
        return false;
    }

}
