/*
 * Tests combat through xunit. Each test starts a game scene with the inherited helpers, then finds
 * or builds the combatants. Hits are delivered by sending OnTriggerEnter2D messages straight to
 * the scripts, so no physics contact is needed. The test then advances frames or seconds and
 * asserts on health, state flags, spawned effects and destruction. The static helpers build what
 * the tests share: a castle start, a tagged child collider, effect prefabs assembled from
 * component types, a ready player bullet, and a hit that reactivates the bullet first.
 */
using System;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Jobs 17 to 24: boxes, bullets, sword, zombies, boss, blows and the hero's health.
/// </summary>
public class CombatTests : GameTest
{

    static SceneManger StartCastle()
    {
        // The world is set before StartGame so that the game it starts is the castle, where the
        // defensive zombie and the boss are found.
        Constants.selectedWorld = Constants.WORLDS.Castle;
        return StartGame();
    }

    /// <summary>
    /// Passing true searches inactive children too. First throws when no collider carries the tag,
    /// which fails the test instead of yielding null.
    /// </summary>
    static Collider2D PartOf(Component owner, string tag) =>
        owner.GetComponentsInChildren<Collider2D>(true).First(c => c.tag == tag);

    static GameObject Effect(string name, params Type[] parts)
    {
        // Components are added in the order given. The name is what the tests later search for
        // with Host.FindAll.
        GameObject prefab = Host.Prefab(new GameObject(name));
        foreach (Type part in parts)
        {
            prefab.AddComponent(part);
        }
        return prefab;
    }

    static GameObject PlayerBullet()
    {
        // The bullet has no parent, sits at x 0, y 5 and carries the player-bullet tag, which the
        // hit targets can tell apart.
        GameObject bullet = Scenes.Make("PlayerBullet", null, 0, 5, Constants.PLAYER_BULLET_TAG);
        bullet.AddComponent<BoxCollider2D>().isTrigger = true;
        bullet.AddComponent<Bullet>();
        // One frame lets the new components start before any hit message arrives.
        Host.Frame();
        return bullet;
    }

    /// <summary>
    /// A hit can deactivate the bullet to return it to the pool, as Job18 checks. Reactivating
    /// first lets one bullet object be reused for any number of hits.
    /// </summary>
    static void Hit(GameObject by, Collider2D part)
    {
        by.SetActive(true);
        by.SendMessage("OnTriggerEnter2D", part);
    }

    /// <summary>
    /// Three hits leave only impact effects. The fourth destroys the box and spawns one small
    /// explosion, one wood explosion and five to nine coins.
    /// </summary>
    [Fact]
    public void Job17_WoodenBoxTakesBulletsThenExplodesIntoCoins()
    {
        SceneManger game = StartGame();
        GameObject box = Scenes.Make("WoodenBox", null, 5, 0, Constants.WOODEN_BOX_TAG);
        // Zero gravity keeps the box in place while it is being hit.
        box.AddComponent<Rigidbody2D>().gravityScale = 0f;
        WoodenBoxController controller = box.AddComponent<WoodenBoxController>();
        controller.bulletImpactEffect = Effect("BulletImpact", typeof(BulletParticlesController));
        controller.smallExplosion = Effect("SmallExplosion", typeof(AudioSource), typeof(SmallExplosionController));
        controller.woodExplosion = Effect("WoodExplosion", typeof(MeshRenderer), typeof(ExplodedDestoryer));
        controller.coinObject = Effect("Coin", typeof(Rigidbody2D), typeof(SpriteRenderer), typeof(CoinController));
        // The coin prefab starts kinematic, so the last assertion shows that every spawned coin is
        // switched to a simulated body.
        controller.coinObject.GetComponent<Rigidbody2D>().isKinematic = true;
        Collider2D collider = box.AddComponent<BoxCollider2D>();
        GameObject bullet = PlayerBullet();

        for (int i = 0; i < 3; i++)
        {
            Hit(bullet, collider);
        }
        Assert.Equal(3, Host.FindAll("BulletImpact").Count());
        Assert.Empty(Host.FindAll("Coin"));

        Hit(bullet, collider);
        // Unity's Destroy takes effect at frame end, so a frame must pass before IsDestroyed is
        // checked.
        Host.Frame();
        Assert.True(box.IsDestroyed());
        Assert.Single(Host.FindAll("SmallExplosion"));
        Assert.Single(Host.FindAll("WoodExplosion"));
        GameObject[] coins = Host.FindAll("Coin").ToArray();
        Assert.InRange(coins.Length, 5, 9);
        Assert.All(coins, c => Assert.False(c.GetComponent<Rigidbody2D>().isKinematic));
    }

