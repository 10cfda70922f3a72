using System.Collections.Generic;
using System.Linq;
using UnityEngine;

//Zombie boss mange the movement and the attacking part of the zombie boss
public class BossEnemyController : MonoBehaviour
{

    public float moveSpeed = 2f;//movement speed
    public GameObject waveParticles, zombieSwordCollider;//wave particle for adding effects to when movemnet happend and zombie sword collider for attacking player
    public Transform pointA, pointB, playerEntrance, wavePartcilesPosition, swordBloodPosition, deathBloodPosition;// pointA and pointB  for creation a movement of zombie for patroling, playerEntrance act as a allowance border for identifying player is in the zombie args. Positions are the blood flood splition spots
    public Animator enemyAnimator;//Zombie animation
    public bool isHurt, isAttackingPosition, isLeft;//safe check booleans
    public GameObject zombieObject, hurtBlood, deathBlood;//hurtblood is the particle event for additino blood effect and deathblood is the particle event for the death blood effect
    public List<GameObject> hurtBloodList;// all the model list
    public bool canFire = true;//safety check for firing
    private bool reverse;//identifies the path on patroling
    private float hitMultiplier;//helping calculation variable on attack
    private bool hitAnim;//safety check for animaiton
    public BoxCollider2D swordCollider;//zombie sword colider
    public TrailRenderer swordTrail;//zombie sword trail
    private Rigidbody2D body;//zombie body
    private Player playerController;//getting the player controller variable for acces the player functions and scripts
    private Vector2 movement;//movement vector reference variables
    private Quaternion flippedRotation = Quaternion.Euler(0, 180, 0);//zombie prefab rotation variable
    public Color color75, color50, color25, color00;//death animation game object color increate on this allocation variable
    private GameObject playerObject;//player itself
    private bool isPlayerInEnemyArea, tooClose;//safety checks
    private int enemyHealth = 100;//safet check while enemy is attacking
    private bool isDead;//identify the zombie is dead, else is player is not visisble to zombie the state of the zombie is set to dead, zomebie life is zero now happen in bullet tree script
    private float hurtAnimTime, deadAnimTime, hurtPushSpeed = 2f, playerDistance = 8;//identify the hurt and death aniamation loop time
    private SpriteRenderer[] zombieSprites;//zombie color incrementation variable list for changing color on death animation play until full transparent
    private List<SpriteRenderer> listZombieSprites;//zombie color incrementation variable list for changing color on death animation play until full transparent to convert from array into a list
    private int colorCounter;//incremnets the color animation loop
    public bool isFiring, isAttackAnimationRunning; //boolean safety check for melee attacks
    private float bulletCount;//this is for melee zombie to react to hit by the player
    // Use this for initialization


    //move the zombie with the charactersitics stated
    void Start()
    {
        // Fetched before the game-over check because the game-over branch of FixedUpdate also sets
        // velocity on this body.
        body = GetComponent<Rigidbody2D>(); //initilize the zombie body
        if (!Constants.isGameOver)
        {

            // Skipped when the game is already over; playerController is read only inside the
            // not-game-over branch of FixedUpdate.
            playerObject = GameObject.FindGameObjectWithTag("Player");//init the player
            playerController = playerObject.GetComponent<Player>();//init the players controller variable
        }

        //animation lip
        hurtAnimTime = enemyAnimator.runtimeAnimatorController.animationClips.First(x => x.name == "HurtHulk").length;//find the animation lip of the zombie icarren and save it in a hurt aniamtion veriable
        deadAnimTime = enemyAnimator.runtimeAnimatorController.animationClips.First(x => x.name == "DieHulk").length;//find the animation lip of the zombie icarren and save it in a dead  aniamtion veriable
        // Collected once, so renderers added later are never faded. Without an argument,
        // GetComponentsInChildren skips inactive children.
        zombieSprites = this.gameObject.GetComponentsInChildren<SpriteRenderer>();//zombie dead object assigning in type of arrayS
        listZombieSprites = zombieSprites.OfType<SpriteRenderer>().ToList();//covert into a list from the array

    }

