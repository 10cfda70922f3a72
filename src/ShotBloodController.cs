/*
 * Removes its own GameObject 0.1 seconds after it starts, through a name-based Invoke.
 */
using UnityEngine;

public class ShotBloodController : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        Invoke("DestroyGameObject", 0.1f);
    }

    private void DestroyGameObject()
    {
        Destroy(gameObject);
    }
}
