/*
 * Shows or hides a child object as this object's trigger meets colliders tagged RightCollider or
 * LeftCollider. The child starts hidden; a right-side hit shows it and a left-side hit hides it.
 */
using UnityEngine;

public class MultiItemController : MonoBehaviour {
    public GameObject child;
    // Use this for initialization
    void Start () {
        child.SetActive(false);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        string collisionCol = collision.gameObject.tag;
        if (collisionCol.Equals("RightCollider"))
        {
            if (!child.activeSelf) {
                child.SetActive(true);
            }
        }
        else if (collisionCol.Equals("LeftCollider")) {
            if (child.activeSelf) {
                child.SetActive(false);
            }
        }
    }
}
