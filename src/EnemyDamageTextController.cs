/*
 * Damage text that removes itself 0.3 s after spawning while moving up to 0.1 units per frame, not
 * scaled by time, toward a point 14 units above its spawn.
 */
using UnityEngine;

public class EnemyDamageTextController : MonoBehaviour
{
    Vector3 targetPosition;
    float speed = 0.1f;
    void Start()
    {
        Invoke("DestroyThisObject", 0.3f);
        targetPosition = new Vector3(transform.position.x, transform.position.y + 14, 0);
    }

    // Update is called once per frame
    void Update()
    {
        transform.position = Vector3.MoveTowards(transform.position, targetPosition, speed);
    }

    void DestroyThisObject()
    {
        Destroy(gameObject);
    }
}
