/*
 * Finds bullet contacts each frame by raycasting from marker child objects. Start collects the
 * children of a child named "RayCasting" into rayPoints. Update then turns each point into a ray
 * whose direction comes from the point's name, and sets four direction flags through the list
 * overload of checkCollision. That overload damages enemies on head or torso hits and destroys the
 * bullet on those hits and on ground hits. It stops checking once enemyController is set. When
 * showRays is on, debug lines of rayDistance length are drawn.
 */
using System.Collections.Generic;
using UnityEngine;

public class BulletRayCasting : MonoBehaviour {

    public bool collisionUp;
    public bool collisionDown;
    public bool collisionLeft;
    public bool collisionRight;

    public bool showRays;

    public float rayDistance;

    /// <summary>
    /// Holds the result of the most recent cast. It is reset every frame and overwritten by each
    /// ray that is cast.
    /// </summary>
    public RaycastHit2D TileHit;

    /// <summary>
    /// Start replaces this list, so anything assigned in the inspector is discarded.
    /// </summary>
    public List<GameObject> rayPoints;

    public List<Ray2D> rays;
    public List<Ray2D> raysUp;
    public List<Ray2D> raysDown;
    public List<Ray2D> raysLeft;
    public List<Ray2D> raysRight;


    /// <summary>
    /// Set on the first enemy hit. From then on every direction check returns false.
    /// </summary>
    EnemyController enemyController;


    // Use this for initialization
    void Start () {
        rayPoints = new List<GameObject>();
        getRays();

    }
	
	// Update is called once per frame
	void Update () {

        checkCollision();

        if (showRays == true)
        {
            drawRaycast();
        }
    }

    void getRays(){
        // If several children are named RayCasting, the children of the last one are used. If
        // there is none, rayPoints stays empty and no rays are cast.
        List<GameObject> child =gameObject.GetChildren();
        List<GameObject> child2 = new List<GameObject>();
        for (int i = 0; i < child.Count; i++) {
            
            if(child[i].name == "RayCasting")
            {
                child2 = child[i].GetChildren();
            }
        }
        for (int i = 0; i < child2.Count; i++) {
            
            rayPoints.Add(child2[i]);

        }

    }

    void checkCollision()
    {
        // The rays are rebuilt every frame from the current point positions, so they follow the
        // moving bullet.
        List<Ray2D> rayUp = new List<Ray2D >();
        List<Ray2D> rayDown = new List<Ray2D >();
        List<Ray2D> rayLeft = new List<Ray2D >();
        List<Ray2D> rayRight = new List<Ray2D >();
        TileHit = new RaycastHit2D();


        for (int i = 0; i < rayPoints.Count; i++)
        {
            // Point names must be exactly up, down, left or right. A point with any other name
            // casts nothing.
            if(rayPoints[i].gameObject.name == "up")
            {
                rayUp.Add(new Ray2D(new Vector2(rayPoints[i].gameObject.transform.position.x, rayPoints[i].gameObject.transform.position.y), Vector2.up));
            }
            if (rayPoints[i].gameObject.name == "down")
            {
                rayDown.Add(new Ray2D(new Vector2(rayPoints[i].gameObject.transform.position.x, rayPoints[i].gameObject.transform.position.y), -Vector2.up));
            }
            if (rayPoints[i].gameObject.name == "left")
            {
                rayLeft.Add(new Ray2D(new Vector2(rayPoints[i].gameObject.transform.position.x, rayPoints[i].gameObject.transform.position.y), -Vector2.right));
            }
            if (rayPoints[i].gameObject.name == "right")
            {
                rayRight.Add(new Ray2D(new Vector2(rayPoints[i].gameObject.transform.position.x, rayPoints[i].gameObject.transform.position.y), Vector2.right));
            }
        }

        // Directions are checked in the order down, up, left, right. For example, if a down ray
        // hits an enemy head, collisionDown is true and the other three come back false, because
        // enemyController is now set.
        collisionDown = checkCollision(rayDown);
        collisionUp = checkCollision(rayUp);
        collisionLeft = checkCollision(rayLeft);
        collisionRight = checkCollision(rayRight);
        

    }


