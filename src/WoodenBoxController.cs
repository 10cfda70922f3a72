/*
 * A breakable box with 100 health that freezes once it touches ground. When damage brings its
 * health to zero or below, it bursts into explosions and coins. Hits that do not break it only
 * spawn an impact effect at the hit position.
 */
using System;
using UnityEngine;

public class WoodenBoxController : MonoBehaviour
{

    float health = 100f;
    public GameObject smallExplosion, woodExplosion,coinObject,bulletImpactEffect;
    SceneManger sceneManger;
    bool isTriggered;
    // Use this for initialization
    void Start()
    {
        sceneManger = GameObject.FindWithTag("SceneManager").GetComponent<SceneManger>();
    }

    private void OnCollisionEnter2D(Collision2D coll) {
        string tagName = coll.gameObject.tag;
        if (tagName.Equals("Ground_tag")) {
            // FreezeAll stops all movement and rotation after landing.
            GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;

        }
    }

    public void DamageWoodenBox(float damage, Vector3 position)
    { 
        // Example: two 60-damage hits leave 40 health and an impact effect, then -20, which breaks
        // the box.
        health = health - damage;
        if(health <=0)
        {
            Instantiate(smallExplosion, transform.position, Quaternion.identity);
            Instantiate(woodExplosion, transform.position, Quaternion.identity);

            // Integer Random.Range excludes its upper bound, so 5 to 9 coins; the level count
            // rises by the same number that is spawned.
            int coinsNumber = UnityEngine.Random.Range(5, 10);
            sceneManger.IncreaseLevelCoins(coinsNumber);
            for (int i = 0; i < coinsNumber; i++)
            {

                GameObject coin = Instantiate(coinObject, transform.position, Quaternion.identity);
                coin.GetComponent<Rigidbody2D>().isKinematic = false;
                coin.GetComponent<Rigidbody2D>().gravityScale = 2f;
            }

            Destroy(gameObject);
        }
        else
        {
        Instantiate(bulletImpactEffect, position, Quaternion.identity);
        }
    }
}
