/*
 * Game-over panel. On enable it moves allItems to gameOverPosition, keeping their own z, and 0.01
 * s later applies the selected skin to the Spine skeleton. Its buttons clear Constants.isGameOver
 * and then either restart through the scene manager singleton or load the menu scene.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameOverController : MonoBehaviour
{
    public GameObject allItems;
    public Transform gameOverPosition;
    public SkeletonAnimation player;
    SceneManger sceneManger;

    //OnClick restart btn
    public void OnClickRestartBtn()
    {
        // Cleared first, because the enemy scripts here skip finding the player in Start while the
        // flag is set.
        Constants.isGameOver = false;
        sceneManger = SceneManger.sceneMangerSingleTone;
        sceneManger.RestartGame();
    }

    //OnClick home btn
    public void OnClickHomeBtn()
    {
        Constants.isGameOver = false;
        SceneManager.LoadScene(Constants.MENU_SCENE);
    }

    private void OnEnable()
    {
        Invoke("ChangeSkin", 0.01f);
        allItems.transform.position = new Vector3(gameOverPosition.position.x, gameOverPosition.position.y, allItems.transform.position.z);
    }

    public void ChangeSkin()
    {
        string skinId = Constants.GetSelectedSkin();
        player.skeleton.SetSkin(skinId);
    }
}
