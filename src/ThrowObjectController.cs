using UnityEngine;

public class ThrowObjectController : MonoBehaviour {

    /// <summary>
    /// angle is in degrees, counterclockwise from +x around z; for example, 90 throws straight up.
    /// force scales a single push applied in Start.
    /// </summary>
    public float angle, force;
	// Use this for initialization
	void Start () {
        //direction from the throw angle
        Vector3 direction = Quaternion.AngleAxis(angle, Vector3.forward) * Vector3.right;

        //push the object along that direction
        gameObject.GetComponent<Rigidbody2D>().AddForce(direction * force);
    }
    /// <summary>
    /// The thrown object is removed on touching the ground.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag.Equals("Ground_tag"))
        {

            Destroy(gameObject);

        }
    }
}