    [Fact]
    public void Job18_PlayerBulletsHurtByPartAndReturnToThePool()
    {
        StartCastle();
        EnemyController zombie = Find<EnemyController>("Zombie Defensive");
        GameObject bullet = PlayerBullet();

        // Head, torso and back each take 25 and each deactivate the bullet. Three such hits, 75 in
        // all, leave the zombie alive.
        foreach (string part in new[] { Constants.ENEMY_HEAD_TAG, Constants.ENEMY_TORSO_TAG, Constants.ENEMEY_BACK_COLLIDER })
        {
            Hit(bullet, PartOf(zombie, part));
            Assert.False(bullet.activeSelf);
        }
        Assert.Equal(new[] { "-25", "-25", "-25" }, Host.FindAll("DamageText").Select(t => t.GetComponent<TextMesh>().text));
        Assert.False(zombie.isDead);

        // A shield hit only wears the shield down, leaving 90, and adds the single impact effect
        // counted here.
        Hit(bullet, PartOf(zombie, Constants.ENEMY_SHIELD_TAG));
        Assert.Equal(90, zombie.shieldController.shieldHealth);
        Assert.Single(Host.FindAll("BulletImpact"));

        // Ground and a Destroyer trigger both deactivate the bullet rather than destroy it. The
        // reactivation between them makes the second check start from an active bullet.
        Hit(bullet, Contact(Constants.GROUND_TAG));
        Assert.False(bullet.activeSelf);
        bullet.SetActive(true);
        Scenes.Make("Destroyer").AddComponent<Destroyer>().SendMessage("OnTriggerEnter2D", bullet.GetComponent<Collider2D>());
        Assert.False(bullet.activeSelf);

        // The ray bullet sits one unit left of the torso, with its two cast points one unit to
        // either side, so the torso lies between them. After a frame the zombie is hurt, a fourth
        // damage text exists and the ray bullet is gone.
        EnemyController fresh = Scenes.MeleeZombie("Zombie Unarmed", null, 200, false);
        Host.Frame();
        Vector3 torso = PartOf(fresh, Constants.ENEMY_TORSO_TAG).transform.position;
        GameObject ray = Scenes.Make("RayBullet", null, torso.x - 1, torso.y);
        ray.AddComponent<BulletRayCasting>().rayDistance = 1f;
        GameObject points = Scenes.Make("RayCasting", ray);
        Scenes.Make("right", points, torso.x - 1, torso.y);
        Scenes.Make("left", points, torso.x + 1, torso.y);
        Host.Frame();
        Assert.True(fresh.isHurt);
        Assert.Equal(4, Host.FindAll("DamageText").Count());
        Assert.True(ray.IsDestroyed());
    }

    [Fact]
    public void Job19_SwordHitTakesFiftyFromEitherZombie()
    {
        StartGame();
        EnemyController zombie = Find<EnemyController>("Zombie Unarmed");
        RangedEnemyController ranged = Find<RangedEnemyController>("Ranged Zombie 1");
        // The melee state takes a frame to bring out the object named Sword, which is only looked
        // up afterwards.
        Hero.GetComponent<Player>().combatState = Player.CombatStates.melee;
        Host.Frame();
        GameObject sword = Host.Find("Sword");

        // One sword hit hurts either kind of zombie without killing it. A second hit on the same
        // unarmed zombie kills it.
        sword.SendMessage("OnTriggerEnter2D", zombie.zombieSwordCollider.GetComponent<Collider2D>());
        Assert.True(zombie.isHurt);
        Assert.False(zombie.isDead);
        sword.SendMessage("OnTriggerEnter2D", ranged.zombieSwordCollider.GetComponent<Collider2D>());
        Assert.True(ranged.isHurt);

        sword.SendMessage("OnTriggerEnter2D", zombie.zombieSwordCollider.GetComponent<Collider2D>());
        Assert.True(zombie.isDead);
    }

