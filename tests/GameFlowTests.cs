/*
 * Tests the game scene's flow: the level intro, the tutorial, level music, pause, death with its
 * save-me offer, game over and the level-won panel. Each test first sets static Constants and
 * PlayerPrefs values, then loads the scene through StartGame or Host.LoadScene. It drives the
 * controllers by calling their click handlers and methods directly, and advances frames or seconds
 * before asserting on panels, gameState, music and saved progress. After a reload the old
 * SceneManger compares equal to null, and the new one is read from sceneMangerSingleTone.
 */
using Spine.Unity;
using StandIn;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;
using States = SceneManger.GameStates;

/// <summary>
/// Jobs 13 to 15 and 27 to 30: the game scene's intro, tutorial, music, pause, game over, save me
/// and level won, and the SceneManger rules they rest on.
/// </summary>
public class GameFlowTests : GameTest
{

    /// <summary>
    /// The music source is looked up afresh on each call rather than kept.
    /// </summary>
    static AudioSource Music() => Host.Find("LevelSound").GetComponent<AudioSource>();

    static LevelWinDoubleCoinsController Win(SceneManger game) => game.levelWinPanel.GetComponent<LevelWinDoubleCoinsController>();

    // Every enemy of the level in play takes a killing hit.
    static void KillAll(SceneManger game)
    {
        // The level list is chosen by the selected world and indexed by the game's current level,
        // so only enemies under that level object are hit.
        GameObject level = (Constants.selectedWorld == Constants.WORLDS.Forest ? game.forestLevels : game.castleLevels)[game.level];
        foreach (EnemyController enemy in level.GetComponentsInChildren<EnemyController>())
        {
            enemy.PlayEnemyHurtAnimation(100, Vector2.zero);
        }
        foreach (RangedEnemyController enemy in level.GetComponentsInChildren<RangedEnemyController>())
        {
            enemy.PlayRangedEnemyHurtAnimation(100, Vector2.zero);
        }
    }

    [Fact]
    public void Job13_IntroShowsTheOneBasedLevelFadesOutAndHandsOverToPlay()
    {
        // Marking the tutorial done lets the intro lead straight into play. Index 11 is shown
        // one-based as 12, so two digit sprites appear.
        PlayerPrefs.SetString(Constants.TUTORIAL_COMPLETE_PREF, Constants.OK);
        Constants.SELECTED_LEVEL = 11;
        Host.LoadScene(Constants.GAME_SCENE);
        Host.Frame();
        SceneManger game = SceneManger.sceneMangerSingleTone;
        Image levelImage = Find<Image>("LevelImage");

        Assert.True(game.levelShowPanel.activeSelf);
        Assert.Equal("Number1", Find<Image>("FirstNumber").sprite.name);
        Assert.Equal("Number2", Find<Image>("SecondNumber").sprite.name);
        // At 2.4 seconds the level image is half faded or less while the game panel is still
        // hidden. Half a second later it is clear, the intro closes and play begins.
        Host.Seconds(2.4f);
        Assert.InRange(levelImage.color.a, 0.05f, 0.5f);
        Assert.False(game.gamePanel.activeSelf);

        Host.Seconds(0.5f);
        Assert.Equal(0f, levelImage.color.a);
        Assert.False(game.levelShowPanel.activeSelf);
        Assert.True(game.gamePanel.activeSelf);
        Assert.Equal(States.playing, game.gameState);
    }

    /// <summary>
    /// Level index 8 shows the single sprite Number9 and no second sprite, with the two-number flag
    /// off. The ?. lets a null second sprite compare as a null name.
    /// </summary>
    [Theory]
    [InlineData(8, "Number9", null, false)]
    public void IntroShowsOneDigitUpToNineAndTwoFromTen(int level, string first, string second, bool two)
    {
        Constants.SELECTED_LEVEL = level;
        Host.LoadScene(Constants.GAME_SCENE);
        Host.Frame();
        Assert.Equal(first, Find<Image>("FirstNumber").sprite.name);
        Assert.Equal(second, Find<Image>("SecondNumber").sprite?.name);
        Assert.Equal(two, Find<Animator>("LevelShowPanel").GetBool("canShowTwoNumbers"));
    }