    void FixedUpdate()
    {
        if (!Constants.isGameOver)
        {
            //movement
            if (!isDead)
            {
                checkPlayer(); // get player on the enemy arm


					// While the player is knocked down or getting up, the boss stops and disarms
					// instead of chasing or attacking.
					if (playerController.currentState != Player.PlayerStates.bigHit 
						&& playerController.currentState != Player.PlayerStates.getUp )
					{


						// The sign of direction.x chooses the facing. Only zombieObject is
						// rotated, so this transform's local axes do not change when the boss
						// turns.
						Vector3 direction = transform.InverseTransformPoint (playerObject.transform.position);//direction vector to check the position of the player compare to the zombie
						float dist = Vector3.Distance (playerObject.transform.position, transform.position);//get the distance between the zombie and the player

						//Free Patroling
						if (dist > playerDistance && !isPlayerInEnemyArea && !isHurt) {//when the player is out of the visble area this makes the zombie patrol
							swordCollider.enabled = false;
							swordTrail.enabled = false;
							isAttackingPosition = false;
							enemyAnimator.SetBool (Constants.ENEMEY_CAN_ATTACK_ANIM, isAttackingPosition);
							enemyAnimator.SetBool (Constants.ENEMEY_CAN_ATTACK_ANIM, false);
							enemyAnimator.SetFloat (Constants.ENEMY_MOVE_ANIM, 0.2f);
							// Bounces between pointA on the left and pointB on the right. It turns
							// only after crossing a point, so it overshoots by up to one physics
							// step.
							if (reverse) {
								isLeft = true;
								body.velocity = new Vector2 (-moveSpeed, 0);
								if (transform.position.x < pointA.position.x) {
									reverse = false;

								}
							} else {
								isLeft = false;
								body.velocity = new Vector2 (moveSpeed, 0);
								if (transform.position.x > pointB.position.x) {
									reverse = true;

								}
							}
							if (hitAnim) {
								body.velocity = new Vector2 (moveSpeed * -hitMultiplier, 0);
							}
							// Called after the velocity is set so the facing matches the final
							// velocity; a zero velocity keeps the last facing.
							Flip ();


						} else if (isPlayerInEnemyArea && dist > playerDistance && !isHurt )//when the player in the visble area but not on the attack area this makes the zombie walk a go player
						{
							swordCollider.enabled = false;
							swordTrail.enabled = false;
							isAttackingPosition = false;
							enemyAnimator.SetBool (Constants.ENEMEY_CAN_ATTACK_ANIM, isAttackingPosition);
							enemyAnimator.SetFloat (Constants.ENEMY_MOVE_ANIM, 0.2f);
							if (direction.x > 0.0f) {
								isLeft = false;
								body.velocity = new Vector2 (moveSpeed, 0);
								zombieObject.transform.localRotation = Quaternion.AngleAxis (0, Vector3.up);
							} else {
								isLeft = true;
								body.velocity = new Vector2 (-moveSpeed, 0);
								zombieObject.transform.localRotation = Quaternion.AngleAxis (180, Vector3.up);
							}

						} else if (!isHurt)//condisiton where the player is on the attack range, in which the palyer and the zombie is in the danger for sword attack
						{
							swordCollider.enabled = true;
							swordTrail.enabled = true;
							if (direction.x > 0.0f) {
								isLeft = false;
								zombieObject.transform.localRotation = Quaternion.AngleAxis (0, Vector3.up);
							} else {
								isLeft = true;
								zombieObject.transform.localRotation = Quaternion.AngleAxis (180, Vector3.up);
							}
							// Keeps the vertical velocity so gravity still acts while horizontal
							// motion stops.
							body.velocity = new Vector2 (0, body.velocity.y);
							isAttackingPosition = true;
							enemyAnimator.SetBool (Constants.ENEMEY_CAN_ATTACK_ANIM, isAttackingPosition);
							enemyAnimator.SetFloat (Constants.ENEMY_MOVE_ANIM, 0f);

						}
					}
					else
					{
						Debug.Log ("Enter in else");
						body.velocity = new Vector2 (0, body.velocity.y);
						isAttackingPosition = false;
						swordTrail.enabled = false;
						swordCollider.enabled = false;
						enemyAnimator.SetBool (Constants.ENEMY_IDLE_ANIM, true);
						enemyAnimator.SetFloat (Constants.ENEMY_MOVE_ANIM, 0f);
						enemyAnimator.SetBool (Constants.ENEMY_DEAD_ANIM, false);
						enemyAnimator.SetBool (Constants.ENEMEY_CAN_ATTACK_ANIM, false);
					}

            }

			// Runs even while dead. The boss's sword object is active only while the player is in
			// melee mode, and SetActive is called only when the state changes.
			if (playerController.combatState == Player.CombatStates.melee 
				&& !zombieSwordCollider.activeSelf) {
				zombieSwordCollider.SetActive (true);
			} else if(playerController.combatState != Player.CombatStates.melee 
				&& zombieSwordCollider.activeSelf) {
				zombieSwordCollider.SetActive (false);
			}

        }

        else//if the game over
        {
            // The y velocity is kept so a boss in mid-air still falls.
            body.velocity = new Vector2(0, body.velocity.y);//stop the player movement
            isAttackingPosition = false;
            enemyAnimator.SetBool(Constants.ENEMY_IDLE_ANIM, true);
            enemyAnimator.SetFloat(Constants.ENEMY_MOVE_ANIM, 0f);
            enemyAnimator.SetBool(Constants.ENEMY_GAME_OVER, true);
            enemyAnimator.SetBool(Constants.ENEMY_DEAD_ANIM, false);
            enemyAnimator.SetBool(Constants.ENEMEY_CAN_ATTACK_ANIM, false);
        }
       
    }