    [Fact]
    public void Job20_MeleeZombiePatrolsChasesAttacksIsHurtAndDies()
    {
        SceneManger game = StartGame();
        EnemyController zombie = Find<EnemyController>("Zombie Unarmed");
        Rigidbody2D body = zombie.GetComponent<Rigidbody2D>();
        // The patrol speed is 2 in either direction, so only its size is checked.
        Assert.Equal(2f, Math.Abs(body.velocity.x));

        // With the hero at x 21 the zombie chases left at -2. Two units away it takes attack
        // position and stops.
        Hero.transform.position = new Vector3(21, 0, 0);
        Host.Frame();
        Assert.Equal(-2f, body.velocity.x);
        Hero.transform.position = zombie.transform.position - new Vector3(2, 0, 0);
        Host.Frame();
        Assert.True(zombie.isAttackingPosition);
        Assert.Equal(0f, body.velocity.x);

        // A 25 hit hurts the zombie, spawns blood and a "-25" damage text, and leaves its velocity
        // at 2.
        zombie.ReduceEnemyHealth(25);
        Assert.True(zombie.isHurt);
        Assert.Equal(2f, body.velocity.x);
        Assert.NotEmpty(Host.FindAll("HurtBlood"));
        Assert.Equal("-25", Find<TextMesh>("DamageText").text);

        // The root is read before the kill, because afterwards it is destroyed along with the
        // zombie beneath it.
        GameObject root = zombie.transform.parent.gameObject;
        // 25 plus 75 makes 100. That kills the zombie, disables all its colliders and removes the
        // root within 1.4 seconds.
        zombie.ReduceEnemyHealth(75);
        Assert.True(zombie.isDead);
        Assert.All(zombie.GetComponentsInChildren<Collider2D>(), c => Assert.False(c.enabled));
        Host.Seconds(1.4f);
        Assert.True(root.IsDestroyed());

        // With the melee zombie dead, killing the ranged one opens the level-win panel.
        Find<RangedEnemyController>("Ranged Zombie 1").ReduceEnemyHealth(100);
        Assert.True(game.levelWinPanel.activeSelf);
    }

    [Fact]
    public void Job20_ShieldedZombieFightsOnlyOnceItsShieldIsDown()
    {
        StartCastle();
        EnemyController zombie = Find<EnemyController>("Zombie Defensive");
        Hero.GetComponent<Player>().combatState = Player.CombatStates.melee;
        GameObject bullet = PlayerBullet();
        Collider2D shield = PartOf(zombie, Constants.ENEMY_SHIELD_TAG);

        // Nine shield hits keep the shield up and the zombie's sword collider off. The tenth drops
        // the shield and activates the sword.
        for (int i = 0; i < 9; i++)
        {
            Hit(bullet, shield);
        }
        Host.Frame();
        Assert.True(shield.gameObject.activeSelf);
        Assert.False(zombie.zombieSwordCollider.activeSelf);

        Hit(bullet, shield);
        Host.Frame();
        Assert.False(shield.gameObject.activeSelf);
        Assert.True(zombie.zombieSwordCollider.activeSelf);
    }

    [Fact]
    public void Job20_ZombiesStopAtGameOver()
    {
        StartGame();
        Rigidbody2D melee = Host.Find("Zombie Unarmed").GetComponent<Rigidbody2D>();
        Animator meleeAnimator = melee.GetComponent<Animator>();
        // A full-health hit kills the hero and ends the game. One frame later the melee zombie
        // stands still with the game-over flag set and zero move speed on its animator.
        Hero.GetComponent<PlayerHealthController>().DecreasePlayerHealth(1f, true);
        Host.Frame();
        Assert.Equal(0f, melee.velocity.x);
        Assert.True(meleeAnimator.GetBool(Constants.ENEMY_GAME_OVER));
        Assert.Equal(0f, meleeAnimator.GetFloat(Constants.ENEMY_MOVE_ANIM));
    }

