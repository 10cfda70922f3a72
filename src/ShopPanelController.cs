/*
 * Drives a two-tab shop panel, one tab for weapons and one for coins, and keeps purchases and the
 * coin balance in PlayerPrefs. Start restores each gun's buy or equip button from the "mg57" and
 * "ag30" keys and shows the saved balance. Tab clicks swap the window sprite, the visible panel
 * and both tab sprites. Purchases and coin grants write "totalSavedCoins" directly, then re-read
 * the balance through Constants.GetSavedCoins for the label.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;


public class ShopPanelController : MonoBehaviour
{

    public Sprite openTabSprite, closeTabSprite, firstWindowSprite, secondWindowSprite;      // sprite for weapon and coins tab
    public Image panelWindow;                               // reference of panelWindow
    public GameObject mg57BuyButton, mg57EquipButton, ag30BuyButton, ag30EquipButton;             // buy and equip buttons
    public Button weaponTabBtn, coinsTabBtn;                // buttons referece
    public GameObject weaponPanel, coinsPanel, coinsDialog;                   // panels 
    public Text shopCoinsText;                          // coins text in shop    

    /// <summary>
    /// Cached in Start, so Start must run before any tab click; only openSpriteName is compared
    /// later.
    /// </summary>
    String openSpriteName, closedSpriteName;

    /// <summary>
    /// Buying compares with &gt;=, so a balance of exactly 3000 buys the mg57 and leaves 0.
    /// </summary>
    int mgPrice = 3000;
    int agPrice = 5000;

    // Use this for initialization
    void Start()
    {
        openSpriteName = openTabSprite.name;
        closedSpriteName = closeTabSprite.name;

        //check for buttons
        if(!String.IsNullOrEmpty(PlayerPrefs.GetString("mg57",String.Empty)))
        {
            mg57BuyButton.SetActive(false);
            mg57EquipButton.SetActive(true);

        }else{
            mg57BuyButton.SetActive(true);
            mg57EquipButton.SetActive(false);
        }


        if (!String.IsNullOrEmpty(PlayerPrefs.GetString("ag30", String.Empty)))
        {
            ag30BuyButton.SetActive(false);
            ag30EquipButton.SetActive(true);

        }
        else
        {
            ag30BuyButton.SetActive(true);
            ag30EquipButton.SetActive(false);
        }


        int coins = Constants.GetSavedCoins();
        shopCoinsText.text = "" + coins;
    }

    // method for weapons click
    public void ClickOnWeaponTab()
    {
        // The comparison ignores case; if this tab already shows the open sprite, nothing changes,
        // so repeated clicks do nothing.
        if(!weaponTabBtn.GetComponent<Image>().sprite.name.ToLower().Equals(openSpriteName.ToLower()))
        {
            panelWindow.sprite = firstWindowSprite;
            weaponTabBtn.GetComponent<Image>().sprite = openTabSprite;
            weaponPanel.SetActive(true);
            coinsPanel.SetActive(false);
            coinsTabBtn.GetComponent<Image>().sprite = closeTabSprite;
        }
    }

    // method for coins tab click
    public void ClickOnCoinsTab()
    {
        if(!coinsTabBtn.GetComponent<Image>().sprite.name.ToLower().Equals(openSpriteName.ToLower()))
        {
            panelWindow.sprite = secondWindowSprite;
            weaponTabBtn.GetComponent<Image>().sprite = closeTabSprite;
            weaponPanel.SetActive(false);
            coinsPanel.SetActive(true);
            coinsTabBtn.GetComponent<Image>().sprite = openTabSprite;
        }
    }

    #region WEAPONS
    // method for buy guns
    public void ClickOnGunBuyBtn(GameObject gun)
    {
        int totalCoins = Constants.GetSavedCoins();
        // The gun is chosen by the passed object's name, ignoring case; a name matching neither
        // gun does nothing, not even the coins dialog.
        if (gun.name.ToLower().Equals("mg57"))
        {
            if(totalCoins >= mgPrice)
            {
                mg57BuyButton.SetActive(false);
                mg57EquipButton.SetActive(true);
                //save it's status for next run
                PlayerPrefs.SetString("mg57", "ok");
                // update data to equip the gun
                PlayerPrefs.SetString("weapenSelected", "2");
                // Both guns write the same weaponNumber of 1; only weapenSelected differs, "2"
                // here and "3" for ag30.
                PlayerPrefs.SetInt("weaponNumber", 1);
                // Example: with 4200 coins, buying the mg57 writes 1200 to totalSavedCoins.
                totalCoins -= mgPrice;
                PlayerPrefs.SetInt("totalSavedCoins", totalCoins);

                shopCoinsText.text = "" + Constants.GetSavedCoins();

            }else{
                // With too few coins, neither the buttons nor the saved data change; only the
                // dialog is shown.
                coinsDialog.SetActive(true);
            }
        }
        else if(gun.name.ToLower().Equals("ag30"))
        {
            if(totalCoins >= agPrice)
            {
                ag30BuyButton.SetActive(false);
                ag30EquipButton.SetActive(true);
                //save it's status for next run
                PlayerPrefs.SetString("ag30", "ok");
                // update data to equip the gun
                PlayerPrefs.SetString("weapenSelected", "3");
                PlayerPrefs.SetInt("weaponNumber", 1);
                totalCoins -= agPrice;
                PlayerPrefs.SetInt("totalSavedCoins", totalCoins);

                shopCoinsText.text = "" + Constants.GetSavedCoins();

            }else{
                coinsDialog.SetActive(true);
            }
        }
    }
    #endregion 

    #region COINS
    // method for buy coins
    public void ClickOnCoinsBuyBtn(String coins)
    {
        int totalCoins = Constants.GetSavedCoins();
        // Int32.Parse throws on non-numeric text before the balance is touched; any parsed value,
        // including a negative one, is added as is.
        int buyingCoins = Int32.Parse(coins);
        totalCoins += buyingCoins;
        PlayerPrefs.SetInt("totalSavedCoins", totalCoins);
        shopCoinsText.text = "" + Constants.GetSavedCoins();

    }
    #endregion 
    /// <summary>
    /// Same save-and-refresh steps as ClickOnCoinsBuyBtn, but takes the amount as an int.
    /// </summary>
    public void IncreaseCoins(int coins)
    {

        int totalCoins = Constants.GetSavedCoins();
        totalCoins += coins;
        PlayerPrefs.SetInt("totalSavedCoins", totalCoins);
        shopCoinsText.text = ""+Constants.GetSavedCoins();
    }


}
