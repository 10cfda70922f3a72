using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Game scene manager: activates the selected level's content, runs the intro, tutorial, play,
/// pause, save-me, game-over and win steps, and counts the coins and kills of this play.
/// </summary>
public class SceneManger : MonoBehaviour
{
    public static SceneManger sceneMangerSingleTone;

    public enum GameStates
    {
        starting, playing, paused, trySaving, gameOver
    }

    public GameStates gameState = GameStates.starting;
    public int level;

    //each level's content, with its EnvoirentmentController, by zero-based level
    public List<GameObject> forestLevels;
    public List<GameObject> castleLevels;

    //panels
    public GameObject levelShowPanel;
    public GameObject gamePanel;
    public GameObject tutorialPanel;
    public GameObject pausePanel;
    public GameObject saveMePanel;
    public GameObject gameOverPanel;
    public GameObject levelWinPanel;

    public Text coinsText;//HUD coins
    public GameObject respawningLight;//prefab with RespawningLightController

    private GameObject playerObject;
    private Player player;
    private PlayerHealthController playerHealthController;
    private TimeBody timeBody;
    private LevelSoundController levelSoundController;

    private int coinsGained;
    private int levelCoins;
    private int enemiesKilled;
    private int enemiesNumber;
    private bool isSaveOffered;

    public int CoinsGained
    {
        get { return coinsGained; }
    }

    void Awake()
    {
        sceneMangerSingleTone = this;
        level = Constants.SELECTED_LEVEL;
    }

    void Start()
    {
        playerObject = GameObject.FindWithTag(Constants.PLAYER_TAG);
        player = playerObject.GetComponent<Player>();
        playerHealthController = playerObject.GetComponent<PlayerHealthController>();
        timeBody = playerObject.GetComponent<TimeBody>();
        levelSoundController = GameObject.FindWithTag(Constants.LEVEL_SOUND_TAG).GetComponent<LevelSoundController>();

        List<GameObject> levels;
        if (Constants.selectedWorld == Constants.WORLDS.Forest)
        {
            levels = forestLevels;
        }
        else
        {
            levels = castleLevels;
        }
        GameObject levelObject = levels[level];
        levelObject.SetActive(true);

        // The win panel goes to the menu after the world's last level.
        LevelWinDoubleCoinsController levelWin = levelWinPanel.GetComponent<LevelWinDoubleCoinsController>();
        levelWin.spriteName = levelObject.name;
        levelWin.checkName = levels[levels.Count - 1].name;

        EnvoirentmentController envoirentmentController = levelObject.GetComponent<EnvoirentmentController>();
        levelCoins = envoirentmentController.coinsNumber;
        enemiesNumber = envoirentmentController.enemiesNumber;

        coinsText.text = coinsGained.ToString();
        levelShowPanel.SetActive(true);
    }

    public void IncreaseCoins()
    {
        coinsGained++;
        coinsText.text = coinsGained.ToString();
    }

    // Coins from broken boxes count towards the level's total.
    public void IncreaseLevelCoins(int coins)
    {
        levelCoins += coins;
    }

    public void IncreaseEnemies()
    {
        enemiesKilled++;
        // The last enemy killed wins the level.
        if (enemiesKilled == enemiesNumber)
        {
            LevelWon();
        }
    }

    /// <summary>
    /// Called at the end of the intro and of a respawn; only the intro goes on to the tutorial or
    /// to play.
    /// </summary>
    public void EnableGamePanel()
    {
        levelShowPanel.SetActive(false);
        gamePanel.SetActive(true);

        if (gameState == GameStates.starting)
        {
            if (!Constants.isTutotrialComplete())
            {
                tutorialPanel.SetActive(true);
            }
            else
            {
                StartGameAfterTutorial();
            }
        }
    }

    public void StartGameAfterTutorial()
    {
        gameState = GameStates.playing;
        if (Constants.selectedWorld == Constants.WORLDS.Forest)
        {
            levelSoundController.PlayForestLevelMusic();
        }
        else
        {
            levelSoundController.PlayCastleLevelMusic();
        }
    }

    /// <summary>
    /// The first game over of this play offers a save; the next one ends it.
    /// </summary>
    public void GameOver()
    {
        Constants.isGameOver = true;
        gamePanel.SetActive(false);
        levelSoundController.PauseMusic();

        if (!isSaveOffered)
        {
            isSaveOffered = true;
            gameState = GameStates.trySaving;
            saveMePanel.SetActive(true);
        }
        else
        {
            gameState = GameStates.gameOver;
            levelSoundController.StopMusic();
            gameOverPanel.SetActive(true);
        }
    }

    public void RestartGame()
    {
        // Time scale survives scene loads, so it is reset before reloading.
        Time.timeScale = 1.0f;
        SceneManager.LoadScene(Constants.GAME_SCENE);
    }

    public void LoadNextLevel()
    {
        Constants.SELECTED_LEVEL = level + 1;
        SceneManager.LoadScene(Constants.GAME_SCENE);
    }

    // PauseMenuController.ClickOnResumeBtn undoes exactly this.
    public void ClickOnPauseBtn()
    {
        gamePanel.SetActive(false);
        pausePanel.SetActive(true);
        Time.timeScale = 0f;
        gameState = GameStates.paused;
    }

    /// <summary>
    /// Refills health and rewinds the hero; the respawning light resumes play and calls
    /// EnableGamePanel when it is done.
    /// </summary>
    public void ClickOnSaveMeBtn()
    {
        saveMePanel.SetActive(false);
        playerHealthController.CompletePlayerHealth();
        player.PlayIdleAnimation();
        timeBody.StartRewind();
        Instantiate(respawningLight, playerObject.transform.position, Quaternion.identity);
    }

    public void ClickOnSaveMeCancelBtn()
    {
        saveMePanel.SetActive(false);
        gameState = GameStates.gameOver;
        levelSoundController.StopMusic();
        gameOverPanel.SetActive(true);
    }

    /// <summary>
    /// Stars: 3 for all the level's coins, 2 from half of them, else 1.
    /// </summary>
    private void LevelWon()
    {
        Constants.isGameOver = true;
        gameState = GameStates.gameOver;

        int stars = 1;
        if (coinsGained >= levelCoins)
        {
            stars = 3;
        }
        else if (coinsGained * 2 >= levelCoins)
        {
            stars = 2;
        }

        Constants.SaveLevel(level.ToString(), stars.ToString());
        PlayerPrefs.SetString(Constants.LAST_LEVEL_SAVED, level.ToString());
        PlayerPrefs.SetInt(Constants.SAVED_COINS, Constants.GetSavedCoins() + coinsGained);

        levelSoundController.LowMusicVolume();
        gamePanel.SetActive(false);
        levelWinPanel.SetActive(true);
    }
}
