/*
 * Drives a ranged enemy that stays between its bounds, turns to face the player and fires a bullet
 * prefab when the player is inside its zone. It takes damage with blood and a knock-back, and on
 * death fades its sprites before destroying its parent object. Each physics step, FixedUpdate
 * reads the shared game state and picks idle, attack or watch behaviour, while firing, hurt
 * recovery and fading are chained through timed Invoke calls. Start must run first, because it
 * caches the scene manager, the player, the clip lengths and the sprites.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class RangedEnemyController : MonoBehaviour
{

    public Transform pointA;
    public Transform pointB;
    public Transform playerEntrance;
    public float moveSpeed = 2f;

    public GameObject[] enemyBullets;
    public Transform swordBloodPosition;
    public Transform deathBloodPosition;
    public GameObject hurtBlood;
    public Transform firePosition;
    public Transform shotAnimPosition;

    public GameObject bulletShotObject;
    /// <summary>
    /// FixedUpdate's enemy behaviour runs only while this is false, and this class only ever
    /// assigns false to it.
    /// </summary>
    public bool canFire = true;
    public GameObject zombieSwordCollider;
    public GameObject shotAnimationObject;

    public Animator enemyAnimator;
    public GameObject zombieObject;

    public GameObject deathBlood;
    public bool isHurt;
    public bool isAttackingPosition;
    public bool isLeft;
    public ZombieShieldController shieldController;
    public List<GameObject> hurtBloodList;

    public GameObject enemyDieSoundObject;

    public Color color75;
    public Color color50;
    public Color color25;
    public Color color00;

    public bool isFiring;
    public bool isAttackAnimationRunning;

    private Quaternion flippedRotation = Quaternion.Euler(0, 180, 0);
    private Boolean reverse;
    /// <summary>
    /// Starts at 100, so two of the player's 50-damage hits kill, because the hurt method compares
    /// damage with the remaining value.
    /// </summary>
    private int enemyHealth = 100;
    private Boolean hitAnim;
    private Rigidbody2D body;
    private float hitMultiplier;
    float hurtPushSpeed = 1f;


    private Player playerController;

    private Vector2 movement;
    private GameObject playerObject;

    private GameObject enemyBullet;

    private bool isPlayerInEnemyArea;
    private float playerDistance = 3.8f;
    private bool tooClose;
    private bool isDead;

    private float hurtAnimTime;
    private float deadAnimTime;
    private SpriteRenderer[] zombieSprites;
    private List<SpriteRenderer> listZombieSprites;

    /// <summary>
    /// Counts DecreaseColor calls: calls 1 to 4 pick a fade color and call 5 destroys the enemy.
    /// </summary>
    private int colorCounter;


    /// <summary>
    /// Delay between starting the attack animation and spawning the bullet, set to a quarter of the
    /// death clip length.
    /// </summary>
    float fireTime;


    EnemyBulletController enemyBulletController;


    SceneManger sceneManager;

    void Start()
    {
        // Requires an object tagged SceneManager, whose game state FixedUpdate reads every step.
        GameObject sceneManagerObj = GameObject.FindGameObjectWithTag("SceneManager");
        sceneManager = sceneManagerObj.GetComponent<SceneManger>();

        this.body = GetComponent<Rigidbody2D>();
        // The player is looked up only while the game is running; otherwise playerObject and
        // playerController stay unset.
        if (!Constants.isGameOver)
        {
            this.playerObject = GameObject.FindGameObjectWithTag("Player");
            this.playerController = playerObject.GetComponent<Player>();
        }


        // First throws if the animator has no clip with this exact name, so clips named HurtRanged
        // and DieRanged must both exist.
        hurtAnimTime = enemyAnimator.runtimeAnimatorController.animationClips.First(x => x.name == "HurtRanged").length;
        deadAnimTime = enemyAnimator.runtimeAnimatorController.animationClips.First(x => x.name == "DieRanged").length;
        // Example: a 2-second death clip gives a 0.5-second fire delay.
        fireTime = deadAnimTime / 4;

        // Collected once here; DecreaseColor later tints these same renderers and skips any that
        // have been destroyed since.
        zombieSprites = gameObject.GetComponentsInChildren<SpriteRenderer>();
        listZombieSprites = zombieSprites.OfType<SpriteRenderer>().ToList();

    }

    void FixedUpdate()
    {

        // Enemy logic runs only during play; any other state falls to the else branch, which idles
        // the enemy.
        if (!Constants.isGameOver && sceneManager.gameState.Equals(SceneManger.GameStates.playing))
        {
            if (!isDead)
            {
                if (!canFire)
                {
                    this.checkPlayer();
                    // The player's position in this object's local space; a positive x counts as
                    // the player being on the right and sets the facing below.
                    Vector3 playerTransformPoint = transform.InverseTransformPoint(playerObject.transform.position);
                    // Idle branch: the player is outside the zone and the enemy is not hurt.
                    if (!isPlayerInEnemyArea && !isHurt && !canFire)
                    {
                        isAttackingPosition = false;
                        canFire = false;
                        // The idle flag acts as a guard, so these animator parameters are written
                        // once rather than every step.
                        if (!enemyAnimator.GetBool(Constants.ENEMY_IDLE_ANIM))
                        {
                            enemyAnimator.SetBool(Constants.ENEMEY_CAN_ATTACK_ANIM, isAttackingPosition);
                            enemyAnimator.SetFloat(Constants.ENEMY_MOVE_ANIM, 0f);

                            enemyAnimator.SetBool(Constants.ENEMY_IDLE_ANIM, true);
                        }
                        // Velocity is zeroed in both directions, so the enemy does not walk;
                        // reverse toggles only when the enemy already lies past pointA or pointB.
                        if (reverse)
                        {
                            isLeft = true;
                            body.velocity = new Vector2(0f, 0f);
                            if (transform.position.x < pointA.position.x)
                            {
                                reverse = false;
                            }
                        }
                        else
                        {
                            isLeft = false;
                            body.velocity = new Vector2(0f, 0f);
                            if (transform.position.x > pointB.position.x)
                            {
                                reverse = true;
                            }
                        }
                        // When hitAnim is set, it overrides the zero velocity with a push scaled
                        // by hitMultiplier.
                        if (hitAnim)
                        {
                            body.velocity = new Vector2(moveSpeed * -hitMultiplier, 0f);
                        }
                        // Flip turns the sprite to match the sign of the velocity, and at zero
                        // velocity it leaves the facing as it is.
                        this.Flip();
                    }
                    else if (isPlayerInEnemyArea && !isHurt && !isFiring)
                    {
                        // Attack branch: a shot starts only when no bullet from this enemy exists.
                        // Unity's == null is also true once the previous bullet is destroyed, so a
                        // new shot waits until the old one is gone.
                        if (this.enemyBullet == null)
                        {
                            canFire = false;
                            // isFiring blocks this branch until FireEnemyBullet runs, so at most
                            // one fire Invoke is pending at a time.
                            isFiring = true;
                            isAttackingPosition = true;
                            isAttackAnimationRunning = true;
                            enemyAnimator.SetBool(Constants.ENEMEY_CAN_ATTACK_ANIM, isAttackingPosition);
                            enemyAnimator.SetFloat(Constants.ENEMY_MOVE_ANIM, 0f);
                            Invoke("FireEnemyBullet", fireTime);
                        }
                        // Rotation 0 about the up axis faces right and 180 faces left, and isLeft
                        // records the choice for the knock-back direction.
                        if (playerTransformPoint.x > 0)
                        {
                            isLeft = false;
                            body.velocity = new Vector2(0f, 0f);
                            zombieObject.transform.localRotation = Quaternion.AngleAxis(0, Vector3.up);
                        }
                        else
                        {
                            isLeft = true;
                            body.velocity = new Vector2(0f, 0f);
                            zombieObject.transform.localRotation = Quaternion.AngleAxis(180, Vector3.up);
                        }
                    }
                    else if (!isAttackAnimationRunning)
                    {
                        // Watch branch: reached when neither branch above applies, for example
                        // while hurt, and only once the attack animation flag is cleared. It idles
                        // and keeps facing the player.
                        isAttackingPosition = false;
                        if (!enemyAnimator.GetBool(Constants.ENEMY_IDLE_ANIM))
                        {
                            enemyAnimator.SetBool(Constants.ENEMEY_CAN_ATTACK_ANIM, isAttackingPosition);
                            enemyAnimator.SetFloat(Constants.ENEMY_MOVE_ANIM, 0f);

                            enemyAnimator.SetBool(Constants.ENEMY_IDLE_ANIM, true);
                        }
                        if (playerTransformPoint.x > 0)
                        {
                            isLeft = false;
                            body.velocity = new Vector2(0f, 0f);
                            zombieObject.transform.localRotation = Quaternion.AngleAxis(0, Vector3.up);
                        }
                        else
                        {
                            isLeft = true;
                            body.velocity = new Vector2(0f, 0f);
                            zombieObject.transform.localRotation = Quaternion.AngleAxis(180, Vector3.up);
                        }
                    }

                }
            }
        }
        else
        {
            // Vertical velocity is kept, so gravity still acts while horizontal movement stops.
            body.velocity = new Vector2(0f, body.velocity.y);
            isAttackingPosition = false;
            // The game-over flag makes this block run only once, and the block also clears the
            // dead and attack animator states.
            if (!enemyAnimator.GetBool(Constants.ENEMY_GAME_OVER))
            {
                enemyAnimator.SetBool(Constants.ENEMY_IDLE_ANIM, true);
                enemyAnimator.SetFloat(Constants.ENEMY_MOVE_ANIM, 0f);

                enemyAnimator.SetBool(Constants.ENEMY_GAME_OVER, true);

                enemyAnimator.SetBool(Constants.ENEMY_DEAD_ANIM, false);
                enemyAnimator.SetBool(Constants.ENEMEY_CAN_ATTACK_ANIM, false);
            }
        }

        // Runs in every state: the enemy's sword collider is enabled only while the player's
        // combat state is melee.
        if (playerController.combatState == Player.CombatStates.melee)
        {
            if (!zombieSwordCollider.activeSelf)
            {
                zombieSwordCollider.SetActive(true);
            }
        }
        else
        {
            if (zombieSwordCollider.activeSelf)
            {
                zombieSwordCollider.SetActive(false);
            }
        }

    }


    /// <summary>
    /// Invoked fireTime after an attack starts. It ends the attack animation, spawns the bullet and
    /// clears isFiring so the next shot can be considered.
    /// </summary>
    void FireEnemyBullet()
    {
        String enemyObjName = gameObject.name;
        enemyAnimator.SetBool(Constants.ENEMEY_CAN_ATTACK_ANIM, false);
        // The prefab is chosen by the first of the digits 1 to 5, checked in that order, found in
        // the object name: 1 uses index 0, 2 uses index 1, and 3 to 5 share index 2. A name with
        // none of these digits spawns nothing and leaves the previous bullet reference in place.
        if (enemyObjName.Contains("1"))
        {
            GameObject bullet = enemyBullets[0];
            // The bullet takes the enemy body's rotation, so it faces the same way the enemy does.
            this.enemyBullet = Instantiate(bullet, firePosition.position, zombieObject.transform.rotation);
            this.isAttackAnimationRunning = false;
        }
        else if (enemyObjName.Contains("2"))
        {
            GameObject bullet = enemyBullets[1];
            this.enemyBullet = Instantiate(bullet, firePosition.position, zombieObject.transform.rotation);
            this.isAttackAnimationRunning = false;
        }
        else if (enemyObjName.Contains("3"))
        {
            GameObject bullet = enemyBullets[2];
            this.enemyBullet = Instantiate(bullet, firePosition.position, zombieObject.transform.rotation);
            this.isAttackAnimationRunning = false;
        }
        else if (enemyObjName.Contains("4"))
        {
            GameObject bullet = enemyBullets[2];
            this.enemyBullet = Instantiate(bullet, firePosition.position, zombieObject.transform.rotation);
            this.isAttackAnimationRunning = false;
        }
        else if (enemyObjName.Contains("5"))
        {
            GameObject bullet = enemyBullets[2];
            this.enemyBullet = Instantiate(bullet, firePosition.position, zombieObject.transform.rotation);
            this.isAttackAnimationRunning = false;
        }
        this.isFiring = false;
        enemyBulletController = enemyBullet.GetComponent<EnemyBulletController>();
    }

    /// <summary>
    /// True only when a bullet was assigned and has since been destroyed: Unity's overloaded ==
    /// reports a destroyed object as null, while ReferenceEquals sees that the C# reference is
    /// still held. It is false before any shot and while the bullet exists.
    /// </summary>
    public Boolean IsDestroyed()
    {
        return enemyBullet == null && !ReferenceEquals(enemyBullet, null);
    }


    private void checkPlayer()
    {
        // The zone lies strictly between playerEntrance and pointB on the x axis; pointA plays no
        // part and the player's height is ignored.
        Boolean playerInZone = (playerObject.transform.position.x > this.playerEntrance.position.x) &&
            playerObject.transform.position.x < this.pointB.position.x;
        if (playerInZone)
        {
            isPlayerInEnemyArea = true;
        }
        else
        {
            isPlayerInEnemyArea = false;
        }
    }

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

    /// <summary>
    /// Applies a hit by spawning blood, then either knocks the enemy back into a hurt state or,
    /// when damage reaches the remaining health, starts its death. Calls after death are ignored.
    /// </summary>
    public void PlayRangedEnemyHurtAnimation(int damage, Vector2 point)
    {
        if (!isDead)
        {
            // The integer Range excludes its maximum, so rnd is 1 or 2, which gives one or two
            // blood effects.
            int rnd = UnityEngine.Random.Range(1, 3);
            Vector3 bloodPoint;
            // A point with x equal to 0, as the player's attack and ReduceEnemyHealth pass,
            // selects the sword blood position; a real hit at x 0 does the same.
            if (point.x != 0)
            {
                bloodPoint = new Vector3(point.x, point.y, 0);
            }
            else
            {
                bloodPoint = swordBloodPosition.position;
            }
            switch (rnd)
            {
                case 1:
                    Instantiate(hurtBlood, bloodPoint, Quaternion.identity);
                    break;
                case 2:
                    Instantiate(hurtBlood, bloodPoint, Quaternion.identity);
                    Instantiate(hurtBlood, bloodPoint, Quaternion.identity);
                    break;
                case 3:
                    Instantiate(hurtBlood, bloodPoint, Quaternion.identity);
                    Instantiate(hurtBlood, bloodPoint, Quaternion.identity);
                    Instantiate(hurtBlood, bloodPoint, Quaternion.identity);
                    break;

            }

            // Damage equal to the remaining health kills: with 100 health, a 50 hit leaves 50, and
            // a second 50 is not less than 50, so it triggers death. Health is reduced only on the
            // survive path.
            if (damage < this.enemyHealth)
            {
                isHurt = true;
                // The push goes opposite to the facing, so an enemy facing left is pushed toward
                // +x.
                if (isLeft)
                {
                    body.velocity = new Vector2(hurtPushSpeed, 0);
                }
                else
                {
                    body.velocity = new Vector2(-hurtPushSpeed, 0);
                }
                enemyAnimator.SetBool(Constants.ENEMY_HURT_ANIM, true);
                enemyAnimator.SetBool(Constants.ENEMEY_CAN_ATTACK_ANIM, false);
                isAttackingPosition = false;
                // Until RemoveHurtAnim runs after the hurt clip's length, isHurt keeps FixedUpdate
                // out of the idle and attack branches.
                Invoke("RemoveHurtAnim", hurtAnimTime);
                this.enemyHealth -= damage;
            }
            else
            {
                isDead = true;

                if (isLeft)
                {
                    body.velocity = new Vector2(hurtPushSpeed, 0);
                }
                else
                {
                    body.velocity = new Vector2(-hurtPushSpeed, 0);
                }

                isAttackingPosition = false;

                enemyAnimator.SetBool(Constants.ENEMY_HURT_ANIM, false);
                enemyAnimator.SetBool(Constants.ENEMEY_CAN_ATTACK_ANIM, false);
                enemyAnimator.SetBool(Constants.ENEMY_DEAD_ANIM, true);
                sceneManager.IncreaseEnemies();
                // Fading starts only after the death clip has played.
                Invoke("DecreaseColor", deadAnimTime);
                Instantiate(enemyDieSoundObject, transform.position, Quaternion.identity);
                removeAllCollider();

            }

        }
    }

    void removeAllCollider()
    {
        // Freezing position and rotation pins the body where it is.
        this.body.constraints = RigidbodyConstraints2D.FreezeRotation | RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezePositionY;
        // Includes colliders on child objects; as triggers they stop blocking other bodies but
        // still report trigger events.
        Collider2D[] colliderArray = gameObject.GetComponentsInChildren<Collider2D>();
        foreach (Collider2D collider in colliderArray)
        {
            collider.isTrigger = true;
        }
    }

    /// <summary>
    /// Resets both the flag that FixedUpdate checks and the animator's hurt state.
    /// </summary>
    public void RemoveHurtAnim()
    {
        this.isHurt = false;
        enemyAnimator.SetBool(Constants.ENEMY_HURT_ANIM, false);
    }

    /// <summary>
    /// Destroys the parent, and with it this object and its siblings. Deactivating first hides it
    /// at once, because Destroy takes effect at the end of the frame.
    /// </summary>
    public void DestroyEnemy()
    {
        GameObject parent = gameObject.transform.parent.gameObject;
        parent.SetActive(false);
        Destroy(parent);
    }

    /// <summary>
    /// Damage entry point for callers that have no hit position.
    /// </summary>
    public void ReduceEnemyHealth(int hurt)
    {
        PlayRangedEnemyHurtAnimation(hurt, new Vector2(0, 0));
    }

    /// <summary>
    /// Self-repeating fade, first called deadAnimTime after death and then every 0.2 s. Calls 1 to
    /// 4 tint every sprite through color75, color50, color25 and color00, and call 5 destroys the
    /// enemy 0.8 s after the first call.
    /// </summary>
    public void DecreaseColor()
    {
        colorCounter += 1;
        if (colorCounter < 5)
        {
            if (colorCounter == 1)
            {
                foreach (SpriteRenderer sprite in listZombieSprites)
                {
                    if (sprite != null)
                    {
                        // Reading material gives each renderer its own material instance, so only
                        // this enemy's sprites change color.
                        sprite.material.SetColor("_Color", color75);
                    }
                }
            }
            else if (colorCounter == 2)
            {
                foreach (SpriteRenderer sprite in listZombieSprites)
                {
                    if (sprite != null)
                    {
                        sprite.material.SetColor("_Color", color50);
                    }
                }
            }
            else if (colorCounter == 3)
            {
                foreach (SpriteRenderer sprite in listZombieSprites)
                {
                    if (sprite != null)
                    {
                        sprite.material.SetColor("_Color", color25);
                    }
                }
            }
            else if (colorCounter == 4)
            {
                foreach (SpriteRenderer sprite in listZombieSprites)
                {
                    if (sprite != null)
                    {
                        sprite.material.SetColor("_Color", color00);
                    }
                }
            }
        }
        else
        {
            this.DestroyEnemy();
            this.CancelInvoke();
        }

        Invoke("DecreaseColor", 0.2f);
    }

}