    void drawRaycast()
    {
        // Raycast To Debug
        for (int i = 0; i < rayPoints.Count; i++)
        {
            if (rayPoints[i].gameObject.name == "up")
            {
                // The debug lines are exactly rayDistance long, while the casts reach 0.001
                // further.
                Debug.DrawLine(rayPoints[i].gameObject.transform.position, new Vector3(rayPoints[i].gameObject.transform.position.x, rayPoints[i].gameObject.transform.position.y + rayDistance, rayPoints[i].gameObject.transform.position.z), Color.red);

            }
            if (rayPoints[i].gameObject.name == "down")
            {
                Debug.DrawLine(rayPoints[i].gameObject.transform.position, new Vector3(rayPoints[i].gameObject.transform.position.x, rayPoints[i].gameObject.transform.position.y - rayDistance, rayPoints[i].gameObject.transform.position.z), Color.red);

            }
            if (rayPoints[i].gameObject.name == "left")
            {
                Debug.DrawLine(rayPoints[i].gameObject.transform.position, new Vector3(rayPoints[i].gameObject.transform.position.x - rayDistance, rayPoints[i].gameObject.transform.position.y, rayPoints[i].gameObject.transform.position.z), Color.red);

            }
            if (rayPoints[i].gameObject.name == "right")
            {
                Debug.DrawLine(rayPoints[i].gameObject.transform.position, new Vector3(rayPoints[i].gameObject.transform.position.x + rayDistance, rayPoints[i].gameObject.transform.position.y, rayPoints[i].gameObject.transform.position.z), Color.red);
            }
        }

    }
    /// <summary>
    /// Returns true on the first ray that hits anything, even an untagged collider, and skips the
    /// remaining rays. Once the bullet has hurt an enemy it checks nothing more, as its Destroy
    /// waits for the end of the frame.
    /// </summary>
    bool checkCollision(List<Ray2D> rayList)
    {
        if (enemyController != null)
        {
            return false;
        }
        for (var i = 0; i < rayList.Count; i++)
        {

            // The small extra length lets a collider lying exactly at rayDistance still register.
            TileHit = Physics2D.Raycast(rayList[i].origin, rayList[i].direction, rayDistance + 0.001f);
            if (TileHit != null && TileHit.collider!=null)
            {
                
                string tag = TileHit.collider.gameObject.tag;
                Debug.Log("Enemy collider tag: "+tag);
                GameObject enemyCol = TileHit.collider.gameObject;
                if (tag.Equals("Enemy_head"))
                {
                    // This uses the same hierarchy depths as Bullet: three parents up for the head
                    // and two for the torso.
                    GameObject parent1 = enemyCol.transform.parent.gameObject;
                    GameObject parent2 = parent1.transform.parent.gameObject;
                    GameObject parent3 = parent2.transform.parent.gameObject;
                    enemyController = parent3.GetComponent<EnemyController>();
                    // TileHit.point is the world-space contact point of this ray.
                    enemyController.PlayEnemyHurtAnimation(25, TileHit.point);
                    Destroy(this.gameObject);
                }
                else if (tag.Equals("Enemy_torso"))
                {
                    
                    GameObject enemyColPareatnt = enemyCol.transform.parent.gameObject;
                    GameObject parent = enemyColPareatnt.transform.parent.gameObject;
                    enemyController = parent.GetComponent<EnemyController>();
                    enemyController.PlayEnemyHurtAnimation(25, TileHit.point);
                    Destroy(this.gameObject);

                }
                else if (tag.Equals("Ground_tag"))
                {
                    Destroy(this.gameObject);

                }

                return true;
            }
        }
        return false;
        

    }
}
