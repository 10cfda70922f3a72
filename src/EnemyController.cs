/*
 * Runs one enemy through patrol, chase, attack, hurt and death. Each physics tick it walks between
 * pointA and pointB until the player stands between playerEntrance and pointB. It then walks
 * toward the player, and stops to attack within playerDistance. Damage arrives through
 * PlayEnemyHurtAnimation, which sets isHurt or isDead, pushes the body back and schedules
 * RemoveHurtAnim or the DecreaseColor fade with Invoke; FixedUpdate reads those flags to stop
 * steering. The same tick switches the zombie's sword collider on and off to follow the player's
 * melee state.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class EnemyController : MonoBehaviour
{
    public Transform pointA;
    public Transform pointB;
    public Transform playerEntrance;
    public Transform swordBloodPosition;
    public Transform deathBloodPosition;
    public GameObject hurtBlood;
    public GameObject zombieSwordCollider;
    public Animator enemyAnimator;
    public GameObject zombieObject;
    public GameObject deathBlood;
    public float moveSpeed = 2f;
    private Quaternion flippedRotation = Quaternion.Euler(0, 180, 0);
    public bool isHurt;
    public bool isAttackingPosition;
    /// <summary>
    /// True while the patrol walks toward pointA in negative x; it is flipped at each end of the
    /// patrol.
    /// </summary>
    bool reverse;
    public bool isLeft;
    Rigidbody2D body;
    Player playerController;
    float hitMultiplier;
    bool hitAnim;
    Vector2 movement;
    GameObject playerObject;
    bool isPlayerInEnemyArea;
    /// <summary>
    /// Stop-and-attack range in world units; Defensive enemies raise it to 4 in Start.
    /// </summary>
    public float playerDistance = 3.8f;
    bool tooClose;
    /// <summary>
    /// Hit points; a single hit equal to or above what remains kills instead of hurting.
    /// </summary>
    int enemyHealth = 100;
    float hurtPushSpeed = 15;
    public ZombieShieldController shieldController;
    /// <summary>
    /// Lengths of the hurt and death clips, used as the Invoke delays for RemoveHurtAnim and for
    /// the first DecreaseColor call.
    /// </summary>
    float hurtAnimTime, deadAnimTime;
    public List<GameObject> hurtBloodList;
    public GameObject damagedText;
    public GameObject enemyDieAudioObject;
    public bool isDead;
    SpriteRenderer[] zombieSprites;
    List<SpriteRenderer> listZombieSprites;
    /// <summary>
    /// Counts DecreaseColor calls; 1 to 4 pick the four fade colors and 5 destroys the enemy.
    /// </summary>
    int colorCounter;
    /// <summary>
    /// Applied in the order color75, color50, color25, color00 to every child sprite's material
    /// during the death fade.
    /// </summary>
    public Color color75, color50, color25, color00;
    SceneManger sceneManager;

    // Start is called before the first frame update
    void Start()
    {
        // The scene manager singleton must already exist, because FixedUpdate reads its game state
        // every tick.
        sceneManager = SceneManger.sceneMangerSingleTone;
        body = GetComponent<Rigidbody2D>();
        // When the game is already over, playerObject stays null; FixedUpdate only touches it in
        // the branch where the game is not over.
        if (!Constants.isGameOver)
        {
            playerObject = GameObject.FindGameObjectWithTag("Player");
            playerController = playerObject.GetComponent<Player>();
        }

        // The enemy type comes from the object's name, so a renamed prefab that no longer contains
        // one of these words keeps zero animation times and the default hurtPushSpeed of 15.
        if (gameObject.name.Contains("Unarmed"))
        {
            // First throws if the animator controller holds no clip with exactly this name, so
            // each enemy type's controller must include its hurt and die clips.
            hurtAnimTime = enemyAnimator.runtimeAnimatorController.animationClips.First(x => x.name =="HurtUnarmed").length;
            deadAnimTime = enemyAnimator.runtimeAnimatorController.animationClips.First(x => x.name =="DieUnarmed").length;
            hurtPushSpeed = 2f;
        }
        else if (gameObject.name.Contains("Crawling"))
        {
            hurtAnimTime = enemyAnimator.runtimeAnimatorController.animationClips.First(x => x.name =="HurtCrawling").length;
            deadAnimTime = enemyAnimator.runtimeAnimatorController.animationClips.First(x => x.name =="DieCrawling").length;
            hurtPushSpeed = 2f;
        }
        else if (gameObject.name.Contains("Defensive"))
        {
            hurtAnimTime = enemyAnimator.runtimeAnimatorController.animationClips.First(x => x.name =="HurtDefensive").length;
            deadAnimTime = enemyAnimator.runtimeAnimatorController.animationClips.First(x => x.name =="DieDefensive").length;
            hurtPushSpeed = 2f;
            // Defensive enemies stop slightly farther away, at 4 units instead of 3.8.
            playerDistance = 4f;
        }
        else if (gameObject.name.Contains("Melee"))
        {
            hurtPushSpeed = 2f;
            hurtAnimTime = enemyAnimator.runtimeAnimatorController.animationClips.First(x => x.name =="HurtMelee").length;
            deadAnimTime = enemyAnimator.runtimeAnimatorController.animationClips.First(x => x.name =="DieMelee").length;
        }

        // Every child sprite renderer is kept for the death fade, which tints each one's material.
        zombieSprites = gameObject.GetComponentsInChildren<SpriteRenderer>();
        listZombieSprites = zombieSprites.OfType<SpriteRenderer>().ToList();
        int childrenCount = 0;
        if (gameObject.name.Contains("Defensive"))
        {
            for (int i = 0; i < zombieSprites.Count(); i++)
            {
                if (zombieSprites[i].name != "GarbageCanLid" && zombieSprites[i].name != "MedievalShield" || zombieSprites[i].name != "PicketFence" || zombieSprites[i].name != "PoliceShield")
                {
                    childrenCount = i;
                }
            }
        }
    }

    private void FixedUpdate()
    {
        // Steering only runs during play; otherwise the else branch halts horizontal motion and
        // sets the idle and game-over animator flags.
        if (!Constants.isGameOver && sceneManager.gameState == SceneManger.GameStates.playing)
        {
            if (!isDead)
            {
                checkPlayer();
                // Player position in the enemy's local space; the sign of x tells which side the
                // player is on, for chasing and facing.
                Vector3 playerRelativePos = transform.InverseTransformPoint(playerObject.transform.position);
                float distance = Vector3.Distance(playerObject.transform.position, transform.position);
                // Patrol branch: the player is beyond playerDistance and outside the enemy area.
                // Example: with playerDistance 3.8 and the player 6 units away, left of
                // playerEntrance, the enemy keeps patrolling.
                if (distance > playerDistance && !isPlayerInEnemyArea && !isHurt)
                {
                    isAttackingPosition = false;

                    // The animator is only switched back to walking when the move parameter is at
                    // or below 0, as the attack branch leaves it, so it is not reset every tick.
                    if (enemyAnimator.GetFloat(Constants.ENEMY_MOVE_ANIM) <= 0)
                    {
                        enemyAnimator.SetBool(Constants.ENEMEY_CAN_ATTACK_ANIM, isAttackingPosition);
                        enemyAnimator.SetBool(Constants.ENEMEY_CAN_ATTACK_ANIM, false);
                        enemyAnimator.SetFloat(Constants.ENEMY_MOVE_ANIM, 0.2f);
                    }
                    if (reverse)
                    {
                        isLeft = true;
                        body.velocity = new Vector2(-this.moveSpeed, 0);

                        // Bounces between the patrol points: with pointA.x 0 and pointB.x 10,
                        // passing x 10 sets reverse, and the following ticks walk at -moveSpeed
                        // until x drops below 0.
                        if (transform.position.x < pointA.position.x)
                        {
                            reverse = false;
                        }
                    }
                    else
                    {
                        isLeft = false;
                        body.velocity = new Vector2(this.moveSpeed, 0);
                        if (transform.position.x > pointB.position.x)
                        {
                            reverse = true;
                        }
                    }

                    if (hitAnim)
                    {
                        body.velocity = new Vector2(this.moveSpeed * -hitMultiplier, 0);
                    }

                    // Turns the sprite to match the velocity just set.
                    Flip();
                }
                else if (isPlayerInEnemyArea && distance > playerDistance && !isHurt)
                {
                    isAttackingPosition = false;
                    if (enemyAnimator.GetFloat(Constants.ENEMY_MOVE_ANIM) <= 0)
                    {
                        enemyAnimator.SetBool(Constants.ENEMEY_CAN_ATTACK_ANIM, isAttackingPosition);
                        enemyAnimator.SetFloat(Constants.ENEMY_MOVE_ANIM, 0.2f);
                    }

                    if (playerRelativePos.x > 0)
                    {
                        isLeft = false;
                        body.velocity = new Vector2(moveSpeed, 0);
                        zombieObject.transform.localRotation = Quaternion.AngleAxis(0, Vector3.up);
                    }
                    else
                    {
                        isLeft = true;
                        body.velocity = new Vector2(-moveSpeed, 0);
                        zombieObject.transform.localRotation = Quaternion.AngleAxis(180, Vector3.up);
                    }
                }
                else
                {
                    // Within range the enemy halts and faces the player. While hurt, none of the
                    // three branches steers, so the knockback velocity set by
                    // PlayEnemyHurtAnimation stays until RemoveHurtAnim clears isHurt.
                    if (!isHurt)
                    {
                        if (playerRelativePos.x > 0)
                        {
                            zombieObject.transform.localRotation = Quaternion.AngleAxis(0, Vector3.up);
                        }
                        else
                        {
                            zombieObject.transform.localRotation = Quaternion.AngleAxis(180, Vector3.up);
                        }

                        // Horizontal speed is zeroed but y is kept, so gravity still acts.
                        body.velocity = new Vector2(0, body.velocity.y);
                        isAttackingPosition = true;
                        enemyAnimator.SetBool(Constants.ENEMEY_CAN_ATTACK_ANIM, isAttackingPosition);
                        enemyAnimator.SetFloat(Constants.ENEMY_MOVE_ANIM, 0);
                    }
                }
            }

            // The sword collider is only active while the player is in melee; with a shield it is
            // left untouched until shieldHealth drops below 10. Each case checks activeSelf, so
            // SetActive is only called on a change.
            if (shieldController != null)
            {
                if (shieldController.shieldHealth < 10)
                {
                    if (playerController.combatState == Player.CombatStates.melee && !zombieSwordCollider.activeSelf)
                    {
                        zombieSwordCollider.SetActive(true);
                    }
                    else if (playerController.combatState != Player.CombatStates.melee && zombieSwordCollider.activeSelf)
                    {
                        zombieSwordCollider.SetActive(false);
                    }
                }
            }
            else
            {
                if (playerController.combatState == Player.CombatStates.melee && !zombieSwordCollider.activeSelf)
                {
                    zombieSwordCollider.SetActive(true);
                }
                else if (playerController.combatState != Player.CombatStates.melee && zombieSwordCollider.activeSelf)
                {
                    zombieSwordCollider.SetActive(false);
                }
            }
        }
        else
        {
            body.velocity = new Vector2(0, body.velocity.y);
            isAttackingPosition = false;
            enemyAnimator.SetBool(Constants.ENEMY_IDLE_ANIM, true);
            enemyAnimator.SetFloat(Constants.ENEMY_MOVE_ANIM, 0f);
            enemyAnimator.SetBool(Constants.ENEMY_GAME_OVER, true);
            enemyAnimator.SetBool(Constants.ENEMY_DEAD_ANIM, false);
            enemyAnimator.SetBool(Constants.ENEMEY_CAN_ATTACK_ANIM, false);
        }
    }

    //Check player in enemy area
    private void checkPlayer()
    {
        // Strict bounds: with playerEntrance.x 2 and pointB.x 10, a player at x 2 or at x 10
        // counts as outside.
        if (playerObject.transform.position.x > playerEntrance.position.x && playerObject.transform.position.x < pointB.position.x)
        {
            isPlayerInEnemyArea = true;
        }
        else
        {
            isPlayerInEnemyArea = false;
        }
    }

    //Flip
    private void Flip()
    {
        // A zero horizontal velocity leaves the current facing unchanged.
        if (!hitAnim)
        {
            if (body.velocity.x > 0f)
            {
                zombieObject.transform.localRotation = Quaternion.AngleAxis(0, Vector3.up);
            }
            else if (body.velocity.x < 0f)
            {
                zombieObject.transform.localRotation = Quaternion.AngleAxis(180, Vector3.up);
            }
        }
    }

    /// <summary>
    /// A point with x of 0 falls back to swordBloodPosition.
    /// </summary>
    public void PlayEnemyHurtAnimation(int damage, Vector2 point)
    {
        // Calls after death are ignored, so a dying enemy neither takes more damage nor reports
        // its death twice.
        if (!isDead)
        {
            int randomNumber = Random.Range(1, 3);
            Vector3 bloodPosition;
            if (point.x != 0)
            {
                bloodPosition = new Vector3(point.x, point.y, 0);
            }
            else
            {
                bloodPosition = swordBloodPosition.position;
            }

            switch (randomNumber)
            {
                case 1:
                    Instantiate(hurtBlood, bloodPosition, Quaternion.identity);
                    break;
                case 2:
                    Instantiate(hurtBlood, bloodPosition, Quaternion.identity);
                    Instantiate(hurtBlood, bloodPosition, Quaternion.identity);
                    break;
                case 3:
                    Instantiate(hurtBlood, bloodPosition, Quaternion.identity);
                    Instantiate(hurtBlood, bloodPosition, Quaternion.identity);
                    Instantiate(hurtBlood, bloodPosition, Quaternion.identity);
                    break;
            }
            // Spawns floating damage text such as -25 for 25 damage, drawn on the Default layer at
            // order 20.
            GameObject damagedEnemyText = Instantiate(damagedText, bloodPosition, Quaternion.identity);
            damagedEnemyText.GetComponent<MeshRenderer>().sortingLayerName = "Default";
            damagedEnemyText.GetComponent<MeshRenderer>().sortingOrder = 20;
            damagedEnemyText.GetComponent<TextMesh>().text = "-" + damage.ToString();

            // A hit strictly below the remaining health is survived: from 100 health, hits of 40
            // and 40 leave 20, and a following hit of 20 kills.
            if (damage < enemyHealth)
            {
                isHurt = true;
                if (isLeft)
                {
                    // Knockback goes opposite the facing direction: hurtPushSpeed units per second,
                    // away from the direction the enemy is walking.
                    this.body.velocity = new Vector2(hurtPushSpeed, 0);
                }
                else
                {
                    this.body.velocity = new Vector2(-hurtPushSpeed, 0);
                }
                enemyAnimator.SetBool(Constants.ENEMY_HURT_ANIM, true);
                enemyAnimator.SetBool(Constants.ENEMEY_CAN_ATTACK_ANIM, false);
                isAttackingPosition = false;
                // isHurt clears after the hurt clip's length; health is only reduced in this
                // branch.
                Invoke("RemoveHurtAnim", hurtAnimTime);
                enemyHealth -= damage;
            }
            else
            {
                // Setting isDead makes FixedUpdate stop steering and blocks further hits.
                isDead = true;
                if (isLeft)
                {
                    this.body.velocity = new Vector2(hurtPushSpeed, 0);
                }
                else
                {
                    this.body.velocity = new Vector2(-hurtPushSpeed, 0);
                }
                isAttackingPosition = false;
                enemyAnimator.SetBool(Constants.ENEMY_HURT_ANIM, false);
                enemyAnimator.SetBool(Constants.ENEMEY_CAN_ATTACK_ANIM, false);
                enemyAnimator.SetBool(Constants.ENEMY_DEAD_ANIM, true);
                // Reached once per enemy, guarded by the isDead check above.
                sceneManager.IncreaseEnemies();
                // Freezing the body and disabling the child colliders stops further hits and
                // contacts while the death animation plays.
                removeAllCollider();
                // The fade begins once the death clip has had time to play.
                Invoke("DecreaseColor", deadAnimTime);
                if (Constants.CanPlaySound())
                {
                    Instantiate(enemyDieAudioObject, transform.position, Quaternion.identity);
                }
            }
        }
    }

    private void removeAllCollider()
    {
        body.constraints = RigidbodyConstraints2D.FreezeAll;
        Collider2D[] childrenColliders = gameObject.GetComponentsInChildren<Collider2D>();
        foreach (Collider2D collider in childrenColliders)
        {
            collider.enabled = false;
        }
    }

    public void RemoveHurtAnim()
    {
        isHurt = false;
        enemyAnimator.SetBool(Constants.ENEMY_HURT_ANIM, false);
    }

    /// <summary>
    /// Removes the parent object, so this script must sit on a child of the enemy's root;
    /// deactivating first hides it at once, since Destroy only takes effect at the end of the
    /// frame.
    /// </summary>
    public void DestroyEnemy()
    {
        GameObject enemyObject = gameObject.transform.parent.gameObject;
        enemyObject.SetActive(false);
        Destroy(enemyObject);
    }

    /// <summary>
    /// Entry point for damage without a contact point, routed through the same hurt and death
    /// logic.
    /// </summary>
    public void ReduceEnemyHealth(int hurt)
    {
        PlayEnemyHurtAnimation(hurt, new Vector2(0, 0));
    }

    /// <summary>
    /// Steps the death fade on a 0.2 s cycle started from PlayEnemyHurtAnimation: with a 1 s death
    /// clip the colors change at 1.0, 1.2, 1.4 and 1.6 s, and the fifth call at 1.8 s destroys the
    /// enemy.
    /// </summary>
    public void DecreaseColor()
    {
        colorCounter = colorCounter + 1;
        if (colorCounter < 5)
        {
            if (colorCounter == 1)
            {
                foreach (SpriteRenderer sr in listZombieSprites)
                {
                    if (sr != null)
                    {
                        sr.material.SetColor("_Color", color75);
                    }
                }
            }
            else if (colorCounter == 2)
            {
                foreach (SpriteRenderer sr in listZombieSprites)
                {
                    if (sr != null)
                    {
                        sr.material.SetColor("_Color", color50);
                    }
                }
            }
            else if (colorCounter == 3)
            {
                foreach (SpriteRenderer sr in listZombieSprites)
                {
                    if (sr != null)
                    {
                        sr.material.SetColor("_Color", color25);
                    }
                }
            }
            else if (colorCounter == 4)
            {
                foreach (SpriteRenderer sr in listZombieSprites)
                {
                    if (sr != null)
                    {
                        sr.material.SetColor("_Color", color00);
                    }
                }
            }
        }
        else
        {
            DestroyEnemy();
            CancelInvoke();
        }
        Invoke("DecreaseColor", 0.2f);
    }
}
