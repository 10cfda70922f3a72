/*
 * Public coin and enemy counts with no behaviour of their own.
 */
using UnityEngine;

public class EnvoirentmentController : MonoBehaviour
{
    public int coinsNumber;
    public int enemiesNumber;
}