    [Fact]
    public void Job21_RangedZombieFiresOneBulletAtATimeThatHurtsTheHero()
    {
        StartGame();
        RangedEnemyController ranged = Find<RangedEnemyController>("Ranged Zombie 1");
        // While the hero is far away, half a second passes with no shot and the ranged zombie
        // idles.
        Host.Seconds(0.5f);
        Assert.Empty(Host.FindAll("EnemyBullet"));
        Assert.True(ranged.enemyAnimator.GetBool(Constants.ENEMY_IDLE_ANIM));

        // At x 52 the hero is in range, and half a second brings exactly one bullet, found between
        // x 52 and 58.9.
        Hero.transform.position = new Vector3(52, 0, 0);
        Host.Seconds(0.5f);
        GameObject shot = Assert.Single(Host.FindAll("EnemyBullet"));
        Assert.InRange(shot.transform.position.x, 52f, 58.9f);

        // A head hit takes a tenth, from 1 to 0.9 compared to three decimals, and the shot is gone
        // after a frame.
        shot.SendMessage("OnTriggerEnter2D", PartOf(Hero.transform, Constants.PLAYER_HEAD_TAG));
        Host.Frame();
        Assert.Equal(0.9f, Health, 3);
        Assert.True(shot.IsDestroyed());
        Assert.NotEmpty(Host.FindAll("HurtBlood"));

        // Half a second brings a single new shot. Left alone, it is destroyed within three
        // seconds.
        Host.Seconds(0.5f);
        shot = Assert.Single(Host.FindAll("EnemyBullet"));
        Host.Seconds(3f);
        Assert.True(shot.IsDestroyed());
    }

    /// <summary>
    /// Each row names what the shot touches and whether a blast appears. Only a player bullet
    /// leaves an active blast at the contact point (7, 1), and no row costs the hero health.
    /// </summary>
    [Theory]
    [InlineData(Constants.PLAYER_BULLET_TAG, true)]
    [InlineData(Constants.GROUND_TAG, false)]
    [InlineData(Constants.Enemy_BULLET_DESTROYER, false)]
    public void Job21_EnemyBulletIsRemovedOnWhatStopsIt(string tag, bool blast)
    {
        StartGame();
        GameObject shot = UnityEngine.Object.Instantiate(Find<RangedEnemyController>("Ranged Zombie 1").enemyBullets[0]);
        Host.Frame();
        // A wall contact shows first that not every trigger removes the shot.
        shot.SendMessage("OnTriggerEnter2D", Contact(Constants.WALLS_TAG));
        Host.Frame();
        Assert.False(shot.IsDestroyed());

        shot.SendMessage("OnTriggerEnter2D", Contact(tag, 7, 1));
        Host.Frame();
        Assert.True(shot.IsDestroyed());
        Assert.Equal(blast, Host.FindAll("BlastAnimation").Any(b => b.activeSelf && b.transform.position == new Vector3(7, 1, 0)));
        Assert.Equal(1f, Health);
    }

    /// <summary>
    /// Calling GameOver on the scene manager removes a live enemy bullet within one frame.
    /// </summary>
    [Fact]
    public void Job21_EnemyBulletGoesAtGameOver()
    {
        StartGame();
        GameObject shot = UnityEngine.Object.Instantiate(Find<RangedEnemyController>("Ranged Zombie 1").enemyBullets[0]);
        Host.Frame();
        Find<SceneManger>("SceneManager").GameOver();
        Host.Frame();
        Assert.True(shot.IsDestroyed());
    }

