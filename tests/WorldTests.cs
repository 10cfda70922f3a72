/*
 * Runs the game scene and adds hand-made objects to check coins, hazards, moving platforms, camera
 * and item effects, sounds and the enemy health bar. Physics contacts are sent with SendMessage,
 * using colliders built by Contact or Touch. The hero's attack collider from HeroBody plays the
 * part of the hero's body. Time advances only through Host.Frame and Host.Seconds, so each
 * assertion is tied to the frames or seconds passed since StartGame.
 */
using System;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Jobs 16, 25, 26, 31 and 32: coins, hazards, world objects, effects and sounds, enemy health bar.
/// </summary>
public class WorldTests : GameTest
{
    /// <summary>
    /// The first hero collider tagged PLAYER_BIG_BOSS_ATTACK_COLLIDER is the one world objects
    /// react to; First throws if the hero has none.
    /// </summary>
    static Collider2D HeroBody => Hero.GetComponentsInChildren<Collider2D>().First(c => c.tag == Constants.PLAYER_BIG_BOSS_ATTACK_COLLIDER);
    /// <summary>
    /// Builds the collision as physics would report it, with the contact point at the other
    /// collider's position.
    /// </summary>
    static Collision2D Touch(Collider2D other) => new Collision2D(other, new ContactPoint2D(other.transform.position));

    static GameObject Coin(bool hidden)
    {
        GameObject coin = Scenes.Make("Coin", null, 3, 2);
        // A kinematic body makes a hidden coin; a dynamic one is the popped kind that gets
        // launched.
        coin.AddComponent<Rigidbody2D>().isKinematic = hidden;
        coin.AddComponent<SpriteRenderer>();
        coin.AddComponent<BoxCollider2D>().isTrigger = true;
        coin.AddComponent<CoinController>();
        return coin;
    }

    static T Hazard<T>(string name, GameObject blood) where T : Component
    {
        GameObject hazard = Scenes.Make(name, null, 2, 0);
        hazard.AddComponent<BoxCollider2D>();
        T controller = hazard.AddComponent<T>();
        // hurtBlood is set only on hazards that declare that public field; the null-conditional
        // call skips the rest.
        typeof(T).GetField("hurtBlood")?.SetValue(controller, blood);
        return controller;
    }

    [Fact]
    public void Job16_CoinsPopFreezeShowHideAndArePickedUp()
    {
        SceneManger game = StartGame();
        GameObject popped = Coin(false);
        SpriteRenderer hidden = Coin(true).GetComponent<SpriteRenderer>();
        Host.Frame();
        Rigidbody2D body = popped.GetComponent<Rigidbody2D>();
        // Within one frame, a popped coin is launched upward at 9.5 to 15 and sideways at -4 to 3.
        Assert.InRange(body.velocity.y, 9.5f, 15f);
        Assert.InRange(body.velocity.x, -4f, 3f);

        // Landing on ground freezes the coin, so five more frames leave its position exactly
        // unchanged.
        popped.SendMessage("OnTriggerEnter2D", Contact(Constants.GROUND_TAG));
        Vector3 landed = popped.transform.position;
        Host.Frame(5);
        Assert.Equal(landed, popped.transform.position);

        // A hidden coin's sprite starts off, turns on when the right collider meets it and turns
        // off again at the left one.
        Assert.False(hidden.enabled);
        hidden.SendMessage("OnTriggerEnter2D", Contact(Constants.RIGHT_COLLIDER_TAG));
        Assert.True(hidden.enabled);
        hidden.SendMessage("OnTriggerEnter2D", Contact(Constants.LEFT_COLLIDER_TAG));
        Assert.False(hidden.enabled);

        // Pickup adds one to the coin count and its text, shows a pooled coin particle and
        // destroys the coin by the next frame.
        popped.SendMessage("OnTriggerEnter2D", HeroBody);
        Assert.Equal(1, game.CoinsGained);
        Assert.Equal("1", game.coinsText.text);
        Assert.Contains(Host.FindAll("CoinParticle"), p => p.activeSelf);
        Host.Frame();
        Assert.True(popped.IsDestroyed());
    }

