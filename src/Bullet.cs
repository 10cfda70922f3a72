/*
 * Moves a projectile along its own right axis every frame and, when it enters a 2D trigger, picks
 * a target by the collider's tag, damages it, and then deactivates itself. Most enemy targets are
 * found by climbing a fixed number of transform parents up from the hit collider to the object
 * that holds the controller. Shields and wooden boxes carry their component on the collider
 * itself. The player reference looked up in Start is read only in the shield branch, to check the
 * player's combat state.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {

    Animator anim;

    EnemyController enemyController;
    RangedEnemyController rangedEnemyController;

    BossEnemyController bossEnemyController;

    Player playerScript;

    /// <summary>
    /// Speed is in world units per second, because Update scales it by deltaTime; at 100 and 50 fps
    /// the bullet moves 100 × 0.02 = 2 units per frame.
    /// </summary>
    public float bulletSpeed = 100f;
    bool active = true;
    // Use this for initialization
    void Start () {
        anim = GetComponent<Animator>();
        // Start needs an object tagged Player that carries a Player component, because the shield
        // branch reads its combatState.
        playerScript = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
        
    }
	
	// Update is called once per frame
	void Update () {
		if(active){
            // transform.right is the bullet's local x axis, so a rotated bullet travels in the
            // direction it faces.
            transform.position += Time.deltaTime * bulletSpeed * transform.right;
        }
	}
    /// <summary>
    /// Tags are compared with exact, case-sensitive Equals. A collider whose tag matches no branch
    /// leaves the bullet active and still moving.
    /// </summary>
    void OnTriggerEnter2D(Collider2D collider){

        string tag = collider.gameObject.tag;
        GameObject enemyCol = collider.gameObject;
        if (tag.Equals("Enemy_head"))
        {
            // Head colliders sit three levels below the object that holds EnemyController, and
            // torso colliders sit two levels below. Changing the enemy prefab hierarchy breaks
            // these lookups.
            GameObject parent1 = enemyCol.transform.parent.gameObject;
            GameObject parent2 = parent1.transform.parent.gameObject;
            GameObject parent3 = parent2.transform.parent.gameObject;


            enemyController = parent3.GetComponent<EnemyController>();
            // Deals 25 damage and passes the collider's x and y, not the bullet's, as the hit
            // point.
            enemyController.PlayEnemyHurtAnimation(25, new Vector2(collider.gameObject.transform.position.x,collider.gameObject.transform.position.y));
            // Deactivating, rather than destroying, stops Update and hides the bullet.
            this.gameObject.SetActive(false);
        }
        else if (tag.Equals("Enemy_torso"))
        {

            GameObject enemyColParent = enemyCol.transform.parent.gameObject;
            GameObject parent = enemyColParent.transform.parent.gameObject;
            enemyController = parent.GetComponent<EnemyController>();
            enemyController.PlayEnemyHurtAnimation(25, new Vector2(collider.gameObject.transform.position.x, collider.gameObject.transform.position.y));
            this.gameObject.SetActive(false);

        }
        else if (tag.Equals("Enemy_shield"))
        {

            // Outside the gun combat state, every bullet takes 10 from the shield and reports its
            // own position as the hit point.
            if (playerScript.combatState != Player.CombatStates.gun)
            {
                GameObject shield = collider.gameObject;
                ZombieShieldController zombieShieldController = shield.GetComponent<ZombieShieldController>();
                zombieShieldController.DecreaseShieldHealth(10,this.transform.position);

                this.gameObject.SetActive(false);
            }
            else
            {
                // In the gun state, a bullet tagged CenterBullet is handled the same way as above.
                if (gameObject.tag.Equals("CenterBullet"))
                {
                    GameObject shield = collider.gameObject;
                    ZombieShieldController zombieShieldController = shield.GetComponent<ZombieShieldController>();
                    zombieShieldController.DecreaseShieldHealth(10, this.transform.position);

                    this.gameObject.SetActive(false);
                }
                else
                {
                    GameObject shield = collider.gameObject;
                    ZombieShieldController zombieShieldController = shield.GetComponent<ZombieShieldController>();
                    // Other gun-state bullets still take 10, but they pass their position only
                    // while the shield has more than 10 health. For example, at 15 the bullet
                    // position is passed, and at 10 the zero vector is passed.
                    if (zombieShieldController.shieldHealth > 10) {
                        zombieShieldController.DecreaseShieldHealth(10, this.transform.position);
                    }
                    else
                    {
                        zombieShieldController.DecreaseShieldHealth(10, new Vector3(0,0,0));
                    }

                    this.gameObject.SetActive(false);
                }
            }
            
           
        }
        else if (tag.Equals("EnemyBackCollider"))
        {

            // The back collider reports the bullet's position instead of the collider's. It is the
            // only enemy branch that checks for a null EnemyController before calling it.
            Vector3 bulletPosition = this.gameObject.transform.position;
            GameObject enemyColliderParent = enemyCol.transform.parent.gameObject;
            GameObject enemyColliderParentParent = enemyColliderParent.transform.parent.gameObject;
            enemyController = enemyColliderParentParent.GetComponent<EnemyController>();
            if (enemyController != null)
            {
                enemyController.PlayEnemyHurtAnimation(25, bulletPosition);
            }
            this.gameObject.SetActive(false);
        }
        else if (tag.Equals("Ground_tag"))
        {
            // Ground hits only remove the bullet.
            this.gameObject.SetActive(false);

        }
        //###################################ranged enemy collider#################
        else if (tag.Equals("Ranged_enemy_head"))
        {
            GameObject parent1 = enemyCol.transform.parent.gameObject;
            GameObject parent2 = parent1.transform.parent.gameObject;
            GameObject parent3 = parent2.transform.parent.gameObject;
            // Ranged enemies use the same depths as normal enemies: three parents up for the head
            // and two for the torso.
            rangedEnemyController = parent3.GetComponent<RangedEnemyController>();
            rangedEnemyController.PlayRangedEnemyHurtAnimation(25, new Vector2(collider.gameObject.transform.position.x, collider.gameObject.transform.position.y));
            this.gameObject.SetActive(false);
        }
        else if (tag.Equals("Ranged_enemy_torso"))
        {

            GameObject enemyColPareatnt = enemyCol.transform.parent.gameObject;
            GameObject parent = enemyColPareatnt.transform.parent.gameObject;
            rangedEnemyController = parent.GetComponent<RangedEnemyController>();
            rangedEnemyController.PlayRangedEnemyHurtAnimation(25, new Vector2(collider.gameObject.transform.position.x, collider.gameObject.transform.position.y));
            this.gameObject.SetActive(false);
        }
        else if(tag.Equals("Big_enemy_head")){
            GameObject parent1 = enemyCol.transform.parent.gameObject;
            GameObject parent2 = parent1.transform.parent.gameObject;
            GameObject parent3 = parent2.transform.parent.gameObject;
            // The boss head is three parents up and takes 1 damage. The torso and leg branches
            // below go two parents up and take 0.7 and 0.3.
            bossEnemyController = parent3.GetComponent<BossEnemyController>();

            bossEnemyController.ReduceEnemyHealth(1f, new Vector2(collider.gameObject.transform.position.x,
                                                                                      collider.gameObject.transform.position.y));
            this.gameObject.SetActive(false);
        }
        else if (tag.Equals("Big_enemy_torso"))
        {

            GameObject parent1 = enemyCol.transform.parent.gameObject;
            GameObject parent2 = parent1.transform.parent.gameObject;
            bossEnemyController = parent2.GetComponent<BossEnemyController>();

            bossEnemyController.ReduceEnemyHealth(0.7f, new Vector2(collider.gameObject.transform.position.x,
                                                                                             collider.gameObject.transform.position.y));

            this.gameObject.SetActive(false);

        }
        else if (tag.Equals("Big_enemy_leg"))
        {
            GameObject parent1 = enemyCol.transform.parent.gameObject;
            GameObject parent2 = parent1.transform.parent.gameObject;
            bossEnemyController = parent2.GetComponent<BossEnemyController>();

            bossEnemyController.ReduceEnemyHealth(0.3f, new Vector2(collider.gameObject.transform.position.x,
                                                                                             collider.gameObject.transform.position.y));
            this.gameObject.SetActive(false);
        }
        else if (tag.Equals("WoodenBox"))
        {

            // The WoodenBoxController sits on the hit object itself. It takes 25 damage at the
            // bullet's position.
            WoodenBoxController woodenBoxController = enemyCol.GetComponent<WoodenBoxController>();
            woodenBoxController.DamageWoodenBox(25f, transform.position);
            this.gameObject.SetActive(false);
        }
    }
}