    [Fact]
    public void Job22_BossChasesAttacksAndHoldsOffWhileTheHeroIsDown()
    {
        StartCastle();
        BossEnemyController boss = Find<BossEnemyController>("Boss");
        Rigidbody2D body = boss.GetComponent<Rigidbody2D>();
        // One unit beyond pointA the boss walks right at 2. One unit beyond pointB it walks left
        // at -2. Two frames are run each time.
        boss.transform.position = boss.pointA.position - Vector3.right;
        Host.Frame(2);
        Assert.Equal(2f, body.velocity.x);
        boss.transform.position = boss.pointB.position + Vector3.right;
        Host.Frame(2);
        Assert.Equal(-2f, body.velocity.x);

        // With the hero nine units to its left the boss keeps walking at -2 with its sword off. At
        // five units it takes attack position and enables both the sword collider and the trail.
        Hero.transform.position = new Vector3(boss.transform.position.x - 9, 0, 0);
        Host.Frame();
        Assert.Equal(-2f, body.velocity.x);
        Assert.False(boss.swordCollider.enabled);

        Hero.transform.position = new Vector3(boss.transform.position.x - 5, 0, 0);
        Host.Frame();
        Assert.True(boss.isAttackingPosition);
        Assert.True(boss.swordCollider.enabled && boss.swordTrail.enabled);
        // The boss sword costs the hero a tenth. The hero's sword is then sent at the boss only to
        // show the message is taken.
        boss.swordCollider.SendMessage("OnTriggerEnter2D", PartOf(Hero.transform, Constants.PLAYER_BIG_BOSS_ATTACK_COLLIDER));
        Assert.Equal(0.9f, Health, 3);
        PartOf(Hero.transform, Constants.PLAYER_SWORD_TAG).SendMessage("OnTriggerEnter2D", boss.zombieSwordCollider.GetComponent<Collider2D>());

        // A boss hit that knocks the hero down makes the boss leave attack position, switch off
        // collider and trail, and stand still.
        Hero.GetComponent<PlayerHealthController>().BossHit(0.2f, true);
        Host.Frame();
        Assert.False(boss.isAttackingPosition);
        Assert.False(boss.swordCollider.enabled || boss.swordTrail.enabled);
        Assert.Equal(0f, body.velocity.x);

        // Nine hits of 10 hurt the boss without setting the dead flag. The tenth, 100 in all, sets
        // it, disables every collider and removes the root within 1.4 seconds.
        for (int i = 0; i < 9; i++)
        {
            boss.ReduceEnemyHealth(10);
        }
        Assert.True(boss.isHurt);
        Assert.False(boss.enemyAnimator.GetBool(Constants.ENEMY_DEAD_ANIM));
        boss.ReduceEnemyHealth(10);
        Assert.True(boss.enemyAnimator.GetBool(Constants.ENEMY_DEAD_ANIM));
        Assert.All(boss.GetComponentsInChildren<Collider2D>(), c => Assert.False(c.enabled));
        GameObject root = boss.transform.parent.gameObject;
        Host.Seconds(1.4f);
        Assert.True(root.IsDestroyed());
    }

    /// <summary>
    /// Each body part needs its own number of bullet hits before the boss shows hurt. The loop
    /// lands one fewer than the row's count and the last hit flips isHurt; for the head, 10 hits
    /// leave it unhurt and the 11th hurts it.
    /// </summary>
    [Theory]
    [InlineData(Constants.BIG_ENEMY_HEAD, 11)]
    [InlineData(Constants.BIG_ENEMY_TORSO, 15)]
    [InlineData(Constants.BIG_ENEMY_LEG, 34)]
    public void Job22_BossIsHurtOnceItsHitPointsExceedTen(string part, int hitsForAHurt)
    {
        StartCastle();
        BossEnemyController boss = Find<BossEnemyController>("Boss");
        GameObject bullet = PlayerBullet();
        for (int i = 1; i < hitsForAHurt; i++)
        {
            Hit(bullet, PartOf(boss, part));
        }
        Assert.False(boss.isHurt);
        Hit(bullet, PartOf(boss, part));
        Assert.True(boss.isHurt);
    }

    [Fact]
    public void Job23_ZombieHandAndShieldBlowsCostTheHeroATenth()
    {
        StartCastle();
        EnemyController zombie = Find<EnemyController>("Zombie Defensive");
        Player player = Hero.GetComponent<Player>();

        // A hand blow on the hero's boss-attack collider costs 0.1 and puts the hero in the hurt
        // state with one or two blood effects.
        PartOf(zombie, "Zombie_hand").SendMessage("OnTriggerEnter2D", PartOf(Hero.transform, Constants.PLAYER_BIG_BOSS_ATTACK_COLLIDER));
        Assert.Equal(0.9f, Health, 3);
        Assert.Equal(Player.PlayerStates.hurt, player.currentState);
        int blood = Host.FindAll("HurtBlood").Count();
        Assert.InRange(blood, 1, 2);

        // A shield blow on the torso costs another 0.1, leaving 0.8, and adds more blood.
        PartOf(zombie, Constants.ENEMY_SHIELD_TAG).SendMessage("OnTriggerEnter2D", PartOf(Hero.transform, Constants.PLAYER_TORSO_TAG));
        Assert.Equal(0.8f, Health, 3);
        Assert.True(Host.FindAll("HurtBlood").Count() > blood);
    }