    //get player position to compare with particular location
    private void checkPlayer()
    {
        // Both bounds are strict, so a player exactly at playerEntrance.x or pointB.x counts as
        // outside.
        if (playerObject.transform.position.x > playerEntrance.position.x && playerObject.transform.position.x < pointB.position.x)  //get player the in enemy area always
        {
            isPlayerInEnemyArea = true;
        }
        else
        {
            isPlayerInEnemyArea = false;
        }
    }

    //manage flipping the zombie object as per required
    private void Flip()
    {
        if (!hitAnim)
        {
            if (body.velocity.x > 0)
            {

                zombieObject.transform.localRotation = Quaternion.AngleAxis(0, Vector3.up);
            }
            else if (body.velocity.x < 0)
            {
                zombieObject.transform.localRotation = Quaternion.AngleAxis(180, Vector3.up);
            }
        }

    }


    //reduce the count of the enemy health on the gun shooting
    public void ReduceEnemyHealth(float bulletHitCount, Vector2 point)
    {
        // The integer Random.Range excludes its maximum, so bloodAmount is 1..6 and only 1..3 spawn
        // blood. Together with bloodchance (0..3, sprays only on 2), a hit averages 0.25 hurtBlood
        // instances.
        int bloodAmount = Random.Range(1, 7);
        Vector3 hitPoint;

        //set the location randomly
        if (point.x != 0)
            hitPoint = new Vector3(point.x, point.y, 0);
        else
            hitPoint = swordBloodPosition.position;

        int bloodchance = Random.Range(0, 4);

        if (bloodchance == 2)
        {
            switch (bloodAmount)
            {
                case 1:
                    Instantiate(hurtBlood, hitPoint, Quaternion.identity);
                    break;
                case 2:
                    Instantiate(hurtBlood, hitPoint, Quaternion.identity);
                    Instantiate(hurtBlood, hitPoint, Quaternion.identity);
                    break;
                case 3:
                    Instantiate(hurtBlood, hitPoint, Quaternion.identity);
                    Instantiate(hurtBlood, hitPoint, Quaternion.identity);
                    Instantiate(hurtBlood, hitPoint, Quaternion.identity);
                    break;
                default:
                    break;
            }
        }
      

        // For non-melee hits, an extra blood model is parented to the boss so it moves with it. It
        // is offset 1.3 units left when facing left and 2 units right otherwise.
        if (playerController.combatState != Player.CombatStates.melee)
        { 
            int bloodIndex = Random.Range(0, hurtBloodList.Count());
            if (isLeft)
            {
                GameObject blood = Instantiate(hurtBloodList[bloodIndex], new Vector3(hitPoint.x - 1.3f, hitPoint.y, hitPoint.z), Quaternion.identity);
                blood.transform.parent = this.gameObject.transform;
                blood.transform.localRotation = Quaternion.AngleAxis(180, Vector3.up);
            }
            else
            {
                GameObject blood = Instantiate(hurtBloodList[bloodIndex], new Vector3(hitPoint.x + 2, hitPoint.y, hitPoint.z), Quaternion.identity);
                blood.transform.parent = this.gameObject.transform;
                blood.transform.localRotation = Quaternion.AngleAxis(0, Vector3.up);
            }
        }

        // Hit values add up until the total exceeds 10. Then one 10-point hurt is applied and the
        // total resets, dropping the excess. Four hits of 3 give 3, 6, 9, 12, and only the fourth
        // triggers.
        bulletCount = bulletHitCount + bulletCount;

        if (bulletCount > 10f)
        {
            PlayerEnemyHurtAnimation(10);
            bulletCount = 0;
        }

     }