    [Fact]
    public void Job14_TutorialStepsFromMoveToBattleAndSavesThatItIsDone()
    {
        // Without the tutorial marked done, the state stays at starting with only the move hint
        // shown. Each step swaps hint and buttons, and the ready message records the tutorial as
        // complete.
        SceneManger game = StartGame(false);
        TutorialController tutorial = Find<TutorialController>("TutorialPanel");
        Assert.True(game.tutorialPanel.activeSelf && tutorial.moveLeftRightObejct.activeSelf);
        Assert.False(tutorial.healthSlider.activeSelf || tutorial.fireButton.activeSelf || tutorial.pauseObject.activeSelf);
        Assert.Equal(States.starting, game.gameState);

        tutorial.ChangeToShoot();
        Assert.True(tutorial.shootObject.activeSelf && tutorial.fireButton.activeSelf);
        Assert.False(tutorial.moveLeftRightObejct.activeSelf);
        tutorial.ChangeToJump();
        Assert.True(tutorial.jumpObject.activeSelf && tutorial.jumpButton.activeSelf);
        Assert.False(tutorial.shootObject.activeSelf);
        tutorial.ShowReadyMessage();
        Assert.True(tutorial.readyObject.activeSelf);
        Assert.True(Constants.isTutotrialComplete());

        // Four seconds after the ready message, play begins with the HUD shown and the music
        // playing.
        Host.Seconds(4f);
        Assert.Equal(States.playing, game.gameState);
        Assert.False(game.tutorialPanel.activeSelf);
        Assert.True(tutorial.healthSlider.activeSelf && tutorial.coinsObject.activeSelf && tutorial.pauseObject.activeSelf);
        Assert.True(Music().isPlaying);
    }

    [Theory]
    [InlineData(0, false)]
    [InlineData(2, true)]
    public void Job14_SkipStartsPlayAtOnceAndOffersWeaponChangeOnlyWithASecondWeapon(int weapons, bool change)
    {
        // The weapon-change control appears after skipping only when the saved weapon number is 2,
        // not 0.
        PlayerPrefs.SetInt(Constants.WEAPON_NUMBER, weapons);
        SceneManger game = StartGame(false);
        TutorialController tutorial = Find<TutorialController>("TutorialPanel");
        tutorial.ClickOnSkipBtn();

        Assert.Equal(States.playing, game.gameState);
        Assert.True(Constants.isTutotrialComplete());
        Assert.False(game.tutorialPanel.activeSelf);
        Assert.True(tutorial.healthSlider.activeSelf && tutorial.jumpButton.activeSelf && tutorial.fireButton.activeSelf);
        Assert.Equal(change, tutorial.weaponChangeObject.activeSelf);
    }

    /// <summary>
    /// Rows check the clip chosen by world and level index. With music pref "1" the clip plays,
    /// loops and uses the saved volume 0.3. With "0" the clip is still assigned but not playing.
    /// </summary>
    [Theory]
    [InlineData(Constants.WORLDS.Forest, 0, "1", "LevelMusic1")]
    [InlineData(Constants.WORLDS.Forest, 12, "1", "LevelMusic4")]
    [InlineData(Constants.WORLDS.Castle, 3, "1", "LevelMusic4")]
    [InlineData(Constants.WORLDS.Forest, 2, "0", "LevelMusic3")]
    public void Job15_LevelMusicPicksItsClipByWorldAndLevelAndLoopsWhenMusicIsOn(Constants.WORLDS world, int level, string on, string clip)
    {
        Constants.selectedWorld = world;
        Constants.SELECTED_LEVEL = level;
        PlayerPrefs.SetString(Constants.MUSIC_PREF, on);
        PlayerPrefs.SetString(Constants.MUSIC_VOLUME_PREF, "0.3");
        StartGame();

        Assert.Equal(clip, Music().clip.name);
        Assert.Equal(on == "1", Music().isPlaying);
        if (on == "1")
        {
            Assert.True(Music().loop);
            Assert.Equal(0.3f, Music().volume);
        }
    }

