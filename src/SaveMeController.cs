/*
 * Holds one Image reference and defines no behaviour.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class SaveMeController : MonoBehaviour
{

    public Image watchImage;
}