    //check the health of the zombie against the bullet hit
    public void PlayerEnemyHurtAnimation(int damage)
    {
        if (!isDead)
        {
            // With 100 health and 10 per hurt, nine hurts leave 10. On the tenth, 10 < 10 is
            // false, so the boss dies.
            if (damage < enemyHealth)
            {
                isHurt = true;
                // The knockback pushes away from the facing: a boss facing left is pushed right.
                if (isLeft)
                    body.velocity = new Vector2(hurtPushSpeed, 0);
                else
                    body.velocity = new Vector2(-hurtPushSpeed, 0);
                enemyAnimator.SetBool(Constants.ENEMY_HURT_ANIM, true);
                enemyAnimator.SetBool(Constants.ENEMEY_CAN_ATTACK_ANIM, false);
                isAttackingPosition = false;
                // isHurt blocks every movement branch in FixedUpdate until the hurt clip's length
                // has passed.
                Invoke("RemoveHurtAnim", hurtAnimTime);
                enemyHealth -= damage;
            }
            else
            {
                // isDead stops all AI movement in FixedUpdate. The fade starts only after the
                // death clip's length has passed.
                isDead = true;
                if (isLeft)
                    body.velocity = new Vector2(hurtPushSpeed, 0);
                else
                    body.velocity = new Vector2(-hurtPushSpeed, 0);
                isAttackingPosition = false;
                enemyAnimator.SetBool(Constants.ENEMY_HURT_ANIM, false);
                enemyAnimator.SetBool(Constants.ENEMEY_CAN_ATTACK_ANIM, false);
                enemyAnimator.SetBool(Constants.ENEMY_DEAD_ANIM, true);
                Invoke("DecreaseColor", deadAnimTime);
                removeAllCollider();
            }
        }
    
    }


    //go through all collider on death
    private void removeAllCollider()
    {
        Collider2D[] allCollider =  this.gameObject.GetComponentsInChildren<Collider2D>();// get all collider
		for (int i = 0; i < allCollider.Length; i++) {
			allCollider[i].enabled = false;
		}
    }

    //removing the hurt animation animation setting
    public void RemoveHurtAnim()
    {

        isHurt = false;
        enemyAnimator.SetBool(Constants.ENEMY_HURT_ANIM, false);
    }

    //destroy boss on death animation completion and it is being called via event
	public void DestroyEnemy()
	{     
        // Requires a parent. The whole parent hierarchy is removed. SetActive(false) hides it at
        // once, because Destroy takes effect only at the end of the frame.
        GameObject parent = this.gameObject.transform.parent.gameObject;
        parent.SetActive(false);
        Destroy(parent); //remove the boss from the game itself

    }

    public void ReduceEnemyHealth(int hurt)
    {
        PlayerEnemyHurtAnimation(hurt);
    }

    //this method mange the color decrement of every zombie after the death animation
    public void DecreaseColor()
    {
        // Calls 1 to 4 apply color75, color50, color25 and color00, 0.2 s apart. The fifth call
        // destroys the boss, 0.8 s after the first fade step.
        colorCounter += 1;
        if (colorCounter < 5)
        {
            if (colorCounter == 1)
            {

                //decrement the color and create the dead fade effect
                foreach (SpriteRenderer zombieSprite in listZombieSprites)
                {
                    // Renderers destroyed since Start compare equal to null and are skipped.
                    if (zombieSprite != null)
                    {

                        // Reading .material gives each renderer its own material copy, so only
                        // this boss fades. The shader must expose a _Color property.
                        zombieSprite.material.SetColor("_Color", color75);
                    }

                }
            }
            else if (colorCounter == 2)
            {
                foreach (SpriteRenderer zombieSprite in listZombieSprites)
                {
                    if (zombieSprite != null)
                    {

                        zombieSprite.material.SetColor("_Color", color50);
                    }

                }
            }
            else if (colorCounter == 3)
            {
                foreach (SpriteRenderer zombieSprite in listZombieSprites)
                {
                    if (zombieSprite != null)
                    {

                        zombieSprite.material.SetColor("_Color", color25);
                    }

                }
            }
            else if (colorCounter == 4)
            {
                foreach (SpriteRenderer zombieSprite in listZombieSprites)
                {
                    if (zombieSprite != null)
                    {

                        zombieSprite.material.SetColor("_Color", color00);
                    }

                }
            }
        }
        else
        { 
            //destroy the object
            DestroyEnemy();
            //cancel the invoke
            CancelInvoke();
        }

        //invoke the event for color change
        Invoke("DecreaseColor", 0.2f);

    }

}
