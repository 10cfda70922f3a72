using UnityEngine;

/// <summary>
/// A zombie's shield: bullets wear its health down and at 0 it is gone.
/// </summary>
public class ZombieShieldController : MonoBehaviour
{
    public int shieldHealth = 100;
    public GameObject bulletImpactEffect;

    public void DecreaseShieldHealth(int damage, Vector3 position)
    {
        shieldHealth -= damage;

        // A hit reported at the origin shows no impact effect.
        if (position != Vector3.zero)
        {
            Instantiate(bulletImpactEffect, position, Quaternion.identity);
        }

        if (shieldHealth <= 0)
        {
            gameObject.SetActive(false);
        }
    }
}
