/*
 * Runs the daily gift panel. Start picks a reward of 50 to 199 coins, and the player either takes
 * it as is or watches an ad to double it. EnableDoubleBtn chooses whether the button shows the ad
 * image or the continue image. ClickOnDoubleBtn reads that image state to decide between starting
 * the ad and closing the panel, and isDoubled stops the base reward from also being added after
 * DoubleCoins.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyGiftController : MonoBehaviour {

    public Text coinText;
    public Text savedCoinsText;
    public GameObject menuPanel;
    public GameObject starParticles;
    public GameObject sunBrust;
    public GameObject doubleUpImage;
    public GameObject continueImage;
    public GameObject dailyGiftPanel;
    public AdsController adsController;
    public GameObject doubleUpBtn;

    int savedCoins;
    int coins;
    GameObject starParticlesClone;
    /// <summary>
    /// Set only by DoubleCoins and never cleared, so after doubling, continue and cancel add
    /// nothing more.
    /// </summary>
    bool isDoubled;
	// Use this for initialization
	void Start () {

        coins = Random.Range(50,200);
        coinText.text = coins.ToString();

        savedCoins = Constants.GetSavedCoins();
        savedCoinsText.text = savedCoins.ToString();
	}
	

	public void ClickOnDoubleBtn()
    {
        
        // The visible image is the mode: doubleUpImage means an ad is on offer, and continueImage
        // means close and collect.
        if(doubleUpImage.activeSelf)
        {
            adsController.ShowDaiyVideoAd();
        }
        else
        {
            

            if (!isDoubled)
            {
                // The saved total is re-read before adding, so a change made since Start is not
                // overwritten.
                savedCoins = Constants.GetSavedCoins();
                savedCoins = savedCoins + coins;

                PlayerPrefs.SetInt(Constants.SAVED_COINS, savedCoins);

            }



            doubleUpImage.SetActive(true);
            continueImage.SetActive(false);
            Destroy(starParticlesClone);
            sunBrust.SetActive(false);

            dailyGiftPanel.SetActive(false);
            menuPanel.SetActive(true);


        }

      
    }
    
    public void EnableDoubleBtn()
    {
        doubleUpBtn.SetActive(true);
        if(adsController.isGiftAdLoaded)
        {
            doubleUpImage.SetActive(true);
            continueImage.SetActive(false);
        }else
        {
            doubleUpImage.SetActive(false);
            continueImage.SetActive(true);
        }

    }

    public void DoubleCoins()
    {
        // For example, a reward of 120 adds 240 to the saved total and shows 240; the base 120 is
        // never added on top.
        int doubledCoins = coins * 2;
        coinText.text = doubledCoins.ToString();

        savedCoins = Constants.GetSavedCoins();
        savedCoins += doubledCoins;

        PlayerPrefs.SetInt(Constants.SAVED_COINS, savedCoins);

        savedCoinsText.text = savedCoins.ToString();

        sunBrust.SetActive(true);

     starParticlesClone=  Instantiate(starParticles,new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, 0), Quaternion.identity);

        if (Constants.CanPlaySound())
        {
            GetComponent<AudioSource>().Play();
            GetComponent<AudioSource>().volume = Constants.GetSoundFxVolume();
        }else
        {
            GetComponent<AudioSource>().Stop();
        }

        isDoubled = true;

        doubleUpImage.SetActive(false);
        continueImage.SetActive(true);
    }

    /// <summary>
    /// The parameter hides the component's own gameObject, so the object passed in is the one
    /// deactivated.
    /// </summary>
    public void ClickOnCancelBtn(GameObject gameObject)
    {
        if(starParticlesClone!=null)
        {
            Destroy(starParticlesClone);
        }

        if(!isDoubled)
        {
            savedCoins = Constants.GetSavedCoins();
            savedCoins = savedCoins + coins;

            PlayerPrefs.SetInt(Constants.SAVED_COINS, savedCoins);
        }


        menuPanel.SetActive(true);

        gameObject.SetActive(false);
    }
}
