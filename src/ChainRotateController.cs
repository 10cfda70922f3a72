/*
 * Spins the object about z by 6 × rotationsPerMinute degrees per second, which is exactly that
 * many turns a minute. The direction reverses when isLeft is set.
 */
using UnityEngine;

public class ChainRotateController : MonoBehaviour {

    public float rotationsPerMinute = 6.0f;
    public bool isLeft;
    // Update is called once per frame
    void Update()
    {
        if (!isLeft)
        {
            transform.Rotate(0, 0, 6.0f*rotationsPerMinute * Time.deltaTime);
        }
        else
        {
            transform.Rotate(0, 0, -6.0f*rotationsPerMinute * Time.deltaTime);
        }

    }
}
