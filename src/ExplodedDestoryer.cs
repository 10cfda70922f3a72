/*
 * Puts the object's mesh on the Default sorting layer at order 15 and removes the object one
 * second after it starts.
 */
using UnityEngine;

public class ExplodedDestoryer : MonoBehaviour
{
    MeshRenderer meshRendrer;
    void Start()
    {
        meshRendrer = gameObject.GetComponent<MeshRenderer>();
        meshRendrer.sortingLayerName = "Default";
        meshRendrer.sortingOrder = 15;
        Destroy(gameObject, 1f);
        Invoke("DestroyThisObject", 1f);
    }

    void DestroyThisObject()
    {
        Destroy(gameObject);
    }
}
