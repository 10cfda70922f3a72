/*
 * Handles the pause-menu buttons in the game scene. Resume brings back the game panel, sets the
 * time scale to 1 and marks the scene manager's state as playing. Restart and exit also reset the
 * time scale before loading the game or menu scene, because Time.timeScale carries over between
 * scenes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PauseMenuController : MonoBehaviour {
    public GameObject gamePanel;
    public GameObject pausePanel;
    public GameObject settingPanel;
    private SceneManger sceneManager;
	// Use this for initialization
	void Start () {
        // Needs an object tagged SceneManager that carries a SceneManger component;
        // ClickOnResumeBtn uses it.
        GameObject sceneManagerObject = GameObject.FindGameObjectWithTag("SceneManager");
        sceneManager = sceneManagerObject.GetComponent<SceneManger>();
	}

    public void ClickOnResumeBtn() {
        gamePanel.SetActive(true);
        pausePanel.SetActive(false);
        Time.timeScale = 1.0f;
        sceneManager.gameState = SceneManger.GameStates.playing;
    }

    public void ClickOnRestartBtn() {
        Time.timeScale = 1.0f;
        SceneManager.LoadScene(Constants.GAME_SCENE);
    }

    public void ClickOnExitBtn() {
        Time.timeScale = 1.0f;
        SceneManager.LoadScene(Constants.MENU_SCENE);
    }

    /// <summary>
    /// Hides the panel passed in by the button, which is not necessarily the pausePanel field.
    /// </summary>
    public void ClickOnSettingBtn(GameObject pausePanel) {
        settingPanel.SetActive(true);
        pausePanel.SetActive(false);
    }
}
