/*
 * Deals a fixed 50 damage to an enemy when one of its sword colliders enters this trigger, finding
 * the enemy's controller on the collider's parent object and picking the melee or ranged
 * controller by the collider's tag.
 */
using UnityEngine;

public class PlayerAttackController : MonoBehaviour
{
    EnemyController enemyController;
    RangedEnemyController rangedEnemyController;

    void OnTriggerEnter2D(Collider2D other)
    {
        string colliderTag = other.gameObject.tag;
        if (colliderTag.Equals("Sword_Collider", System.StringComparison.Ordinal))
        {
            GameObject enemyObj = other.gameObject.transform.parent.gameObject;
            enemyController = enemyObj.GetComponent<EnemyController>();
            enemyController.PlayEnemyHurtAnimation(50, new Vector2(0, 0));
        } else if (colliderTag.Equals("Ranged_enemy_sword_collider", System.StringComparison.Ordinal)) {
            GameObject enemyObj = other.gameObject.transform.parent.gameObject;
            rangedEnemyController = enemyObj.GetComponent<RangedEnemyController>();
            // The zero point makes the ranged hurt method place blood at its sword blood position;
            // the cached field is overwritten on every hit.
            rangedEnemyController.PlayRangedEnemyHurtAnimation(50, new Vector2(0, 0));
        }
    }
}