    [Theory]
    [InlineData(Constants.OK, true)]
    [InlineData(Constants.NOT_OK, false)]
    public void Job16_CoinCountsOnceAndItsPooledSoundPlaysOnlyWithSoundOn(string sound, bool played)
    {
        PlayerPrefs.SetString(Constants.SOUND_FX_PREF, sound);
        SceneManger game = StartGame();
        GameObject coin = Coin(true);
        Host.Frame();
        coin.SendMessage("OnTriggerEnter2D", HeroBody);
        // The second contact, from the left hand, must not count the coin again.
        coin.SendMessage("OnTriggerEnter2D", Contact(Constants.PLAYER_LEFT_HAND_TAG));
        Assert.Equal(1, game.CoinsGained);
        Assert.Equal(played, Host.FindAll("CoinSound").Any(s => s.activeSelf));
        // The pooled sound is deactivated again within 2.1 seconds.
        Host.Seconds(2.1f);
        Assert.DoesNotContain(Host.FindAll("CoinSound"), s => s.activeSelf);
    }

    [Fact]
    public void Job16_CircleShapeCreatorSpawnsCoinsWhileItsGeneratorExists()
    {
        StartGame();
        GameObject generator = Scenes.Make("CoinGenerator", null, 4, 4, Constants.COIN_GENERATOR_TAG);
        CircleShapeCreator creator = Scenes.Make("CoinCircle").AddComponent<CircleShapeCreator>();
        creator.prefab = Host.Prefab(Coin(true));
        creator.coinGenerator = generator;
        // After 0.6 seconds three coins exist as children, the third at the generator's position
        // (4, 4).
        Host.Seconds(0.6f);
        Assert.Equal(3, creator.transform.childCount);
        Assert.Equal(new Vector3(4, 4, 0), creator.transform.GetChild(2).position);

        // Once the generator is gone, a further second adds no coins.
        UnityEngine.Object.Destroy(generator);
        Host.Seconds(1f);
        Assert.Equal(3, creator.transform.childCount);
    }