    [Fact]
    public void Job23_HandBlowsLandOnlyOnTheHerosBodyWhilePlaying()
    {
        SceneManger game = StartCastle();
        Collider2D hand = PartOf(Find<EnemyController>("Zombie Defensive"), "Zombie_hand");
        // A hand blow on the head does nothing.
        hand.SendMessage("OnTriggerEnter2D", PartOf(Hero.transform, Constants.PLAYER_HEAD_TAG));
        Assert.Equal(1f, Health);

        // Once paused, even the collider that counted in the previous test takes no damage.
        game.ClickOnPauseBtn();
        hand.SendMessage("OnTriggerEnter2D", PartOf(Hero.transform, Constants.PLAYER_BIG_BOSS_ATTACK_COLLIDER));
        Assert.Equal(1f, Health);
    }

    [Fact]
    public void Job24_HitsLowerTheSliderWithHurtSoundAndTheLastOneKills()
    {
        SceneManger game = StartGame();
        PlayerHealthController health = Hero.GetComponent<PlayerHealthController>();
        Player player = Hero.GetComponent<Player>();

        // 1 minus 0.25 leaves 0.75, with the hurt state, a knock to the right and the male hurt
        // clip playing. Two frames later the hero is idle again.
        health.DecreasePlayerHealth(0.25f, true);
        Assert.Equal(0.75f, Health);
        Assert.Equal(Player.PlayerStates.hurt, player.currentState);
        Assert.True(Hero.GetComponent<Rigidbody2D>().velocity.x > 0);
        AudioSource hurt = Host.Find("HurtSound").GetComponent<AudioSource>();
        Assert.True(hurt.isPlaying && hurt.clip == health.maleHurt);
        Host.Frame(2);
        Assert.Equal(Player.PlayerStates.idle, player.currentState);

        // A boss hit that doesn't knock the hero down steps through bigHit, getUp and idle, one
        // frame apart.
        health.BossHit(0.25f, false);
        Assert.Equal(Player.PlayerStates.bigHit, player.currentState);
        Host.Frame();
        Assert.Equal(Player.PlayerStates.getUp, player.currentState);
        Host.Frame();
        Assert.Equal(Player.PlayerStates.idle, player.currentState);

        // The chain-and-saw hit brings health to 0.25, with three hurt sounds now present.
        health.DecreaseHealthOnChainAndSawHit(true, 0.25f);
        Assert.Equal(0.25f, Health);
        Assert.Equal(3, Host.FindAll("HurtSound").Count());

        // The last quarter kills. The die sound takes a clip from the die list, and the save-me
        // panel shows two frames later.
        health.DecreasePlayerHealth(0.25f, true);
        Assert.Equal(Player.PlayerStates.dead, player.currentState);
        Assert.Contains(Host.Find("DieSound").GetComponent<AudioSource>().clip, health.dieSoundList);
        Host.Frame(2);
        Assert.True(game.saveMePanel.activeSelf);
    }

    /// <summary>
    /// A full boss hit and lava drowning each play their death animation and set the global
    /// game-over flag. Two frames later the scene manager is trying to save, with its panel shown.
    /// The array lets each row pick its death by index.
    /// </summary>
    [Theory]
    [InlineData(0, "dead")]
    [InlineData(1, "lavaDead")]
    public void Job24_EveryDeathEndsInGameOver(int way, string animation)
    {
        SceneManger game = StartGame();
        PlayerHealthController health = Hero.GetComponent<PlayerHealthController>();
        Action[] deaths =
        {
            () => health.BossHit(1f, true),
            health.LavaDrowning
        };
        deaths[way]();
        Assert.Equal(animation, Hero.GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName);
        Assert.True(Constants.isGameOver);
        Host.Frame(2);
        Assert.Equal(SceneManger.GameStates.trySaving, game.gameState);
        Assert.True(game.saveMePanel.activeSelf);
    }
}
