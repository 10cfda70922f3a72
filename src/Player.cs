using Spine;
using Spine.Unity;
using UnityEngine;

/// <summary>
/// The hero's state and its reactions to hits and death, played on track 0 of its skeleton.
/// </summary>
public class Player : MonoBehaviour
{
    public enum PlayerStates
    {
        idle, running, hurt, bigHit, getUp, dead
    }

    public enum CombatStates
    {
        gun, melee
    }

    public PlayerStates currentState;
    public CombatStates combatState;
    public float hurtPushSpeed = 5f;//x speed the body gets from a blow

    private SkeletonAnimation skeletonAnimation;
    private Rigidbody2D body;

    void Start()
    {
        skeletonAnimation = GetComponent<SkeletonAnimation>();
        body = GetComponent<Rigidbody2D>();
        skeletonAnimation.skeleton.SetSkin(Constants.GetSelectedSkin());
        PlayIdleAnimation();
    }

    public void PlayIdleAnimation()
    {
        currentState = PlayerStates.idle;
        skeletonAnimation.state.SetAnimation(0, "idle", true);
    }

    public void PlayHurtAnimation(bool isLeft)
    {
        // A dead hero takes no more hits.
        if (currentState == PlayerStates.dead)
        {
            return;
        }

        PushAway(isLeft);
        PlayOnce(PlayerStates.hurt, "hurt", PlayIdleAnimation);
    }

    public void ChainAndSawHit(bool isLeft)
    {
        PlayHurtAnimation(isLeft);
    }

    /// <summary>
    /// Knocked down by the boss, then getting up, then idle; the boss holds off while the state is
    /// bigHit or getUp.
    /// </summary>
    public void PlayBigHitAnimtion(bool isLeft)
    {
        if (currentState == PlayerStates.dead)
        {
            return;
        }

        PushAway(isLeft);
        PlayOnce(PlayerStates.bigHit, "bigHit", PlayGetUpAnimation);
    }

    public void PlayDeadAnimation()
    {
        PlayDeath("dead");
    }

    public void PlayDeadAnimationWithLava()
    {
        PlayDeath("lavaDead");
    }

    private void PlayGetUpAnimation()
    {
        PlayOnce(PlayerStates.getUp, "getUp", PlayIdleAnimation);
    }

    private void PlayDeath(string animationName)
    {
        // A dead hero does not die again.
        if (currentState == PlayerStates.dead)
        {
            return;
        }

        // The game over flag stops every enemy.
        Constants.isGameOver = true;
        // The scene manager then offers the save or shows game over.
        PlayOnce(PlayerStates.dead, animationName, SceneManger.sceneMangerSingleTone.GameOver);
    }

    // Plays the animation once in that state; when it completes, a state not yet replaced goes on.
    private void PlayOnce(PlayerStates state, string animationName, System.Action next)
    {
        currentState = state;
        TrackEntry t = skeletonAnimation.state.SetAnimation(0, animationName, false);
        t.Complete += delegate
        {
            if (currentState == state)
            {
                next();
            }
        };
    }

    // A blow from the left pushes the body to +x, one from the right to -x.
    private void PushAway(bool isLeft)
    {
        if (isLeft)
        {
            body.velocity = new Vector2(hurtPushSpeed, body.velocity.y);
        }
        else
        {
            body.velocity = new Vector2(-hurtPushSpeed, body.velocity.y);
        }
    }
}
