/*
 * Drives the level-win coin panel. OnEnable shows the saved total and the coins gained this level.
 * The double button first shows a rewarded ad, and ShowDoubleCoinsCeleb then doubles the shown
 * amount, adds coins to the saved total and swaps the double image for the continue image. After
 * that, the same button, like the cancel button, requests a new ad and leaves for either the next
 * level or the menu while resetting the panel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelWinDoubleCoinsController : MonoBehaviour
{
    public SceneManger sceneManger;
    public Image doubleCoinI;
    public Image continueI;
    public Text coinsText;
    public Text savedCoinsText;
    
    public GameObject starWinParticles;
    public GameObject sunBrust;
    
    public string spriteName;
    public string checkName;

    public AdsController adsController;

    private int coins;

    private GameObject starParticles;

    private void OnEnable()
    {
        savedCoinsText.text = Constants.GetSavedCoins().ToString();
        coins = sceneManger.CoinsGained;
        coinsText.text = sceneManger.CoinsGained.ToString();
    }

    public void ClickOnDoubleBtn(GameObject doubleCoinsPanel)
    {
        // The active image holds the button's state: while the double image is active, the ad has
        // not been shown yet.
        if (doubleCoinI.IsActive())
        {
            adsController.ShowRewardedVideoAd();
            adsController.isDoubleCoinsLoaded = false;
        }
        else
        {
            adsController.RequestRewardedVideoAd();
            // When spriteName equals checkName, the player goes to the menu instead of the next
            // level.
            if (!spriteName.Equals(checkName))
            {
                Constants.isGameOver = false;
               
                sceneManger.LoadNextLevel(); 
            }
            else
            {
                Constants.isGameOver = false;
                SceneManager.LoadScene(Constants.MENU_SCENE);
            }

           
            // Resets the panel so the double image shows again next time.
            sunBrust.SetActive(false);
            Destroy(starParticles);
            doubleCoinI.enabled = true;
            continueI.enabled = false;
            doubleCoinsPanel.SetActive(false);
        }


        

    }

    public void ShowDoubleCoinsCeleb()
    {
      
        var previousCoins = coins;
        
        if (Constants.CanPlaySound())
        {
            GetComponent<AudioSource>().Play();
            GetComponent<AudioSource>().loop = false;
            GetComponent<AudioSource>().volume = Constants.GetSoundFxVolume();
        }
        else
        {
            GetComponent<AudioSource>().Stop();
        }

        starParticles = Instantiate(
            starWinParticles,
            new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, 0f),
            Quaternion.identity);
        sunBrust.SetActive(true);

        // The shown amount is doubled, while the saved total below grows by
        // sceneManger.CoinsGained. With 50 gained, 100 is shown and the store rises by 50.
        coins *= 2;
        coinsText.text = coins.ToString();
        doubleCoinI.enabled = false;
        continueI.enabled = true;
        
        var savedCoins = Constants.GetSavedCoins();
        
        savedCoins += sceneManger.CoinsGained;
        
        // Writes the PlayerPrefs key "totalSavedCoins"; the label is then refreshed through
        // Constants.GetSavedCoins.
        PlayerPrefs.SetInt("totalSavedCoins", savedCoins);
        
        savedCoinsText.text= Constants.GetSavedCoins().ToString();
    }

    public void ClickOnCancelBtn(GameObject doubleCoinsPanel)
    {
        adsController.RequestRewardedVideoAd();
        
        if (!spriteName.Equals(checkName))
        {
            Constants.isGameOver = false;
            sceneManger.LoadNextLevel();
        }
        else
        {
            Constants.isGameOver = false;
            SceneManager.LoadScene(Constants.MENU_SCENE);
        }

        sunBrust.SetActive(false);
        Destroy(starParticles);
        doubleCoinI.enabled = true;
        continueI.enabled = false;
        doubleCoinsPanel.SetActive(false);
    }
}
