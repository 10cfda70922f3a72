/*
 * Spawns a copy of the prefab at coinGenerator's position every 0.25 seconds, starting right after
 * Start, and parents each copy under this object. It stops rescheduling once coinGenerator is
 * unassigned or destroyed.
 */
using UnityEngine;

public class CircleShapeCreator : MonoBehaviour {

    public GameObject prefab;
    public GameObject coinGenerator;

    void Start()
    {
        Invoke("GenerateCoins", 0.0f);
    }

    void GenerateCoins()
    {
        if (coinGenerator != null)
        {
            var instance = Instantiate(prefab, coinGenerator.transform.position, Quaternion.identity);
            instance.gameObject.transform.parent = gameObject.transform;
            Invoke("GenerateCoins", 0.25f);
        }
        else
        {
            CancelInvoke("GenerateCoins");
        }
    }
}
