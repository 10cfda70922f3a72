/*
 * Drives the main menu scene. On start it grants first-run coins, checks for a daily gift,
 * initializes ads once per session, picks a random music track, applies the saved skin and unlocks
 * the castle world if a castle preference exists. Button handlers switch between the menu, world
 * select, character select, shop, settings and rate panels, and store the chosen world or level in
 * static fields on Constants before loading a scene. Starting a game shows a loading panel, and
 * half a second later a coroutine loads the game scene asynchronously and mirrors its progress on
 * a slider.
 */
using Spine.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuSceneManager : MonoBehaviour
{
    public GameObject menuPanel;
    public GameObject worldSelectPanel;
    public GameObject dailyGiftPanel;
    public GameObject titleObject;
    public GameObject shopPanel;
    public GameObject menuPlayer;
    public GameObject settingsPanel;
    public GameObject characterSelectPlayer;
    public GameObject characterSelectPanel;
    public SkeletonAnimation menuPlayerAnimation;
    public Text characterPanelCoinText;
    public GameObject castleWorldLockPanel;
    public GameObject firstForestWorld;
    public GameObject secondForestWorld;
    public GameObject thirdForestWorld;
    public GameObject castleWorld;
    public Transform loadingPlayerPosition;
    public Slider loadingSlider;
    /// <summary>
    /// Handle of the running game-scene load, set by LoadAsyckLevel.
    /// </summary>
    public AsyncOperation async;
    public GameObject loadingPanel;
    public SkeletonAnimation levelPlayerAnimation;
    public List<AudioClip> audioClipList;
    public AdsController adsController;
    public GameObject ratePanel;
    
    private PlayerSelectModel playerModel;
    private List<PlayerSelectModel> playerList;
    /// <summary>
    /// oldTime and currentTime are only used by CheckGiftTime to measure the time since the last
    /// gift.
    /// </summary>
    private DateTime oldTime;
    private DateTime currentTime;
    /// <summary>
    /// Tracks whether the rate panel is open so the Android back key can toggle it; the rate
    /// buttons reset it when they close the panel.
    /// </summary>
    private bool isRateShowing;

    void Start()
    {
        Application.targetFrameRate = 64;
        // A player who has not completed the tutorial and has zero coins gets 1000, so a player
        // who finished the tutorial with no coins is not refilled.
        if(!Constants.CheckTutorialPref("tutorialCompletePref") && Constants.GetSavedCoins() == 0)
        {
            PlayerPrefs.SetInt("totalSavedCoins", 1000);
        }
        CheckGiftTime();
        // isSessonStart is static, so returning to this scene in the same run does not initialize
        // ads again.
        if (!Constants.isSessonStart)
        {
            Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");
            Constants.isSessonStart = true;
        }
        adsController.RequestDailyVideo();
        // Random.Range with int arguments excludes the upper bound, so the index runs from 0 to
        // Count-1.
        int randomIndex = UnityEngine.Random.Range(0, audioClipList.Count);
        AudioClip menuAudioClip = audioClipList[randomIndex];
        GetComponent<AudioSource>().clip = menuAudioClip;
        // The clip is always assigned, but it is played, looped and set to the saved volume only
        // when music is allowed.
        if (Constants.CanPlayMusic())
        {
            GetComponent<AudioSource>().Play();
            GetComponent<AudioSource>().loop = true;
            GetComponent<AudioSource>().volume = Constants.GetMusicVolume();
        }
        Invoke("EnableTitleObject", 0.5f);
        // playerList must be filled before SetPlayerSkin runs, because that method searches it.
        playerModel = new PlayerSelectModel();
        playerList = playerModel.FillPlayerList();
        SetPlayerSkin(menuPlayerAnimation);
        // Any non-empty string stored under the castle world's name counts as unlocked, and the
        // lock panel's active state is what ClickOnWorldSelectBtn checks later.
        if (!string.IsNullOrEmpty(PlayerPrefs.GetString(Constants.WORLDS.Castle.ToString(), string.Empty)))
        {
            castleWorldLockPanel.SetActive(false);
        }
    }

    private void Update()
    {
        // Until the player has accepted a rating, Escape opens or closes the rate panel; once
        // ratePref equals RATE_OK, Escape quits the app.
        if (Application.platform == RuntimePlatform.Android)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (PlayerPrefs.GetInt("ratePref") != Constants.RATE_OK)
                {
                    if (!isRateShowing)
                    {
                        ratePanel.SetActive(true);
                        isRateShowing = true;
                    }
                    else
                    {
                        isRateShowing = false;
                        ratePanel.SetActive(false);
                    }
                }
                else {
                    Application.Quit();
                }    
            }
        }
    }

    /// <summary>
    /// Compares now with a last-seen stamp stored as a DateTime.ToBinary long in string form. On
    /// first run it stores now, so the difference is zero and no gift shows. The stamp only moves
    /// when a gift is shown, so a stamp of day 1 10:00 and a launch at day 2 11:00 gives 25 hours,
    /// shows the gift panel in place of the menu and resets the stamp.
    /// </summary>
    private void CheckGiftTime() {
        currentTime = DateTime.Now;
        if (!string.IsNullOrEmpty(PlayerPrefs.GetString("lastSeenPref", string.Empty)))
        {
            Int64 oldDate = Convert.ToInt64(PlayerPrefs.GetString("lastSeenPref", string.Empty));
            oldTime = DateTime.FromBinary(oldDate);
        }
        else {
            oldTime = currentTime;
            PlayerPrefs.SetString("lastSeenPref", currentTime.ToBinary().ToString());
        }
        TimeSpan difference = currentTime.Subtract(oldTime);
        if (difference.TotalHours > 24)
        {
            dailyGiftPanel.SetActive(true);
            menuPanel.SetActive(false);
            PlayerPrefs.SetString("lastSeenPref", currentTime.ToBinary().ToString());
        }
    }

    /// <summary>
    /// Applies the saved skin name to the given skeleton by looking it up in playerList. With no
    /// saved skin it only stores the default name and leaves the skeleton's current skin. Used for
    /// both the menu player and the loading-screen player.
    /// </summary>
    private void SetPlayerSkin(SkeletonAnimation playerAnimation) {
        if (!string.IsNullOrEmpty(PlayerPrefs.GetString("selectedSkin", string.Empty)))
        {
            string skinName = PlayerPrefs.GetString("selectedSkin", string.Empty);
            int index = playerList.FindIndex(x => x.PlayerSkinName == skinName);
            playerAnimation.skeleton.SetSkin(playerList[index].PlayerSkinName);
        }
        else
        {
            PlayerPrefs.SetString("selectedSkin", "YoungBuck");
        }
    }

    private void EnableTitleObject()
    {
        titleObject.SetActive(true);
    }

    public void ClickOnWorldHomeBtn() {
        menuPanel.SetActive(true);
        menuPlayer.SetActive(true);
        worldSelectPanel.SetActive(false);
    }

    /// <summary>
    /// World 0 selects Forest; world 1 selects Castle only while its lock panel is hidden, and
    /// otherwise returns without loading. Any other value keeps the previous selectedWorld and
    /// still loads the level scene.
    /// </summary>
    public void ClickOnWorldSelectBtn(int world) {
        switch (world) {
            case 0:
                Constants.selectedWorld = Constants.WORLDS.Forest;
                break;
            case 1:
                if (!castleWorldLockPanel.activeSelf) {
                    Constants.selectedWorld = Constants.WORLDS.Castle;
                }
                else return;
                break;
        }
        SceneManager.LoadScene(Constants.LEVEL_SCENE);
    }

    public void ClickOnStartBtn()
    {
        // The last saved level is read as a string. A value from 1 to 18 advances to the next
        // level, so "5" gives 6; "0" gives 1 and null gives 0. Other values, such as "19" or
        // higher, keep the parsed number.
        int currentSavedLevel = 0;
        if (Constants.GetLastSavedLevel() != null) {
            currentSavedLevel = int.Parse(Constants.GetLastSavedLevel());
        }
        if (currentSavedLevel > 0 && currentSavedLevel < 19) {
            currentSavedLevel += 1;
            Constants.SELECTED_LEVEL = currentSavedLevel;
        }
        else if (Constants.GetLastSavedLevel() == "0")
        {
            currentSavedLevel = 1;
        }
        else if (Constants.GetLastSavedLevel() == null) {
            currentSavedLevel = 0;
        }
        
        // At "19" the level scene opens instead of the game. Every other case shows the loading
        // screen and starts the game at SELECTED_LEVEL.
        if (Constants.GetLastSavedLevel() == "19")
        {
            SceneManager.LoadScene(Constants.LEVEL_SCENE);
        }
        else {
            menuPlayer.SetActive(false);
            Constants.SELECTED_LEVEL = currentSavedLevel;
            loadingPanel.SetActive(true);
            loadingSlider.value = 0;
            SetPlayerSkin(levelPlayerAnimation);
            SetLoadingLevel(currentSavedLevel);
            // StartGameScene runs after half a second and starts the async load coroutine.
            Invoke("StartGameScene", 0.5f);
        }
        
       
    }

    private void StartGameScene() {
        StartCoroutine(LoadAsyckLevel());
    }

    /// <summary>
    /// Shows the backdrop for the level: up to 2, including 0, is the first forest; 3 to 11 the
    /// second; 12 to 14 the third; above 14 the castle. Backdrops shown earlier are not turned off.
    /// </summary>
    private void SetLoadingLevel(int level) {
        if (level == 0 || level <= 2) {
            firstForestWorld.SetActive(true);
        }
        else if (level > 2 && level <= 11){
            secondForestWorld.SetActive(true);
        }
        else if (level > 11 && level <= 14) {
            thirdForestWorld.SetActive(true);
        }
        else if (level > 14)
        {
            castleWorld.SetActive(true);
        }
    }

    public void ClickOnBuyHomeBtn() {
        menuPlayer.SetActive(true);
        worldSelectPanel.SetActive(false);
        characterSelectPanel.SetActive(false);
        characterSelectPlayer.SetActive(false);
    }


    IEnumerator LoadAsyckLevel() {
        async = SceneManager.LoadSceneAsync(Constants.GAME_SCENE);
        while (!async.isDone) {
            // Copies the load progress into the slider once per frame until the load finishes.
            loadingSlider.value = async.progress;
            yield return null; 
        }
    }

    public void ClickOnMeBtn() {
        menuPlayer.SetActive(false);
        characterSelectPanel.SetActive(true);
        characterSelectPlayer.SetActive(true);
        worldSelectPanel.SetActive(false);
    }

    public void ClickOnCharacterHomeBtn() {
        menuPlayer.SetActive(true);
        worldSelectPanel.SetActive(false);
        characterSelectPanel.SetActive(false);
        characterSelectPlayer.SetActive(false);
    }

    /// <summary>
    /// Adds 1500 to the saved total, refreshes the character panel text from the stored value, then
    /// hides the canvas passed in by the button.
    /// </summary>
    public void ClickOnBuyCoinsBtn(GameObject buyCoinsCanvas) {
        int currentTotalCoins = Constants.GetSavedCoins();
        currentTotalCoins += 1500;
        PlayerPrefs.SetInt("totalSavedCoins", currentTotalCoins);
        characterPanelCoinText.text = Constants.GetSavedCoins().ToString();
        buyCoinsCanvas.SetActive(false);
    }

    public void ClickOnCancelBtn(GameObject buyCoinsCanvas) {
        buyCoinsCanvas.SetActive(false);
    }

    /// <summary>
    /// Hides the panel passed in by the button, which is not necessarily the shopPanel field.
    /// </summary>
    public void ClickOnShopHomeBtn(GameObject shopPanel) {
        menuPlayer.SetActive(true);
        shopPanel.SetActive(false);
    }

    public void ClickOnShopBtn() {
        menuPlayer.SetActive(false);
        shopPanel.SetActive(true);
    }

    public void ClickOnSettingsBtn() {
        settingsPanel.SetActive(true);
    }

    /// <summary>
    /// Storing RATE_OK stops the back key from showing this panel again and makes it quit instead;
    /// the store page then opens.
    /// </summary>
    public void ClickOnRateOkBtn() {
        ratePanel.SetActive(false);
        isRateShowing = false;
        PlayerPrefs.SetInt("ratePref", Constants.RATE_OK);
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.norrovel.zombie.killer");
    }

    /// <summary>
    /// Nothing is stored, so the next back press shows the panel again.
    /// </summary>
    public void ClickOnRateCancelBtn()
    {
        isRateShowing = false;
        ratePanel.SetActive(false);
    }
}
