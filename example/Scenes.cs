/*
 * Builds the three scenes in code: Register pairs the menu, level map and game scene indices with
 * builder methods, and each builder creates named objects, adds the game's components and assigns
 * the fields those components read. The layout helpers wrap object creation, placeholder clips and
 * sprites, and trigger colliders. Parents are made before their children, and an object exists
 * before any field is set to it. BuildGame stores shared prefabs in static fields before building
 * the levels, and the public enemy builders hand those same prefabs to every enemy they make.
 */
using System.Collections.Generic;
using Spine.Unity;
using StandIn;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lays out the three scenes by build index, as the engine's scene files would: objects, their
/// scripts and the fields wired in the editor. Art and sound are blank named placeholders. No game
/// logic: everything that happens is the game's own scripts at work.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// These counts size both the level map's button lists and the game scene's level lists, 20
    /// forest and 5 castle entries in each, so changing one keeps map and game in step.
    /// </summary>
    public const int FOREST_LEVELS = 20;
    public const int CASTLE_LEVELS = 5;

    /// <summary>
    /// Each scene index from Constants is paired with its builder method; Program's scene name
    /// table depends on the same indices.
    /// </summary>
    public static void Register()
    {
        Host.Register(Constants.MENU_SCENE, BuildMenu);
        Host.Register(Constants.LEVEL_SCENE, BuildLevelMap);
        Host.Register(Constants.GAME_SCENE, BuildGame);
    }

    #region Layout helpers
    /// <summary>
    /// Sets the tag only when one is given, so a null tag leaves the object untagged. With a
    /// parent, the object is reparented and put at its parent's origin; without one it stays at the
    /// root. The active flag is set last and only sets the object's own state, so an active child
    /// of an inactive parent stays hidden.
    /// </summary>
    public static GameObject Make(string name, GameObject parent = null, bool active = true, string tag = null)
    {
        GameObject go = new GameObject(name);
        if (tag != null)
        {
            go.tag = tag;
        }
        if (parent != null)
        {
            go.transform.parent = parent.transform;
            go.transform.localPosition = Vector3.zero;
        }
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Positions in world space after parenting, so the point does not depend on where the parent
    /// sits: Make("PointA", root, 25, 0) ends at x 25, y 0 for any root position.
    /// </summary>
    public static GameObject Make(string name, GameObject parent, float x, float y, string tag = null)
    {
        GameObject go = Make(name, parent, true, tag);
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>
    /// Creates an active root object with the name and tag and returns what Host.Prefab gives back
    /// for it; callers attach components to that result.
    /// </summary>
    static GameObject Prefab(string name, string tag = null) => Host.Prefab(Make(name, null, true, tag));

    static AudioClip Clip(string name) => new AudioClip(name, 2f);

    /// <summary>
    /// Numbers from 1, so Clips("LevelMusic", 9) gives LevelMusic1 through LevelMusic9; a count of
    /// 0 gives an empty list.
    /// </summary>
    static List<AudioClip> Clips(string name, int count)
    {
        List<AudioClip> clips = new List<AudioClip>();
        for (int i = 1; i <= count; i++)
        {
            clips.Add(Clip(name + i));
        }
        return clips;
    }

    static Text Label(string name, GameObject parent) => Make(name, parent).AddComponent<Text>();

    static Image Picture(string name, GameObject parent, Sprite sprite = null, bool active = true)
    {
        Image image = Make(name, parent, active).AddComponent<Image>();
        image.sprite = sprite;
        return image;
    }

    static SkeletonAnimation Skeleton(string name, GameObject parent, bool active = true) =>
        Make(name, parent, active).AddComponent<SkeletonAnimation>();

    /// <summary>
    /// The clip may be null: EnemyDieSound, HurtSound and DieSound get a source with no clip, and
    /// their clips are stored on the controllers that reference them instead.
    /// </summary>
    static GameObject Sound(string name, AudioClip clip)
    {
        GameObject prefab = Prefab(name);
        prefab.AddComponent<AudioSource>().clip = clip;
        return prefab;
    }

    static T Sound<T>(string name, AudioClip clip) where T : Component => Sound(name, clip).AddComponent<T>();

    /// <summary>
    /// Every body part is a trigger collider on its own child object; the tag is what tells parts
    /// apart, and active false creates the collider on a hidden object.
    /// </summary>
    public static BoxCollider2D Part(string name, GameObject parent, string tag, bool active = true)
    {
        BoxCollider2D collider = Make(name, parent, active, tag).AddComponent<BoxCollider2D>();
        collider.isTrigger = true;
        return collider;
    }

    /// <summary>
    /// Each name becomes one clip in a new controller on a new Animator, kept in argument order;
    /// MeleeZombie with kind Unarmed passes HurtUnarmed then DieUnarmed.
    /// </summary>
    static Animator Animations(GameObject go, params string[] clips)
    {
        Animator animator = go.AddComponent<Animator>();
        List<AnimationClip> list = new List<AnimationClip>();
        foreach (string clip in clips)
        {
            list.Add(new AnimationClip(clip, 0.5f));
        }
        animator.runtimeAnimatorController = new RuntimeAnimatorController(list.ToArray());
        return animator;
    }
    #endregion

    #region Menu (0)
    /// <summary>
    /// Builds a camera, the menu manager with its music source and three menu tracks, then the
    /// panels under one canvas. Of the canvas's direct children only MenuPanel starts active; every
    /// other panel and the coins dialog start hidden.
    /// </summary>
    static void BuildMenu()
    {
        Make("Main Camera", null, true, "MainCamera").AddComponent<Camera>();
        GameObject manager = Make("MenuSceneManager");
        // The manager's AudioSource is the menu music; the same source is handed to both settings
        // switches at the end.
        AudioSource music = manager.AddComponent<AudioSource>();
        MenuSceneManager menu = manager.AddComponent<MenuSceneManager>();
        menu.audioClipList = Clips("MenuMusic", 3);

        GameObject canvas = Make("Canvas");
        menu.menuPanel = Make("MenuPanel", canvas);
        // The title starts hidden inside the visible menu panel; Program prints its active flag
        // after one second.
        menu.titleObject = Make("Title", menu.menuPanel, false);
        menu.worldSelectPanel = Make("WorldSelectPanel", canvas, false);
        menu.castleWorldLockPanel = Make("CastleWorldLockPanel", menu.worldSelectPanel);
        menu.ratePanel = Make("RatePanel", canvas, false);
        menu.settingsPanel = Make("SettingsPanel", canvas, false);

        menu.menuPlayer = Make("MenuPlayer");
        menu.menuPlayerAnimation = menu.menuPlayer.AddComponent<SkeletonAnimation>();

        menu.loadingPanel = Make("LoadingPanel", canvas, false);
        menu.loadingSlider = Make("LoadingSlider", menu.loadingPanel).AddComponent<Slider>();
        menu.levelPlayerAnimation = Skeleton("LoadingPlayer", menu.loadingPanel);
        // The loading player's own transform doubles as the loading position, so both fields point
        // at one object.
        menu.loadingPlayerPosition = menu.levelPlayerAnimation.transform;
        menu.firstForestWorld = Make("FirstForestWorld", menu.loadingPanel, false);
        menu.secondForestWorld = Make("SecondForestWorld", menu.loadingPanel, false);
        menu.thirdForestWorld = Make("ThirdForestWorld", menu.loadingPanel, false);
        menu.castleWorld = Make("CastleWorld", menu.loadingPanel, false);

        // One AdsController serves the menu scene; the gift holds it and, at the end of this
        // block, it gets the gift back, so a finished video can call DoubleCoins.
        AdsController ads = Make("AdsController").AddComponent<AdsController>();
        menu.adsController = ads;

        // daily gift
        menu.dailyGiftPanel = Make("DailyGiftPanel", canvas, false);
        // The gift controller sits on the panel it shows, so its dailyGiftPanel field points to
        // its own object, and the panel's AudioSource carries the gift sound.
        DailyGiftController gift = menu.dailyGiftPanel.AddComponent<DailyGiftController>();
        menu.dailyGiftPanel.AddComponent<AudioSource>().clip = Clip("GiftSound");
        gift.dailyGiftPanel = menu.dailyGiftPanel;
        gift.menuPanel = menu.menuPanel;
        gift.adsController = ads;
        gift.coinText = Label("GiftCoinsText", menu.dailyGiftPanel);
        gift.savedCoinsText = Label("GiftSavedCoinsText", menu.dailyGiftPanel);
        gift.sunBrust = Make("SunBurst", menu.dailyGiftPanel, false);
        gift.doubleUpBtn = Make("DoubleUpBtn", menu.dailyGiftPanel, false);
        gift.doubleUpImage = Make("DoubleUpImage", gift.doubleUpBtn);
        gift.continueImage = Make("ContinueImage", gift.doubleUpBtn, false);
        gift.starParticles = Sound<StarParticleSoundController>("StarParticles", Clip("StarSound")).gameObject;
        ads.dailyGiftController = gift;

        // character select
        menu.characterSelectPlayer = Make("CharacterSelectPlayer", null, false);
        menu.characterSelectPanel = Make("CharacterSelectPanel", canvas, false);
        menu.characterPanelCoinText = Label("CharacterPanelCoinText", menu.characterSelectPanel);
        CharacterSelectController characters = menu.characterSelectPanel.AddComponent<CharacterSelectController>();
        characters.playerAnimation = menu.characterSelectPlayer.AddComponent<SkeletonAnimation>();
        // Character select receives the menu's own player animation and the menu's coin label, so
        // those objects are shared between the two.
        characters.menuPlayerAnimation = menu.menuPlayerAnimation;
        characters.savedCoinsText = menu.characterPanelCoinText;
        characters.playerCoinsText = Label("PlayerCoinsText", menu.characterSelectPanel);
        characters.playerName = Label("PlayerNameText", menu.characterSelectPanel);
        // Only the selected button starts visible; the select and buy buttons start hidden.
        characters.greenButton = Make("SelectedButton", menu.characterSelectPanel);
        characters.blueButton = Make("SelectButton", menu.characterSelectPanel, false);
        characters.redButton = Make("BuyButton", menu.characterSelectPanel, false);
        // The coins dialog sits directly under the canvas and is also given to the shop as its
        // coins dialog.
        characters.coinsBuyGameObject = Make("BuyCoinsDialog", canvas, false);

        // shop
        menu.shopPanel = Make("ShopPanel", canvas, false);
        ShopPanelController shop = menu.shopPanel.AddComponent<ShopPanelController>();
        // Sprites come first so the images below can start with them: the weapon window, an open
        // weapon tab and a closed coins tab, matching the weapon panel shown and the coins panel
        // hidden.
        shop.openTabSprite = new Sprite("OpenTab");
        shop.closeTabSprite = new Sprite("ClosedTab");
        shop.firstWindowSprite = new Sprite("WeaponWindow");
        shop.secondWindowSprite = new Sprite("CoinsWindow");
        shop.panelWindow = Picture("PanelWindow", menu.shopPanel, shop.firstWindowSprite);
        GameObject weaponTab = Make("WeaponTab", menu.shopPanel);
        weaponTab.AddComponent<Image>().sprite = shop.openTabSprite;
        shop.weaponTabBtn = weaponTab.AddComponent<Button>();
        GameObject coinsTab = Make("CoinsTab", menu.shopPanel);
        coinsTab.AddComponent<Image>().sprite = shop.closeTabSprite;
        shop.coinsTabBtn = coinsTab.AddComponent<Button>();
        shop.weaponPanel = Make("WeaponPanel", menu.shopPanel);
        shop.coinsPanel = Make("CoinsPanel", menu.shopPanel, false);
        shop.coinsDialog = characters.coinsBuyGameObject;
        shop.shopCoinsText = Label("ShopCoinsText", menu.shopPanel);
        Make("mg57", shop.weaponPanel);
        Make("ag30", shop.weaponPanel);
        // Both weapons start with the buy button shown and the equip button hidden.
        shop.mg57BuyButton = Make("Mg57BuyButton", shop.weaponPanel);
        shop.mg57EquipButton = Make("Mg57EquipButton", shop.weaponPanel, false);
        shop.ag30BuyButton = Make("Ag30BuyButton", shop.weaponPanel);
        shop.ag30EquipButton = Make("Ag30EquipButton", shop.weaponPanel, false);

        // settings switches, under a parent named after what they switch
        SettingsSwitch("MusicSetting", menu.settingsPanel, music);
        SettingsSwitch("SoundSetting", menu.settingsPanel, music);
    }

    /// <summary>
    /// Builds the panel child named after the setting, then a child named with Switch appended that
    /// holds the controller, its Switch, starting on, and the Image; OnText and OffText are
    /// children of that switch object.
    /// </summary>
    static void SettingsSwitch(string name, GameObject panel, AudioSource music)
    {
        GameObject setting = Make(name, panel);
        GameObject go = Make(name + "Switch", setting);
        SwitchController controller = go.AddComponent<SwitchController>();
        controller.switchScript = go.AddComponent<Switch>();
        controller.switchScript.isOn = true;
        controller.switchImage = go.AddComponent<Image>();
        controller.onText = Label("OnText", go);
        controller.offText = Label("OffText", go);
        controller.toolgeOnSprite = new Sprite("ToggleOn");
        controller.toogleOffSprite = new Sprite("ToggleOff");
        controller.audioSource = music;
    }
    #endregion

    #region Level map (1)
    /// <summary>
    /// Builds the level map: the manager with lock and open sprites, a scroll holding the forest
    /// and castle scrolls and the previous and next buttons, the two terrains, the level buttons
    /// and a hidden loading object. Forest scroll and terrain start shown, the castle ones hidden.
    /// </summary>
    static void BuildLevelMap()
    {
        Make("Main Camera", null, true, "MainCamera").AddComponent<Camera>();
        LevelSceneManager map = Make("LevelSceneManager").AddComponent<LevelSceneManager>();
        map.lockSprite = new Sprite("Lock");
        map.openSpriteWithStars = new Sprite("OpenWithStars");
        map.openSpriteWithoutStars = new Sprite("OpenWithoutStars");
        map.scrollObject = Make("Scroll");
        map.forestScroll = Make("ForestScroll", map.scrollObject);
        map.forestWorldScroll = map.forestScroll.AddComponent<ScrollSnapRect>();
        map.castleScroll = Make("CastleScroll", map.scrollObject, false);
        map.forestTerrain = Make("ForestTerrain");
        map.castleTerrain = Make("CastleTerrain", null, false);
        map.previouesBtn = Make("PreviousBtn", map.scrollObject);
        map.nextBtn = Make("NextBtn", map.scrollObject);
        // Both lists receive the lock sprite, so every level button starts with the lock sprite.
        map.levelObejctList = LevelButtons("Forest Level ", FOREST_LEVELS, map.forestScroll, map.lockSprite);
        map.castleObjectList = LevelButtons("Castle Level ", CASTLE_LEVELS, map.castleScroll, map.lockSprite);
        // The loading object and the level player inside it both start hidden; the player's
        // SkeletonAnimation is on the level player.
        map.loadingObject = Make("Loading", null, false);
        map.loadingSlider = Make("LoadingSlider", map.loadingObject).AddComponent<Slider>();
        map.levelPlayer = Make("LevelPlayer", map.loadingObject, false);
        map.playerAnimation = map.levelPlayer.AddComponent<SkeletonAnimation>();
    }

    // Each button: 0 the number, 1 the katar group (blood, white, red), 2 the inactive sign (white sky, dark sky).
    static List<GameObject> LevelButtons(string name, int count, GameObject scroll, Sprite lockSprite)
    {
        // Names run from 1: "Forest Level " with count 20 gives Forest Level 1 to Forest Level 20.
        // Children are created in the order listed above, which sets their sibling order, and
        // every child starts inactive.
        List<GameObject> buttons = new List<GameObject>();
        for (int i = 1; i <= count; i++)
        {
            GameObject button = Make(name + i, scroll);
            button.AddComponent<Image>().sprite = lockSprite;
            Make("Number", button, false);
            GameObject katar = Make("Katar", button, false);
            Make("KatarBlood", katar, false);
            Make("KatarWhite", katar, false);
            Make("KatarRed", katar, false);
            GameObject sign = Make("InActiveSign", button, false);
            Make("WhiteSky", sign, false);
            Make("DarkSky", sign, false);
            buttons.Add(button);
        }
        return buttons;
    }
    #endregion

    #region Game (2)
    /// <summary>
    /// Shared prefabs set by BuildGame and read by the enemy builders, so every enemy gets the same
    /// objects. MeleeZombie, RangedZombie and Boss are public, and a caller outside BuildGame needs
    /// it to have run first.
    /// </summary>
    static GameObject hurtBlood, damagedText, enemyDieSound, impactEffect;

    static void BuildGame()
    {
        // Tagged with the scene manager tag and created first, so its fields can be filled as the
        // rest of the scene is built.
        GameObject managerObject = Make("SceneManager", null, true, Constants.SCENE_MANAGER_TAG);
        SceneManger manager = managerObject.AddComponent<SceneManger>();

        // pools first, so they are filled before anything spawns from them
        ObjectPooler pooler = Make("ObjectPooler").AddComponent<ObjectPooler>();
        // Three pools by tag: three coin sounds, three coin particles and two blast animations.
        pooler.pools = new List<ObjectPooler.Pool>
        {
            new ObjectPooler.Pool { tag = "CoinSound", prefab = Sound<CoinSoundController>("CoinSound", Clip("Coin")).gameObject, size = 3 },
            new ObjectPooler.Pool { tag = "CoinParticleObject", prefab = Prefab("CoinParticle"), size = 3 },
            new ObjectPooler.Pool { tag = "BlastAnimation", prefab = Prefab("BlastAnimation"), size = 2 }
        };

        hurtBlood = Prefab("HurtBlood");
        hurtBlood.AddComponent<ShotBloodController>();
        damagedText = Prefab("DamageText");
        damagedText.AddComponent<MeshRenderer>();
        damagedText.AddComponent<TextMesh>();
        damagedText.AddComponent<EnemyDamageTextController>();
        // The die sound prefab's source has no clip; its controller holds ZombieDie1 and
        // ZombieDie2.
        enemyDieSound = Sound<EnemyDieSoundController>("EnemyDieSound", null).gameObject;
        enemyDieSound.GetComponent<EnemyDieSoundController>().dieClipList = Clips("ZombieDie", 2);
        impactEffect = Prefab("BulletImpact");
        impactEffect.AddComponent<BulletParticlesController>();

        // The hero is built before the camera, whose follow target it becomes, and before the
        // panels, which give its health controller the slider.
        GameObject hero = BuildHero();
        Camera camera = Make("Main Camera", null, true, "MainCamera").AddComponent<Camera>();
        camera.orthographicSize = 10f;
        camera.gameObject.AddComponent<CameraFollowPlayer>().target = hero;

        // Tagged so it can be found by tag, as Program does to read the music clip; its controller
        // holds LevelMusic1 to LevelMusic9.
        GameObject music = Make("LevelSound", null, true, Constants.LEVEL_SOUND_TAG);
        music.AddComponent<AudioSource>();
        music.AddComponent<LevelSoundController>().levelAudioClips = Clips("LevelMusic", 9);

        GameObject bottom = Make("BottomDestroyer", null, 0, -30);
        bottom.AddComponent<BottomDestroyerController>().sceneManager = manager;

        BuildPanels(manager, hero);

        // Twenty forest levels, each with 10 coins and enemiesNumber 2, holding an unarmed melee
        // zombie at x 30 and a ranged zombie at x 60; list index i holds Forest Level i + 1.
        manager.forestLevels = new List<GameObject>();
        for (int i = 0; i < FOREST_LEVELS; i++)
        {
            GameObject level = Level("Forest Level " + (i + 1), 10, 2);
            MeleeZombie("Zombie Unarmed", level, 30, false);
            RangedZombie("Ranged Zombie 1", level, 60);
            manager.forestLevels.Add(level);
        }
        // Five castle levels, each with 10 coins and enemiesNumber 1, holding a shielded melee
        // zombie at x 30 and a boss at x 80.
        manager.castleLevels = new List<GameObject>();
        for (int i = 0; i < CASTLE_LEVELS; i++)
        {
            GameObject level = Level("Castle Level " + (i + 1), 10, 1);
            MeleeZombie("Zombie Defensive", level, 30, true);
            Boss(level, 80);
            manager.castleLevels.Add(level);
        }
    }

    static GameObject Level(string name, int coins, int enemies)
    {
        GameObject level = Make(name, null, false);
        EnvoirentmentController counts = level.AddComponent<EnvoirentmentController>();
        counts.coinsNumber = coins;
        counts.enemiesNumber = enemies;
        return level;
    }

    /// <summary>
    /// Builds the hero tagged as the player, with no gravity on its body, its skeleton, controllers
    /// and hurt and die sounds, then its trigger body parts.
    /// </summary>
    static GameObject BuildHero()
    {
        GameObject hero = Make("Hero", null, true, Constants.PLAYER_TAG);
        hero.AddComponent<SkeletonAnimation>();
        hero.AddComponent<Rigidbody2D>().gravityScale = 0f;
        hero.AddComponent<Player>();
        PlayerAudioController audio = hero.AddComponent<PlayerAudioController>();
        audio.hurtAudioSource = hero.AddComponent<AudioSource>();
        audio.hurtAudioClip = Clip("HeroHurt");
        PlayerHealthController health = hero.AddComponent<PlayerHealthController>();
        health.hurtSoundObject = Sound("HurtSound", null);
        health.dieSoundObject = Sound("DieSound", null);
        health.maleHurt = Clip("MaleHurt");
        health.femaleHurt = Clip("FemaleHurt");
        health.dieSoundList = Clips("HeroDie", 2);
        hero.AddComponent<TimeBody>();

        Part("Head", hero, Constants.PLAYER_HEAD_TAG);
        Part("Torso", hero, Constants.PLAYER_TORSO_TAG);
        Part("Waist", hero, Constants.PLAYER_WAIST_TAG);
        Part("LeftHand", hero, Constants.PLAYER_LEFT_HAND_TAG);
        Part("RightHand", hero, Constants.PLAYER_RIGHT_HAND_TAG);
        Part("BodyCollider", hero, Constants.PLAYER_BIG_BOSS_ATTACK_COLLIDER);
        Part("Sword", hero, Constants.PLAYER_SWORD_TAG).gameObject.AddComponent<PlayerAttackController>();
        // Each foot part is named after its own tag; both AudioSource fields point to one source
        // on that foot, and each foot holds both step clips.
        foreach (string foot in new[] { Constants.PLAYER_L_F_TAG, Constants.PLAYER_L_R_TAG })
        {
            FootSoundController steps = Part(foot, hero, foot).gameObject.AddComponent<FootSoundController>();
            steps.lFootAS = steps.rFootAS = steps.gameObject.AddComponent<AudioSource>();
            steps.lFootAC = Clip("LeftStep");
            steps.rFootAC = Clip("RightStep");
        }
        return hero;
    }

    /// <summary>
    /// Every panel created directly under the canvas starts hidden, while the HUD items made inside
    /// the game panel are themselves active.
    /// </summary>
    static void BuildPanels(SceneManger manager, GameObject hero)
    {
        GameObject canvas = Make("Canvas");

        manager.gamePanel = Make("GamePanel", canvas, false);
        manager.coinsText = Label("CoinsText", manager.gamePanel);
        Slider healthSlider = Make("HealthSlider", manager.gamePanel).AddComponent<Slider>();
        // The health slider starts full at 1 and is handed to the hero's health controller, so
        // BuildHero must have run first.
        healthSlider.value = 1f;
        hero.GetComponent<PlayerHealthController>().healthSlider = healthSlider;

        manager.levelShowPanel = Make("LevelShowPanel", canvas, false);
        LevelShowController intro = manager.levelShowPanel.AddComponent<LevelShowController>();
        intro.sceneManger = manager;
        intro.levelShowAnimator = manager.levelShowPanel.AddComponent<Animator>();
        intro.levelImage = Picture("LevelImage", manager.levelShowPanel);
        intro.firstNumberImage = Picture("FirstNumber", manager.levelShowPanel).gameObject;
        intro.secondNumberImage = Picture("SecondNumber", manager.levelShowPanel).gameObject;
        intro.numberSpriteList = new List<Sprite>();
        // Ten digit sprites, Number0 to Number9, so a list index equals its digit: index 7 holds
        // Number7.
        for (int i = 0; i < 10; i++)
        {
            intro.numberSpriteList.Add(new Sprite("Number" + i));
        }

        manager.tutorialPanel = Make("TutorialPanel", canvas, false);
        manager.tutorialPanel.AddComponent<AudioSource>();
        TutorialController tutorial = manager.tutorialPanel.AddComponent<TutorialController>();
        tutorial.sceneManger = manager;
        tutorial.tutorialAnimator = manager.tutorialPanel.AddComponent<Animator>();
        // The hand and MoveLeftRight start shown; Shoot, Jump and Ready start hidden, with Prepare
        // shown inside Ready.
        tutorial.handObject = Make("Hand", manager.tutorialPanel);
        tutorial.moveLeftRightObejct = Make("MoveLeftRight", manager.tutorialPanel);
        tutorial.shootObject = Make("Shoot", manager.tutorialPanel, false);
        tutorial.jumpObject = Make("Jump", manager.tutorialPanel, false);
        tutorial.readyObject = Picture("Ready", manager.tutorialPanel, null, false).gameObject;
        Picture("Prepare", tutorial.readyObject);
        // The tutorial receives references to HUD objects; the pause, weapon change, jump and fire
        // buttons are created here inside the game panel, not the tutorial panel.
        tutorial.healthSlider = healthSlider.gameObject;
        tutorial.coinsObject = manager.coinsText.gameObject;
        tutorial.pauseObject = Make("PauseBtn", manager.gamePanel);
        tutorial.weaponChangeObject = Make("WeaponChangeBtn", manager.gamePanel);
        tutorial.jumpButton = Make("JumpBtn", manager.gamePanel);
        tutorial.fireButton = Make("FireBtn", manager.gamePanel);

        manager.pausePanel = Make("PausePanel", canvas, false);
        PauseMenuController pause = manager.pausePanel.AddComponent<PauseMenuController>();
        pause.gamePanel = manager.gamePanel;
        pause.pausePanel = manager.pausePanel;
        pause.settingPanel = Make("SettingPanel", canvas, false);

        manager.saveMePanel = Make("SaveMePanel", canvas, false);
        manager.saveMePanel.AddComponent<SaveMeController>().watchImage = Picture("Watch", manager.saveMePanel);

        manager.gameOverPanel = Make("GameOverPanel", canvas, false);
        GameOverController gameOver = manager.gameOverPanel.AddComponent<GameOverController>();
        gameOver.allItems = Make("AllItems", manager.gameOverPanel);
        gameOver.gameOverPosition = Make("GameOverPosition", manager.gameOverPanel).transform;
        gameOver.player = Skeleton("GameOverPlayer", gameOver.allItems);

        // A second AdsController for this scene, linked both ways with the win controller, so a
        // finished video calls ShowDoubleCoinsCeleb.
        AdsController ads = Make("AdsController").AddComponent<AdsController>();
        manager.levelWinPanel = Make("LevelWinPanel", canvas, false);
        manager.levelWinPanel.AddComponent<AudioSource>();
        LevelWinDoubleCoinsController win = manager.levelWinPanel.AddComponent<LevelWinDoubleCoinsController>();
        win.sceneManger = manager;
        win.adsController = ads;
        ads.levelWinDoubleCoinsController = win;
        win.coinsText = Label("WinCoinsText", manager.levelWinPanel);
        win.savedCoinsText = Label("WinSavedCoinsText", manager.levelWinPanel);
        win.doubleCoinI = Picture("DoubleCoinsImage", manager.levelWinPanel);
        win.continueI = Picture("ContinueImage", manager.levelWinPanel);
        // The continue image stays on an active object with its Image disabled, while the sun
        // burst is hidden by deactivating its object.
        win.continueI.enabled = false;
        win.sunBrust = Make("SunBurst", manager.levelWinPanel, false);
        win.starWinParticles = Sound<StarParticleSoundController>("StarWinParticles", Clip("StarSound")).gameObject;

        GameObject light = Prefab("RespawningLight");
        light.AddComponent<AudioSource>();
        light.AddComponent<Rigidbody2D>();
        light.AddComponent<RespawningLightController>();
        Make("LightSprite", light).AddComponent<SpriteRenderer>();
        manager.respawningLight = light;
    }

    /// <summary>
    /// Takes the zombie's parent as the root, so the zombie must already be parented. Patrol points
    /// go 5 either side of x and the entrance 10 to its left: for x 30, PointA 25, PointB 35,
    /// entrance 20, all siblings of the zombie.
    /// </summary>
    static void Enemy(GameObject zombie, out Transform pointA, out Transform pointB, out Transform entrance, float x)
    {
        GameObject root = zombie.transform.parent.gameObject;
        pointA = Make("PointA", root, x - 5, 0).transform;
        pointB = Make("PointB", root, x + 5, 0).transform;
        entrance = Make("PlayerEntrance", root, x - 10, 0).transform;
        zombie.AddComponent<Rigidbody2D>().gravityScale = 0f;
    }

    // The controller sits on a child of the enemy's root, which its death removes; torso colliders are
    // two levels below it and head colliders three.
    public static EnemyController MeleeZombie(string name, GameObject level, float x, bool shielded)
    {
        // Kind is the text after the last space: "Zombie Unarmed" gives Unarmed and "Zombie
        // Defensive" gives Defensive; a name with no space gives the whole name, since LastIndexOf
        // returns -1.
        string kind = name.Substring(name.LastIndexOf(' ') + 1);
        // The root is made under the level first, then the zombie under it at world (x, 0).
        GameObject zombie = Make(name, Make(name + " Root", level), x, 0);
        Enemy(zombie, out Transform pointA, out Transform pointB, out Transform entrance, x);
        EnemyController enemy = zombie.AddComponent<EnemyController>();
        enemy.pointA = pointA;
        enemy.pointB = pointB;
        enemy.playerEntrance = entrance;
        enemy.enemyAnimator = Animations(zombie, "Hurt" + kind, "Die" + kind);
        enemy.zombieObject = Make("ZombieSkin", zombie);
        enemy.zombieObject.AddComponent<SpriteRenderer>();
        enemy.swordBloodPosition = Make("SwordBloodPosition", zombie, x, 1).transform;
        enemy.hurtBlood = hurtBlood;
        enemy.damagedText = damagedText;
        enemy.enemyDieAudioObject = enemyDieSound;
        // The sword collider starts on a hidden object; the torso, back and head colliders below
        // start active.
        enemy.zombieSwordCollider = Part("SwordCollider", zombie, Constants.ENEMY_SWORD_COLLIDER_TAG, false).gameObject;
        GameObject body = Make("Body", zombie);
        Part("Torso", body, Constants.ENEMY_TORSO_TAG);
        Part("Back", body, Constants.ENEMEY_BACK_COLLIDER);
        Part("Head", Make("Neck", body), Constants.ENEMY_HEAD_TAG);
        // The hand is a trigger tagged Zombie_hand whose attack controller holds the zombie and
        // the shared hurt blood.
        ZombieAttackController blow = Part("Hand", zombie, "Zombie_hand").gameObject.AddComponent<ZombieAttackController>();
        blow.zombie = zombie;
        blow.hurtBlood = hurtBlood;
        // Only shielded zombies get a shield: one trigger object carries both the shield
        // controller, with the shared impact effect, and the shield attack.
        if (shielded)
        {
            GameObject shield = Part("Shield", zombie, Constants.ENEMY_SHIELD_TAG).gameObject;
            enemy.shieldController = shield.AddComponent<ZombieShieldController>();
            enemy.shieldController.bulletImpactEffect = impactEffect;
            EnemySheildAttack push = shield.AddComponent<EnemySheildAttack>();
            push.zombie = zombie;
            push.hurtBlood = hurtBlood;
        }
        return enemy;
    }

    /// <summary>
    /// Built like MeleeZombie but with its own tags, a fire position at world (x - 1, 1) and no
    /// back collider or hand; canFire starts false.
    /// </summary>
    public static RangedEnemyController RangedZombie(string name, GameObject level, float x)
    {
        GameObject zombie = Make(name, Make(name + " Root", level), x, 0);
        Enemy(zombie, out Transform pointA, out Transform pointB, out Transform entrance, x);
        RangedEnemyController enemy = zombie.AddComponent<RangedEnemyController>();
        enemy.canFire = false;
        enemy.pointA = pointA;
        enemy.pointB = pointB;
        enemy.playerEntrance = entrance;
        enemy.enemyAnimator = Animations(zombie, "HurtRanged", "DieRanged");
        enemy.zombieObject = Make("ZombieSkin", zombie);
        enemy.zombieObject.AddComponent<SpriteRenderer>();
        enemy.firePosition = Make("FirePosition", zombie, x - 1, 1).transform;
        enemy.swordBloodPosition = Make("SwordBloodPosition", zombie, x, 1).transform;
        enemy.hurtBlood = hurtBlood;
        enemy.enemyDieSoundObject = enemyDieSound;
        enemy.zombieSwordCollider = Part("SwordCollider", zombie, Constants.ENEMY_RANGED_SWORD_COLLIDER, false).gameObject;
        GameObject body = Make("Body", zombie);
        Part("Torso", body, Constants.ENEMY_RANGED_TORSO_TAG);
        Part("Head", Make("Neck", body), Constants.ENEMY_RANGED_HEAD_TAG);
        // One bullet prefab is made per call, tagged as an enemy bullet with a trigger collider;
        // enemyBullets holds three references to that same object.
        GameObject bullet = Prefab("EnemyBullet", Constants.ENEMY_BULLET);
        bullet.AddComponent<BoxCollider2D>().isTrigger = true;
        EnemyBulletController shot = bullet.AddComponent<EnemyBulletController>();
        shot.hurtBlood = hurtBlood;
        enemy.enemyBullets = new[] { bullet, bullet, bullet };
        return enemy;
    }

    /// <summary>
    /// Builds one boss under its own root at world (x, 0), with the same patrol and entrance points
    /// as the zombies; its blood position sits at (x, 2).
    /// </summary>
    public static BossEnemyController Boss(GameObject level, float x)
    {
        GameObject boss = Make("Boss", Make("Boss Root", level), x, 0);
        Enemy(boss, out Transform pointA, out Transform pointB, out Transform entrance, x);
        BossEnemyController enemy = boss.AddComponent<BossEnemyController>();
        enemy.pointA = pointA;
        enemy.pointB = pointB;
        enemy.playerEntrance = entrance;
        enemy.enemyAnimator = Animations(boss, "HurtHulk", "DieHulk");
        enemy.zombieObject = Make("ZombieSkin", boss);
        enemy.zombieObject.AddComponent<SpriteRenderer>();
        enemy.swordBloodPosition = Make("SwordBloodPosition", boss, x, 2).transform;
        enemy.hurtBlood = hurtBlood;
        enemy.hurtBloodList = new List<GameObject> { hurtBlood };
        // The melee collider has no tag and starts hidden; the boss sword is an active trigger
        // tagged Boss_sword, with a trail and an attack controller holding the boss.
        enemy.zombieSwordCollider = Part("MeleeCollider", boss, null, false).gameObject;
        enemy.swordCollider = Part("BossSword", boss, "Boss_sword");
        enemy.swordTrail = enemy.swordCollider.gameObject.AddComponent<TrailRenderer>();
        ZombieAttackController blow = enemy.swordCollider.gameObject.AddComponent<ZombieAttackController>();
        blow.zombie = boss;
        blow.hurtBlood = hurtBlood;
        GameObject body = Make("Body", boss);
        Part("Torso", body, Constants.BIG_ENEMY_TORSO);
        Part("Leg", body, Constants.BIG_ENEMY_LEG);
        Part("Head", Make("Neck", body), Constants.BIG_ENEMY_HEAD);
        return enemy;
    }
    #endregion
}