    [Fact]
    public void Job25_AcidSawsAndMaceHurtTheHeroUntilItDies()
    {
        SceneManger game = StartGame();
        GameObject blood = Host.Prefab(new GameObject("Blood"));
        AcidFallController acid = Hazard<AcidFallController>("AcidFall", blood);
        acid.acidCollider = acid.GetComponent<BoxCollider2D>();
        acid.acidFallObject = Scenes.Make("Acid");
        ParticleSystem stream = acid.acidFallObject.AddComponent<ParticleSystem>();
        // The delay of 1 second sets how long the acid stream runs before it stops and its
        // collider turns off.
        acid.delayTime = 1f;
        ChainAndSawController saw = Hazard<ChainAndSawController>("Saw", blood);
        saw.pointA = Scenes.Make("SawTop", null, 2, 0).transform;
        saw.pointB = Scenes.Make("SawEnd", null, 2, -3).transform;
        Component sideSaw = Hazard<ChainAndSawHorizontalController>("HorizontalSaw", blood);
        Component mace = Hazard<MaceOnChainController>("Mace", blood);
        Host.Frame();
        Assert.True(stream.isPlaying && acid.acidCollider.enabled);
        Assert.True(saw.transform.position.y < 0);

        // Two acid contacts leave health at 0.7 of the slider's 1.
        acid.SendMessage("OnTriggerEnter2D", HeroBody);
        acid.SendMessage("OnTriggerEnter2D", HeroBody);
        Assert.Equal(0.7f, Health, 3);
        Host.Seconds(1.1f);
        Assert.False(stream.isPlaying || acid.acidCollider.enabled);

        // The two saws take health from 0.7 to 0.1 and leave blood objects behind.
        saw.SendMessage("OnCollisionEnter2D", Touch(HeroBody));
        sideSaw.SendMessage("OnCollisionEnter2D", Touch(HeroBody));
        Assert.Equal(0.1f, Health, 3);
        Assert.NotEmpty(Host.FindAll("Blood"));

        // The mace takes the rest: health reaches 0 and the hero is dead.
        mace.SendMessage("OnCollisionEnter2D", Touch(HeroBody));
        Assert.Equal(0f, Health);
        Assert.Equal(Player.PlayerStates.dead, Hero.GetComponent<Player>().currentState);
        Host.Frame(2);
        // A second hit after death, then two frames, leave the game in trySaving with the save-me
        // panel up rather than the game over panel.
        mace.SendMessage("OnCollisionEnter2D", Touch(HeroBody));
        Host.Frame(2);
        Assert.Equal(SceneManger.GameStates.trySaving, game.gameState);
        Assert.True(game.saveMePanel.activeSelf);
        Assert.False(game.gameOverPanel.activeSelf);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void Job25_SpikesOrFallingOffTheBottomEndThePlay(bool spikes)
    {
        SceneManger game = StartGame();
        GameObject killer = spikes ? Hazard<DeadSpikesController>("Spikes", null).gameObject : Host.Find("BottomDestroyer");
        Host.Frame();
        // Each hero collider whose tag contains the player tag is sent to the killer, as when the
        // whole body meets it.
        foreach (Collider2D part in Hero.GetComponentsInChildren<Collider2D>().Where(c => c.tag.Contains(Constants.PLAYER_TAG)))
        {
            killer.SendMessage("OnTriggerEnter2D", part);
        }
        // After 0.2 seconds the play is over and the save-me offer shows instead of the game over
        // panel.
        Host.Seconds(0.2f);
        Assert.True(Constants.isGameOver);
        Assert.Equal(SceneManger.GameStates.trySaving, game.gameState);
        Assert.True(game.saveMePanel.activeSelf);
        Assert.False(game.gameOverPanel.activeSelf);
    }

    [Fact]
    public void Job25_CrumblingGroundFallsAndGoesAndThrownObjectsFlyTillGround()
    {
        StartGame();
        GameObject ground = Scenes.Make("Crumbling", null, 5, -1);
        Animator animator = ground.AddComponent<Animator>();
        Rigidbody2D body = ground.AddComponent<Rigidbody2D>();
        ground.AddComponent<DestroyTerrainController>();
        ThrowObjectController thrown = Scenes.Make("Thrown").AddComponent<ThrowObjectController>();
        thrown.gameObject.AddComponent<Rigidbody2D>();
        thrown.angle = 90;
        thrown.force = 1000;
        Host.Frame();
        // Crumbling ground starts kinematic with its animator off. The thrown object is launched
        // straight up by angle 90 and force 1000.
        Assert.True(body.isKinematic && !animator.enabled);
        Assert.True(thrown.GetComponent<Rigidbody2D>().velocity.y > 10);

        // The touch starts a timed fall. By 0.6 seconds the animator runs but the body is still
        // held; by 1.6 seconds it has fallen below its start; by 1.9 seconds it is gone.
        ground.SendMessage("OnCollisionEnter2D", Touch(HeroBody));
        Host.Seconds(0.6f);
        Assert.True(animator.enabled && body.isKinematic);
        Host.Seconds(1f);
        Assert.False(body.isKinematic);
        Assert.True(ground.transform.position.y < -1);
        Host.Seconds(0.3f);
        Assert.True(ground.IsDestroyed());

        // Meeting ground destroys the thrown object by the next frame.
        thrown.SendMessage("OnTriggerEnter2D", Contact(Constants.GROUND_TAG));
        Host.Frame();
        Assert.True(thrown.gameObject.IsDestroyed());
    }

    [Theory]
    [InlineData(typeof(ChainAndSawController), 0f, -1f)]
    [InlineData(typeof(ChainAndSawHorizontalController), 1f, 0f)]
    [InlineData(typeof(RightAndLeftMovementController), 1f, 0f)]
    public void Job25_SawsAndPlatformsTurnBackAtTheirEnds(Type kind, float x, float y)
    {
        StartGame();
        GameObject mover = Scenes.Make("Mover");
        Component controller = mover.AddComponent(kind);
        kind.GetField("pointA").SetValue(controller, Scenes.Make("A").transform);
        kind.GetField("pointB").SetValue(controller, Scenes.Make("B", null, x, y).transform);
        // With speed 0.25 and B at (x, y), six frames leave the mover at 0.75 of the A-to-B offset
        // in each case.
        kind.GetField("speed").SetValue(controller, 0.25f);
        Host.Frame(6);
        Assert.Equal(new Vector3(x, y, 0) * 0.75f, mover.transform.position);
    }

    [Fact]
    public void Job26_PlatformsCarryTheHeroAndItemsShowAroundIt()
    {
        StartGame();
        RightAndLeftMovementController platform = Scenes.Make("Platform", null, 0, -1).AddComponent<RightAndLeftMovementController>();
        platform.pointA = Scenes.Make("A", null, 0, -1).transform;
        platform.pointB = Scenes.Make("B", null, 10, -1).transform;
        UDColliderController lift = Scenes.Make("Lift").AddComponent<UDColliderController>();
        TorchController torch = Scenes.Make("Torch").AddComponent<TorchController>();
        torch.childObject = Scenes.Make("Flame", torch.gameObject);
        MultiItemController items = Scenes.Make("Items").AddComponent<MultiItemController>();
        items.child = Scenes.Make("Item", items.gameObject);
        SpriteRenderer far = Scenes.Make("FarSprite", null, 100, 0).AddComponent<SpriteRenderer>();
        far.gameObject.AddComponent<DistanceAndSpriteController>();
        Host.Frame();
        Assert.False(torch.childObject.activeSelf || items.child.activeSelf || far.enabled);

        // Staying on the platform parents the hero to it. Four frames later the platform is at x
        // 1.5 and the hero, carried along, at 1.2.
        platform.SendMessage("OnCollisionStay2D", Touch(HeroBody));
        Host.Frame(4);
        Assert.Same(platform.transform, Hero.transform.parent);
        Assert.Equal(1.2f + 0.3f, platform.transform.position.x, 3);
        Assert.Equal(1.2f, Hero.transform.position.x, 3);
        // Leaving the platform, or later the lift, clears the hero's parent again.
        platform.SendMessage("OnCollisionExit2D", Touch(HeroBody));
        Assert.Null(Hero.transform.parent);
        lift.SendMessage("OnTriggerStay2D", HeroBody);
        Assert.Same(lift.transform, Hero.transform.parent);
        lift.SendMessage("OnTriggerExit2D", HeroBody);
        Assert.Null(Hero.transform.parent);

        torch.SendMessage("OnTriggerEnter2D", HeroBody);
        Assert.True(torch.childObject.activeSelf);
        torch.SendMessage("OnTriggerExit2D", HeroBody);
        Assert.False(torch.childObject.activeSelf);
        items.SendMessage("OnTriggerEnter2D", Contact(Constants.RIGHT_COLLIDER_TAG));
        Assert.True(items.child.activeSelf);
        items.SendMessage("OnTriggerEnter2D", Contact(Constants.LEFT_COLLIDER_TAG));
        Assert.False(items.child.activeSelf);

        // Zooming in with increment 1 and lerp 5 brings the main camera's size into 9 to 9.9
        // within five frames; zooming out then grows it again.
        UpPositionItemController zoom = Scenes.Make("ZoomItem").AddComponent<UpPositionItemController>();
        zoom.increament = 1f;
        zoom.timeLerp = 5f;
        zoom.shouldZoomIn = true;
        Host.Frame(5);
        float zoomedIn = Camera.main.orthographicSize;
        Assert.InRange(zoomedIn, 9f, 9.9f);
        zoom.shouldZoomIn = false;
        zoom.shouldZoomOut = true;
        Host.Frame(5);
        Assert.True(Camera.main.orthographicSize > zoomedIn);

        // The far sprite is off at 100 units. Moved to 10 with the hero at (20, 5), it turns on
        // within a second, and the camera follows to within 0.2 of the hero.
        far.transform.position = new Vector3(10, 0, 0);
        Hero.transform.position = new Vector3(20, 5, 0);
        Host.Seconds(1f);
        Assert.True(far.enabled);
        Assert.InRange(Camera.main.transform.position.x, 19.8f, 20f);
        Assert.InRange(Camera.main.transform.position.y, 4.9f, 5f);
    }

    [Fact]
    public void Job31_DeathSoundDamageTextAndFootStepsPlayAndGo()
    {
        StartGame();
        // Damage of 100 kills the unarmed zombie, which plays a ZombieDie clip. The damage text it
        // raises rises each frame and is gone within 0.3 seconds.
        Find<EnemyController>("Zombie Unarmed").ReduceEnemyHealth(100);
        GameObject die = Host.Find("EnemyDieSound");
        Transform text = Host.Find("DamageText").transform;
        Host.Frame();
        Assert.True(die.GetComponent<AudioSource>().isPlaying);
        Assert.StartsWith("ZombieDie", die.GetComponent<AudioSource>().clip.name);
        float y = text.position.y;
        Host.Frame();
        Assert.True(text.position.y > y);
        Host.Seconds(0.3f);
        Assert.True(text.gameObject.IsDestroyed());
        // The die sound object outlives the text and is destroyed within two more seconds.
        Host.Seconds(2f);
        Assert.True(die.IsDestroyed());

        AudioSource steps = Host.Find(Constants.PLAYER_L_F_TAG).GetComponent<AudioSource>();
        // Footsteps sound only while the hero is running; the same ground contact is silent in the
        // starting state.
        steps.SendMessage("OnCollisionEnter2D", Touch(Contact(Constants.GROUND_TAG)));
        Assert.False(steps.isPlaying);
        Hero.GetComponent<Player>().currentState = Player.PlayerStates.running;
        steps.SendMessage("OnCollisionEnter2D", Touch(Contact(Constants.GROUND_TAG)));
        Assert.True(steps.isPlaying);
        Assert.Equal("LeftStep", steps.clip.name);
    }

    [Theory]
    [InlineData(typeof(ShotBloodController), 0.1f, false)]
    [InlineData(typeof(BulletParticlesController), 0.2f, false)]
    [InlineData(typeof(BulletShotEffectController), 0.2f, false)]
    [InlineData(typeof(DeathBloodController), 0.8f, false)]
    [InlineData(typeof(ExplodedDestoryer), 1f, false)]
    [InlineData(typeof(SmallExplosionController), 1.5f, true)]
    [InlineData(typeof(DestroyShockWave), 2f, false)]
    [InlineData(typeof(StarParticleSoundController), 4f, true)]
    [InlineData(typeof(DecalDestroyer), 5f, false)]
    public void Job31_EffectsRemoveThemselvesOnTime(Type effect, float lifetime, bool sounds)
    {
        StartGame();
        GameObject go = Scenes.Make("Effect");
        AudioSource audio = go.AddComponent<AudioSource>();
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<MeshRenderer>();
        go.AddComponent(effect);
        // Only the marked effects play a sound on the first frame. Each must still exist 0.07
        // seconds before its lifetime ends and be gone 0.13 seconds after it; for
        // DeathBloodController that means alive at 0.73 and gone by 0.93.
        Host.Frame();
        Assert.Equal(sounds, audio.isPlaying);
        Host.Seconds(lifetime - 0.07f);
        Assert.False(go.IsDestroyed());
        Host.Seconds(0.2f);
        Assert.True(go.IsDestroyed());
    }

    [Theory]
    [InlineData("1", "Pistol")]
    [InlineData("2", "MachineGun")]
    [InlineData("3", "BigGun")]
    public void Job31_FireSoundFollowsTheWeapon(string weapon, string clip)
    {
        // Weapon type 1, 2 or 3 picks the pistol, machine gun or big gun clip; the shot plays it
        // and is destroyed within a second.
        PlayerPrefs.SetString(Constants.WEAPON_SELECTED_TYPE, weapon);
        StartGame();
        GameObject shot = Scenes.Make("FireSound");
        AudioSource audio = shot.AddComponent<AudioSource>();
        FireSoundController fire = shot.AddComponent<FireSoundController>();
        fire.pistolClip = new AudioClip("Pistol", 1f);
        fire.machineGunClip = new AudioClip("MachineGun", 1f);
        fire.bigGunClip = new AudioClip("BigGun", 1f);
        Host.Frame();
        Assert.Equal(clip, audio.clip.name);
        Assert.True(audio.isPlaying);
        Host.Seconds(1f);
        Assert.True(shot.IsDestroyed());
    }

    [Theory]
    [InlineData(-25, 75)]
    [InlineData(-150, 0)]
    [InlineData(50, 100)]
    public void Job32_EnemyHealthBarWidthFollowsClampedHealth(int change, int health)
    {
        StartGame();
        EnemyHealthSlider bar = Host.Find("Zombie Unarmed").AddComponent<EnemyHealthSlider>();
        Host.Frame();
        // Full health gives a bar one sixth of the screen width.
        Assert.Equal(Screen.width / 6f, bar.healthBarLength);
        // Health starts at 100 and is clamped to 0..100: -25 gives 75, -150 gives 0 and +50 stays
        // at 100. The width scales with it, so at 75 a 600-wide screen gives 75 pixels.
        bar.AddjustCurrentHealth(change);
        Assert.Equal(health, bar.curHealth);
        Assert.Equal(Screen.width / 6f * health / 100, bar.healthBarLength, 3);
    }
}