    [Fact]
    public void Job27_PauseStopsTimeAndResumeRunsIt()
    {
        SceneManger game = StartGame();
        PauseMenuController pause = Find<PauseMenuController>("PausePanel");
        // Pause sets timeScale to 0 and swaps the game panel for the pause panel. Resume restores
        // 1 and swaps them back.
        game.ClickOnPauseBtn();
        Host.Frame();
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(States.paused, game.gameState);
        Assert.True(game.pausePanel.activeSelf);
        Assert.False(game.gamePanel.activeSelf);

        pause.ClickOnResumeBtn();
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(States.playing, game.gameState);
        Assert.True(game.gamePanel.activeSelf);
        Assert.False(game.pausePanel.activeSelf);

        game.ClickOnPauseBtn();
        // Settings hides the panel passed in and shows the settings panel.
        pause.ClickOnSettingBtn(game.pausePanel);
        Assert.True(pause.settingPanel.activeSelf);
        Assert.False(game.pausePanel.activeSelf);
    }

    [Theory]
    [InlineData(true, Constants.GAME_SCENE)]
    [InlineData(false, Constants.MENU_SCENE)]
    public void Job27_RestartAndExitLoadTheirSceneWithTimeRunning(bool restart, int scene)
    {
        // Restart loads the game scene and exit loads the menu. Either way the old manager is
        // destroyed and timeScale is back to 1, though the click came while paused.
        SceneManger game = StartGame();
        game.ClickOnPauseBtn();
        Host.Frame();
        PauseMenuController pause = Find<PauseMenuController>("PausePanel");
        if (restart)
        {
            pause.ClickOnRestartBtn();
        }
        else
        {
            pause.ClickOnExitBtn();
        }
        Host.Frame();
        Assert.True(game == null);
        Assert.Equal(scene, Host.ActiveScene);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void Job28_DeathThenDecliningTheSaveShowsGameOverWithTheSkinAndRestartReplaysTheLevel()
    {
        // The saved skin must reach the game-over preview. Level index 4 is later matched by the
        // object named Forest Level 5.
        PlayerPrefs.SetString(Constants.SELECTED_SKIN, "BeardyBuck");
        Constants.SELECTED_LEVEL = 4;
        SceneManger game = StartGame();
        // The first death offers save-me, with the game panel hidden and the music stopped.
        Hero.GetComponent<PlayerHealthController>().DecreasePlayerHealth(1f, true);
        Host.Frame();
        Assert.Equal(States.trySaving, game.gameState);
        Assert.True(game.saveMePanel.activeSelf);
        Assert.False(game.gamePanel.activeSelf || Music().isPlaying);

        // Declining shows game over after two frames. Restart then reloads the same level and
        // clears the game-over flag.
        game.ClickOnSaveMeCancelBtn();
        Host.Frame(2);
        GameOverController over = Find<GameOverController>("GameOverPanel");
        Assert.Equal(States.gameOver, game.gameState);
        Assert.True(game.gameOverPanel.activeSelf);
        Assert.False(game.saveMePanel.activeSelf);
        Assert.Equal("BeardyBuck", over.player.skeleton.Skin);

        over.OnClickRestartBtn();
        Host.Frame(2);
        Assert.True(game == null);
        Assert.False(Constants.isGameOver);
        Assert.Equal(4, SceneManger.sceneMangerSingleTone.level);
        Assert.True(Host.Find("Forest Level 5").activeSelf);
    }

    [Fact]
    public void Job29_SaveMeRefillsHealthRewindsTheHeroDropsTheLightAndResumesPlay()
    {
        SceneManger game = StartGame();
        GameObject hero = Hero;
        // The hero stays at x 4 for ten frames so there is history to rewind.
        hero.transform.position = new Vector3(4, 0, 0);
        Host.Frame(10);
        hero.GetComponent<PlayerHealthController>().DecreasePlayerHealth(1f, true);
        Host.Frame();
        Assert.True(game.saveMePanel.activeSelf);

        // Saving refills the slider and shows the respawning light. Within five seconds the hero
        // is back at x 0, the light is gone, alpha is full and play resumes with music.
        game.ClickOnSaveMeBtn();
        Assert.False(game.saveMePanel.activeSelf);
        Assert.Equal(1f, Find<Slider>("HealthSlider").value);
        Assert.NotNull(Host.Find("RespawningLight"));

        Host.Seconds(5f);
        Assert.Equal(0f, hero.transform.position.x);
        Assert.Null(Host.Find("RespawningLight"));
        Assert.Equal(1f, hero.GetComponent<SkeletonAnimation>().skeleton.Color.a);
        Assert.Equal(States.playing, game.gameState);
        Assert.False(Constants.isGameOver);
        Assert.True(game.gamePanel.activeSelf && Music().isPlaying);

        // A second death in the same play goes straight to game over.
        hero.GetComponent<PlayerHealthController>().DecreasePlayerHealth(1f, true);
        Host.Frame();
        Assert.Equal(States.gameOver, game.gameState);
        Assert.True(game.gameOverPanel.activeSelf);
    }

    [Fact]
    public void Job29_RecordingStopsInANoRecordZoneAndGoesOnAfterIt()
    {
        StartGame();
        TimeBody body = Hero.GetComponent<TimeBody>();
        StopRecordController zone = new GameObject("NoRecordZone").AddComponent<StopRecordController>();
        Host.Frame();
        Collider2D heroBody = Host.Find("BodyCollider").GetComponent<Collider2D>();

        // A contact with the torso tag that isn't the hero's body collider leaves recording on.
        zone.SendMessage("OnTriggerEnter2D", Contact(Constants.PLAYER_TORSO_TAG));
        Assert.True(body.canRecord);
        // The body collider entering stops recording, so five frames add no points. Leaving
        // restarts it, and five frames add five.
        zone.SendMessage("OnTriggerEnter2D", heroBody);
        int count = body.PointsInTime.Count;
        Host.Frame(5);
        Assert.Equal(count, body.PointsInTime.Count);

        zone.SendMessage("OnTriggerExit2D", heroBody);
        Host.Frame(5);
        Assert.Equal(count + 5, body.PointsInTime.Count);
    }

    [Fact]
    public void OnlyTheFirstGameOverOfAPlayOffersASaveAndHomeLeavesForTheMenu()
    {
        // The first game over offers save-me. After saving, the bottom destroyer catching the
        // player ends the game with no offer and the music stopped.
        SceneManger game = StartGame();
        game.GameOver();
        Assert.True(game.saveMePanel.activeSelf);
        game.ClickOnSaveMeBtn();
        Host.Seconds(5f);
        Assert.Equal(States.playing, game.gameState);

        Host.Find("BottomDestroyer").SendMessage("OnTriggerEnter2D", Contact(Constants.PLAYER_TAG));
        Assert.Equal(States.gameOver, game.gameState);
        Assert.True(game.gameOverPanel.activeSelf);
        Assert.False(game.saveMePanel.activeSelf || Music().isPlaying);

        // Home loads the menu and clears the game-over flag.
        Find<GameOverController>("GameOverPanel").OnClickHomeBtn();
        Host.Frame();
        Assert.Equal(Constants.MENU_SCENE, Host.ActiveScene);
        Assert.False(Constants.isGameOver);
    }

    [Fact]
    public void Job30_LastKillSavesTheResultShowsTheWinPanelThenDoubleAndContinue()
    {
        // 100 saved coins plus 6 collected make the 106 expected after the win.
        PlayerPrefs.SetInt(Constants.SAVED_COINS, 100);
        SceneManger game = StartGame();
        for (int i = 0; i < 6; i++)
        {
            game.IncreaseCoins();
        }
        // Killing only the unarmed zombie keeps the win panel closed.
        Find<EnemyController>("Zombie Unarmed").PlayEnemyHurtAnimation(100, Vector2.zero);
        Assert.False(game.levelWinPanel.activeSelf);
        // The last kill opens the panel. It stores "2" for level "0", keeps the last saved level
        // at "0", saves 106 and lowers the music to 0.1.
        Find<RangedEnemyController>("Ranged Zombie 1").PlayRangedEnemyHurtAnimation(100, Vector2.zero);

        Assert.True(game.levelWinPanel.activeSelf);
        Assert.False(game.gamePanel.activeSelf);
        Assert.Equal("2", Constants.GetSavedLevel("0"));
        Assert.Equal("0", Constants.GetLastSavedLevel());
        Assert.Equal(106, Constants.GetSavedCoins());
        Assert.Equal("6", Find<Text>("WinCoinsText").text);
        Assert.Equal("106", Find<Text>("WinSavedCoinsText").text);
        Assert.Equal(0.1f, Music().volume);

        // Ads are initialised so the double button can pay out. 6 doubled is 12, and 100 plus 12
        // is 112.
        Advertisement.Initialize("game");
        Win(game).ClickOnDoubleBtn(game.levelWinPanel);
        Assert.Equal("12", Find<Text>("WinCoinsText").text);
        Assert.Equal("112", Find<Text>("WinSavedCoinsText").text);
        Assert.Equal(112, Constants.GetSavedCoins());

        // The second press continues to level index 1, the object named Forest Level 2.
        Win(game).ClickOnDoubleBtn(game.levelWinPanel);
        Host.Frame(2);
        Assert.True(game == null);
        Assert.Equal(1, SceneManger.sceneMangerSingleTone.level);
        Assert.True(Host.Find("Forest Level 2").activeSelf);
        Assert.False(Constants.isGameOver);
    }

    /// <summary>
    /// Stars depend on coins collected against the level's coin total, which box coins raise. 10
    /// coins give 3 stars and 4 give 1, while 10 with 6 box coins added give 2.
    /// </summary>
    [Theory]
    [InlineData(10, 0, "3")]
    [InlineData(4, 0, "1")]
    [InlineData(10, 6, "2")]
    public void LevelWonGivesStarsByCoinsGainedAgainstTheLevelsCoinsWithBoxCoins(int coins, int boxCoins, string stars)
    {
        SceneManger game = StartGame();
        for (int i = 0; i < coins; i++)
        {
            game.IncreaseCoins();
        }
        game.IncreaseLevelCoins(boxCoins);
        KillAll(game);
        Assert.Equal(stars, Constants.GetSavedLevel("0"));
    }

    [Fact]
    public void Job30_AfterTheWorldsLastLevelContinueOrCancelGoesToTheMenuAndTheNextPlayRuns()
    {
        // Starting at the second-to-last forest index means one continue reaches the last level.
        Constants.SELECTED_LEVEL = Scenes.FOREST_LEVELS - 2;
        SceneManger game = StartGame();
        KillAll(game);
        Win(game).ClickOnCancelBtn(game.levelWinPanel);
        Host.Seconds(3f);
        game = SceneManger.sceneMangerSingleTone;
        Assert.Equal(Scenes.FOREST_LEVELS - 1, game.level);

        // Cancelling after the world's last level goes to the menu instead of a next level.
        KillAll(game);
        Win(game).ClickOnCancelBtn(game.levelWinPanel);
        Host.Frame();
        Assert.Equal(Constants.MENU_SCENE, Host.ActiveScene);
        Assert.False(Constants.isGameOver);

        Constants.selectedWorld = Constants.WORLDS.Castle;
        Constants.SELECTED_LEVEL = Scenes.CASTLE_LEVELS - 1;
        // After the castle's last level, two presses of the double button also end at the menu.
        game = StartGame();
        KillAll(game);
        Advertisement.Initialize("game");
        Win(game).ClickOnDoubleBtn(game.levelWinPanel);
        Win(game).ClickOnDoubleBtn(game.levelWinPanel);
        Host.Frame();
        Assert.Equal(Constants.MENU_SCENE, Host.ActiveScene);

        // A new play from level 0 starts with the game-over flag clear and the hero's time body
        // already recording.
        Constants.SELECTED_LEVEL = 0;
        StartGame();
        Assert.False(Constants.isGameOver);
        Assert.NotEmpty(Hero.GetComponent<TimeBody>().PointsInTime);
    }
}
