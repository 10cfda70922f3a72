/*
 * Runs a skin-selection menu. Start loads the list of PlayerSelectModel entries, finds the skin
 * saved under "selectedSkin" and shows it. Next and Previous step through the list and show one of
 * three buttons: green for the current selection, blue for an entry that is owned or free, and red
 * for a buyable entry with its price shown. Ownership is stored in PlayerPrefs under each entry's
 * PlayerName. Buy and Select write the selection, change the menu skeleton's skin and play a
 * random animation.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Spine;
using Spine.Unity;
using UnityEngine.UI;

public class CharacterSelectController : MonoBehaviour {

    public SkeletonAnimation playerAnimation;
    public Text playerCoinsText;
    public Text playerName;
    public Text savedCoinsText;


    public GameObject blueButton;
    public GameObject redButton;
    public GameObject greenButton;

    public GameObject coinsBuyGameObject;
    public SkeletonAnimation menuPlayerAnimation;

    /// <summary>
    /// Index into playerList of the entry currently shown.
    /// </summary>
    int skinCount;
    List<PlayerSelectModel> playerList;

    string selectSkin;
    int coins;

    PlayerSelectModel playerModel;

    /// <summary>
    /// Names of the animations PlayPlayerAnimation picks from. They must exist on the skeleton.
    /// </summary>
    List<string> animationList;
    void FillAnimationList()
    {
        animationList = new List<string>();
        animationList.Add("jump2");
        animationList.Add("celebration");
    }

	void Start () {
        savedCoinsText.text = Constants.GetSavedCoins().ToString();
        // With no saved skin, "YoungBuck" is stored so the lookup below has a name to search for.
        if (string.IsNullOrEmpty(PlayerPrefs.GetString("selectedSkin")))
        {
            PlayerPrefs.SetString("selectedSkin", "YoungBuck");
        }
        playerModel = new PlayerSelectModel();
        playerList = playerModel.FillPlayerList();
        

        // The position of the saved skin becomes the starting index for browsing.
        int indx = playerList.FindIndex(x => x.PlayerSkinName == SelectSkin);
        playerModel = playerList[indx];
        skinCount = indx;
        playerAnimation.skeleton.SetSkin(playerModel.PlayerSkinName);

        // The starting entry is always the selected one, so green is shown.
        redButton.SetActive(false);
        greenButton.SetActive(true);
        blueButton.SetActive(false);
        FillAnimationList();
    }


    public void ClickOnNextBtn()
    {
        // Browsing stops at the last entry and does not wrap. With 4 entries, index 3 stays at 3.
        if (skinCount < playerList.Count -1)
        {
            skinCount = skinCount + 1;
            playerModel = playerList[skinCount];
            playerAnimation.skeleton.SetSkin(playerModel.PlayerSkinName);
            playerName.text = playerModel.PlayerName;

            // check if the player is already bought

            if (!string.IsNullOrEmpty(PlayerPrefs.GetString(playerModel.PlayerName, string.Empty)))
            {

                // Any non-empty string stored under the entry's PlayerName marks it as owned. An
                // owned entry shows blue unless it is already selected.
                if (!SelectSkin.Equals(playerModel.PlayerSkinName))
                {
                    blueButton.SetActive(true);
                    redButton.SetActive(false);
                    greenButton.SetActive(false);
                }
                else
                {

                    blueButton.SetActive(false);
                    redButton.SetActive(false);
                    greenButton.SetActive(true);

                }
            }
            else
            {
                // check if player is already selected show green color no need to check the cost of the player
                if (SelectSkin.Equals(playerModel.PlayerSkinName))
                {
                    greenButton.SetActive(true);
                    blueButton.SetActive(false);
                    redButton.SetActive(false);
                }
                else if (playerModel.Coins.ToLower().Contains("free"))
                {

                    // An entry counts as free when its Coins text contains "free" in any letter
                    // case.
                    blueButton.SetActive(true);
                    redButton.SetActive(false);
                    greenButton.SetActive(false);
                }
                else
                {
                    // Red means the entry must be bought, and its price text is shown.
                    blueButton.SetActive(false);
                    redButton.SetActive(true);
                    greenButton.SetActive(false);
                    playerCoinsText.text = playerModel.Coins;
                }
            }

        }
    }

    public void ClickOnPreviousBtn()
    {
        // Browsing stops at index 0.
        if (skinCount > 0)
        {
            skinCount = skinCount - 1;
            playerModel = playerList[skinCount];
            playerAnimation.skeleton.SetSkin(playerModel.PlayerSkinName);
            playerName.text = playerModel.PlayerName;
            // Previous always writes the price text, while Next writes it only in the red case.
            playerCoinsText.text = playerModel.Coins;

            if (!string.IsNullOrEmpty(PlayerPrefs.GetString(playerModel.PlayerName, string.Empty)))
            {
                //check if the player skin is the one select the by default
                if (!SelectSkin.Equals(playerModel.PlayerSkinName))
                {
                    // Owned but not selected, so the blue button is shown.
                    blueButton.SetActive(true);
                    redButton.SetActive(false);
                    greenButton.SetActive(false);
                }
                else
                {

                    blueButton.SetActive(false);
                    redButton.SetActive(false);
                    greenButton.SetActive(true);

                }
            }
            else
            {

                if (SelectSkin.Equals(playerModel.PlayerSkinName))
                {
                    greenButton.SetActive(true);
                    blueButton.SetActive(false);
                    redButton.SetActive(false);
                }
                else if (playerModel.Coins.ToLower().Contains("free"))
                {

                    blueButton.SetActive(true);
                    redButton.SetActive(false);
                    greenButton.SetActive(false);
                }
                else
                {
                    blueButton.SetActive(false);
                    redButton.SetActive(true);
                    greenButton.SetActive(false);
                    playerCoinsText.text = playerModel.Coins;
                }
            }
        }
    }


    // Buy menu player

    public void ClickOnBuyBtn()
    {
        coins = Constants.GetSavedCoins();

        // Coins must be plain integer text for the purchase to go ahead.
        int cost = int.Parse(playerModel.Coins);
        // With 500 saved coins and a cost of 300, 200 is stored. Otherwise the coin purchase panel
        // is opened.
        if(coins >= cost){

            // reduce the saved coins
            coins = coins - cost;
            // Stores the remaining coins, marks the entry owned with "ok" under its PlayerName and
            // selects its skin. These are the same keys that Next and Previous read.
            PlayerPrefs.SetInt("totalSavedCoins", coins);
            //set the bought saved coins
            PlayerPrefs.SetString(playerModel.PlayerName, "ok");
            //select the saved coins

            PlayerPrefs.SetString("selectedSkin", playerModel.PlayerSkinName);
            menuPlayerAnimation.skeleton.SetSkin(playerModel.PlayerSkinName);


            greenButton.SetActive(true);
            redButton.SetActive(false);
            blueButton.SetActive(false);
            // The display is refreshed from saved storage after the write.
            savedCoinsText.text = Constants.GetSavedCoins().ToString();


            PlayPlayerAnimation();
        }
        else
        {
            //show buy coins panel //
            coinsBuyGameObject.SetActive(true);

        }

    }


    public void ClickOnSelectBtn()
    {
        // Select only records the choice and does not check ownership or coins.
        PlayerPrefs.SetString("selectedSkin", playerModel.PlayerSkinName);
        greenButton.SetActive(true);
        redButton.SetActive(false);
        blueButton.SetActive(false);
        menuPlayerAnimation.skeleton.SetSkin(playerModel.PlayerSkinName);


        PlayPlayerAnimation();
    }


    void PlayPlayerAnimation()
    {
        // The int overload of Random.Range excludes the maximum, so any index in the list can be
        // chosen.
        int numberOfTheAnimation = UnityEngine.Random.Range(0, animationList.Count);
        string animationName = animationList[numberOfTheAnimation];

        // Plays the chosen animation once on track 1. Each call attaches a new Complete handler
        // that sets track 1 back to a looping "idle".
        TrackEntry t = playerAnimation.state.SetAnimation(1, animationName, false);
        t.Complete += delegate
        {
            playerAnimation.state.SetAnimation(1, "idle", true);
        };

    }

    public string SelectSkin
    {
        // Reads PlayerPrefs each time, so a selection stored by Buy or Select is seen at once by
        // Next and Previous.
        get { return PlayerPrefs.GetString("selectedSkin", string.Empty); }
        set { selectSkin = value; }
    }
}
