/*
 * Covers the menu scene and its panels through their public click handlers. Each test sets
 * PlayerPrefs first and then loads a fresh menu, so the scene's start-up reads them. Helpers send
 * the back key, read the character select buttons as green, blue or red, and flip a settings
 * switch as the UI toggle would before calling its handler. Coins are read back through
 * Constants.GetSavedCoins, so each test checks what was saved and not only what a text shows. The
 * 1000 starting coins that many cases assume come from the fresh-player grant checked in Job1.
 */
using System;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Jobs 1 to 10: the menu scene.
/// </summary>
public class MenuTests : GameTest
{
    /// <summary>
    /// The frame after loading runs the menu's start-up, which grants first coins, starts music and
    /// decides whether the daily gift shows.
    /// </summary>
    static MenuSceneManager LoadMenu()
    {
        Host.LoadScene(Constants.MENU_SCENE);
        Host.Frame();
        return Find<MenuSceneManager>("MenuSceneManager");
    }

    /// <summary>
    /// A frame follows the press so the menu's per-frame key check sees it.
    /// </summary>
    static void Back()
    {
        Host.PressKey(KeyCode.Escape);
        Host.Frame();
    }

    /// <summary>
    /// Two active buttons would join into a string like greenblue, which no assertion accepts, so
    /// each check also proves exactly one button is on.
    /// </summary>
    static string Shown(CharacterSelectController c) =>
        (c.greenButton.activeSelf ? "green" : "") + (c.blueButton.activeSelf ? "blue" : "") + (c.redButton.activeSelf ? "red" : "");

    static void Tap(SwitchController s)
    {
        // isOn is flipped before the handler runs because the handler reads the new state; one Tap
        // turns an on setting off.
        s.switchScript.isOn = !s.switchScript.isOn;
        s.OnValueChanged();
    }

    [Fact]
    public void Job1_MenuStartGivesFirstCoinsAdsMusicSkinCastleAndTitle()
    {
        PlayerPrefs.SetString(Constants.SELECTED_SKIN, "BeardyBuck");
        PlayerPrefs.SetString("Castle", "OK");
        PlayerPrefs.SetString(Constants.MUSIC_VOLUME_PREF, "0.3");
        MenuSceneManager menu = LoadMenu();
        AudioSource music = menu.GetComponent<AudioSource>();

        Assert.Equal(1000, Constants.GetSavedCoins());
        // The first menu load of a session starts ads and marks the session as started.
        Assert.True(Advertisement.isInitialized && Constants.isSessonStart);
        Assert.True(menu.adsController.isGiftAdLoaded);
        Assert.Contains(music.clip, menu.audioClipList);
        Assert.True(music.isPlaying && music.loop);
        Assert.Equal(0.3f, music.volume);
        Assert.Equal("BeardyBuck", menu.menuPlayerAnimation.skeleton.Skin);
        Assert.False(menu.castleWorldLockPanel.activeSelf);
        Assert.True(menu.menuPanel.activeSelf);
        Assert.False(menu.dailyGiftPanel.activeSelf);
        // The title appears between 0.44 and 0.54 seconds after load: it is hidden at the first
        // check and shown at the second.
        Host.Seconds(0.44f);
        Assert.False(menu.titleObject.activeSelf);
        Host.Seconds(0.1f);
        Assert.True(menu.titleObject.activeSelf);
    }

    [Theory]
    [InlineData(false, 0, 1000)]
    [InlineData(true, 0, 0)]
    [InlineData(false, 50, 50)]
    public void Job1_OnlyAFreshPlayerGetsTheFirstCoins(bool tutorialDone, int coins, int expected)
    {
        // Finishing the tutorial blocks the 1000 grant even with 0 coins, and saved coins, here
        // 50, block it too.
        if (tutorialDone)
        {
            PlayerPrefs.SetString(Constants.TUTORIAL_COMPLETE_PREF, Constants.OK);
        }
        PlayerPrefs.SetInt(Constants.SAVED_COINS, coins);
        LoadMenu();
        Assert.Equal(expected, Constants.GetSavedCoins());
    }

    [Theory]
    [InlineData(null, false)]
    [InlineData(23, false)]
    [InlineData(25, true)]
    public void Job1_DailyGiftShowsOnlyAfterMoreThanADay(int? hoursAgo, bool shown)
    {
        // Last seen is stored as DateTime.ToBinary text. With null it stays unset, so the menu
        // writes it fresh without showing the gift.
        string old = hoursAgo == null ? null : DateTime.Now.AddHours(-hoursAgo.Value).ToBinary().ToString();
        if (old != null)
        {
            PlayerPrefs.SetString(Constants.LAST_SEEN_PREF, old);
        }
        MenuSceneManager menu = LoadMenu();

        Assert.Equal(shown, menu.dailyGiftPanel.activeSelf);
        Assert.Equal(!shown, menu.menuPanel.activeSelf);
        string seen = PlayerPrefs.GetString(Constants.LAST_SEEN_PREF);
        // Under a day the stored time must stay as it was, so 23 hours ago keeps the old value.
        // When the gift shows, or nothing was stored, the value is rewritten to now, within a
        // minute.
        if (old != null && !shown)
        {
            Assert.Equal(old, seen);
        }
        else
        {
            Assert.InRange((DateTime.Now - DateTime.FromBinary(long.Parse(seen))).TotalMinutes, 0, 1);
        }
    }

    [Fact]
    public void Job2_BackKeyTogglesTheRatePanelUntilRatedThenQuits()
    {
        MenuSceneManager menu = LoadMenu();
        // The first back opens the rate panel and the second closes it. Cancel closes it the same
        // way and back opens it again afterwards, so cancelling does not count as rating.
        Back();
        Assert.True(menu.ratePanel.activeSelf);
        Back();
        Assert.False(menu.ratePanel.activeSelf);
        Back();
        menu.ClickOnRateCancelBtn();
        Assert.False(menu.ratePanel.activeSelf);
        Back();
        Assert.True(menu.ratePanel.activeSelf);

        // Rating saves RATE_OK and opens one store page. From then on back quits instead of
        // showing the panel.
        menu.ClickOnRateOkBtn();
        Assert.False(menu.ratePanel.activeSelf);
        Assert.Equal(Constants.RATE_OK, PlayerPrefs.GetInt(Constants.RATE_PREF));
        Assert.StartsWith("https://play.google.com/store/apps/details?id=", Assert.Single(Host.OpenedUrls));
        Assert.False(Host.QuitRequested);
        Back();
        Assert.True(Host.QuitRequested);
        Assert.False(menu.ratePanel.activeSelf);
    }

    [Fact]
    public void Job3_WorldSelectForestOpensTheMapAndHomeGoesBack()
    {
        MenuSceneManager menu = LoadMenu();
        menu.menuPanel.SetActive(false);
        menu.menuPlayer.SetActive(false);
        menu.worldSelectPanel.SetActive(true);
        menu.ClickOnWorldHomeBtn();
        Assert.True(menu.menuPanel.activeSelf && menu.menuPlayer.activeSelf);
        Assert.False(menu.worldSelectPanel.activeSelf);

        // Castle is set beforehand, so the assertion shows that button 0 resets the world to
        // Forest.
        Constants.selectedWorld = Constants.WORLDS.Castle;
        menu.ClickOnWorldSelectBtn(0);
        Host.Frame();
        Assert.Equal(Constants.LEVEL_SCENE, Host.ActiveScene);
        Assert.Equal(Constants.WORLDS.Forest, Constants.selectedWorld);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void Job3_CastleOpensTheMapOnlyOnceUnlocked(bool unlocked)
    {
        if (unlocked)
        {
            PlayerPrefs.SetString("Castle", "OK");
        }
        MenuSceneManager menu = LoadMenu();
        // Castle unlocks only when the Castle pref is OK; while locked, the menu stays and the
        // world stays Forest.
        menu.ClickOnWorldSelectBtn(1);
        Host.Frame();
        Assert.Equal(unlocked ? Constants.LEVEL_SCENE : Constants.MENU_SCENE, Host.ActiveScene);
        Assert.Equal(unlocked ? Constants.WORLDS.Castle : Constants.WORLDS.Forest, Constants.selectedWorld);
    }

    [Fact]
    public void Job4_StartButtonShowsLoadingThenLoadsTheGameWithProgress()
    {
        PlayerPrefs.SetString(Constants.SELECTED_SKIN, "BeardyBuck");
        PlayerPrefs.SetString(Constants.LAST_LEVEL_SAVED, "4");
        MenuSceneManager menu = LoadMenu();
        // Last saved 4 makes the next level 5, which falls in the second forest band.
        menu.ClickOnStartBtn();

        Assert.Equal(5, Constants.SELECTED_LEVEL);
        Assert.True(menu.loadingPanel.activeSelf);
        Assert.False(menu.menuPlayer.activeSelf);
        Assert.Equal(0f, menu.loadingSlider.value);
        Assert.Equal("BeardyBuck", menu.levelPlayerAnimation.skeleton.Skin);
        Assert.True(menu.secondForestWorld.activeSelf);
        // At 0.4 seconds there is no load operation yet; by 0.6 seconds the game scene is active
        // and the slider has moved.
        Host.Seconds(0.4f);
        Assert.Null(menu.async);
        Host.Seconds(0.2f);
        Assert.Equal(Constants.GAME_SCENE, Host.ActiveScene);
        Assert.True(menu.loadingSlider.value > 0f);
    }

    [Theory]
    [InlineData(null, 0, "FirstForestWorld")]
    [InlineData("0", 1, "FirstForestWorld")]
    [InlineData("1", 2, "FirstForestWorld")]
    [InlineData("2", 3, "SecondForestWorld")]
    [InlineData("11", 12, "ThirdForestWorld")]
    [InlineData("18", 19, "CastleWorld")]
    public void Job4_StartButtonStartsTheLevelAfterTheLastSavedInItsBand(string saved, int level, string band)
    {
        // The selected level is the last saved plus one, or 0 with nothing saved. The samples
        // place levels 0 to 2 in the first forest band, 3 in the second, 12 in the third and 19 in
        // the castle band.
        if (saved != null)
        {
            PlayerPrefs.SetString(Constants.LAST_LEVEL_SAVED, saved);
        }
        MenuSceneManager menu = LoadMenu();
        menu.ClickOnStartBtn();
        // After one frame the menu is still active behind the loading panel, so only the level and
        // band choice are checked here.
        Host.Frame();
        Assert.Equal(Constants.MENU_SCENE, Host.ActiveScene);
        Assert.True(menu.loadingPanel.activeSelf);
        Assert.Equal(level, Constants.SELECTED_LEVEL);
        GameObject[] bands = { menu.firstForestWorld, menu.secondForestWorld, menu.thirdForestWorld, menu.castleWorld };
        // Exactly one band object may be active, compared by its name.
        Assert.Equal(new[] { band }, bands.Where(b => b.activeSelf).Select(b => b.name));
    }

    [Fact]
    public void Job4_AllLevelsDoneOpensTheMap()
    {
        // With level 19 saved, the start button shows no loading panel and opens the map scene
        // instead.
        PlayerPrefs.SetString(Constants.LAST_LEVEL_SAVED, "19");
        MenuSceneManager menu = LoadMenu();
        menu.ClickOnStartBtn();
        Assert.False(menu.loadingPanel.activeSelf);
        Host.Frame();
        Assert.Equal(Constants.LEVEL_SCENE, Host.ActiveScene);
    }

    [Fact]
    public void Job5_PanelsOpenAndGoHome()
    {
        MenuSceneManager menu = LoadMenu();
        menu.ClickOnShopBtn();
        Assert.True(menu.shopPanel.activeSelf);
        Assert.False(menu.menuPlayer.activeSelf);
        // The shop's home button takes the panel to close as its argument.
        menu.ClickOnShopHomeBtn(menu.shopPanel);
        Assert.False(menu.shopPanel.activeSelf);
        Assert.True(menu.menuPlayer.activeSelf);

        menu.ClickOnSettingsBtn();
        Assert.True(menu.settingsPanel.activeSelf);

        menu.ClickOnMeBtn();
        Assert.True(menu.characterSelectPanel.activeSelf && menu.characterSelectPlayer.activeSelf);
        Assert.False(menu.menuPlayer.activeSelf);
        menu.ClickOnCharacterHomeBtn();
        Assert.False(menu.characterSelectPanel.activeSelf || menu.characterSelectPlayer.activeSelf);
        Assert.True(menu.menuPlayer.activeSelf);

        // The buy panel's home button closes the character select just as the character home
        // button does.
        menu.ClickOnMeBtn();
        menu.ClickOnBuyHomeBtn();
        Assert.False(menu.characterSelectPanel.activeSelf || menu.characterSelectPlayer.activeSelf);
        Assert.True(menu.menuPlayer.activeSelf);
    }

    [Fact]
    public void Job6_BuyCoinsAddsFifteenHundredAndCancelOnlyCloses()
    {
        MenuSceneManager menu = LoadMenu();
        menu.ClickOnMeBtn();
        Host.Frame();
        // The dialog is looked up by name after the panel's frame and opened by hand, as its own
        // button would open it.
        GameObject dialog = Host.Find("BuyCoinsDialog");
        dialog.SetActive(true);
        menu.ClickOnCancelBtn(dialog);
        Assert.False(dialog.activeSelf);
        Assert.Equal(1000, Constants.GetSavedCoins());

        dialog.SetActive(true);
        // Buying adds 1500 to the saved 1000, giving 2500, and the character panel's coin text
        // follows.
        menu.ClickOnBuyCoinsBtn(dialog);
        Assert.False(dialog.activeSelf);
        Assert.Equal(2500, Constants.GetSavedCoins());
        Assert.Equal("2500", menu.characterPanelCoinText.text);
    }

    [Fact]
    public void Job7_CharacterSelectBrowsesBuysAndSelectsSkins()
    {
        MenuSceneManager menu = LoadMenu();
        menu.ClickOnMeBtn();
        Host.Frame();
        CharacterSelectController c = Find<CharacterSelectController>("CharacterSelectPanel");
        // The first skin is the selected one, so it shows green. An unowned skin shows red and an
        // owned but unselected one shows blue.
        Assert.Equal("green", Shown(c));
        Assert.Equal("1000", c.savedCoinsText.text);

        c.ClickOnNextBtn();
        Assert.Equal("PamelaFrost-04", c.playerAnimation.skeleton.Skin);
        Assert.Equal("Hero", c.playerName.text);
        Assert.Equal("red", Shown(c));
        Assert.Equal("3000", c.playerCoinsText.text);
        // The next skin costs 3000 and only 1000 is saved, so buying opens the coins dialog and
        // spends nothing.
        c.ClickOnBuyBtn();
        Assert.True(c.coinsBuyGameObject.activeSelf);
        Assert.Equal(1000, Constants.GetSavedCoins());

        c.ClickOnNextBtn();
        // The skin after that takes all 1000 coins. It is saved as Burdy = ok, selected at once
        // and shown green, also on the menu player.
        c.ClickOnBuyBtn();
        Assert.Equal(0, Constants.GetSavedCoins());
        Assert.Equal("0", c.savedCoinsText.text);
        Assert.Equal("ok", PlayerPrefs.GetString("Burdy"));
        Assert.Equal("BuckMatthews", Constants.GetSelectedSkin());
        Assert.Equal("BuckMatthews", menu.menuPlayerAnimation.skeleton.Skin);
        Assert.Equal("green", Shown(c));
        // The buy plays jump2 or celebration on track 1, and the next frame returns it to idle.
        Assert.Contains(c.playerAnimation.state.GetCurrent(1).AnimationName, new[] { "jump2", "celebration" });
        Host.Frame();
        Assert.Equal("idle", c.playerAnimation.state.GetCurrent(1).AnimationName);

        // Two steps back reach the first skin, which is owned but no longer selected, so it shows
        // blue. Selecting it turns it green, and the bought skin two steps on now shows blue.
        c.ClickOnPreviousBtn();
        c.ClickOnPreviousBtn();
        Assert.Equal("blue", Shown(c));
        c.ClickOnSelectBtn();
        Assert.Equal("YoungBuck", Constants.GetSelectedSkin());
        Assert.Equal("YoungBuck", menu.menuPlayerAnimation.skeleton.Skin);
        Assert.Equal("green", Shown(c));
        c.ClickOnNextBtn();
        c.ClickOnNextBtn();
        Assert.Equal("blue", Shown(c));
    }

    [Fact]
    public void Job7_SkinListStopsAtBothEnds()
    {
        LoadMenu().ClickOnMeBtn();
        Host.Frame();
        CharacterSelectController c = Find<CharacterSelectController>("CharacterSelectPanel");
        // Previous on the first skin stays there, and fourteen presses of next stop on the last
        // skin.
        c.ClickOnPreviousBtn();
        Assert.Equal("YoungBuck", c.playerAnimation.skeleton.Skin);
        for (int i = 0; i < 14; i++)
        {
            c.ClickOnNextBtn();
        }
        Assert.Equal("TruckMatthews", c.playerAnimation.skeleton.Skin);
        Assert.Equal("Frank", c.playerName.text);
    }

    [Fact]
    public void Job8_ShopTabsCoinsAndGunPurchases()
    {
        LoadMenu().ClickOnShopBtn();
        Host.Frame();
        ShopPanelController shop = Find<ShopPanelController>("ShopPanel");
        Assert.True(shop.mg57BuyButton.activeSelf && shop.ag30BuyButton.activeSelf);
        Assert.False(shop.mg57EquipButton.activeSelf || shop.ag30EquipButton.activeSelf);
        Assert.Equal("1000", shop.shopCoinsText.text);

        shop.ClickOnCoinsTab();
        Assert.True(shop.coinsPanel.activeSelf);
        Assert.False(shop.weaponPanel.activeSelf);
        Assert.Same(shop.secondWindowSprite, shop.panelWindow.sprite);
        Assert.Same(shop.openTabSprite, shop.coinsTabBtn.GetComponent<Image>().sprite);
        Assert.Same(shop.closeTabSprite, shop.weaponTabBtn.GetComponent<Image>().sprite);
        // 5000 from the coin pack and 2000 added directly, on top of 1000, give 8000.
        shop.ClickOnCoinsBuyBtn("5000");
        shop.IncreaseCoins(2000);
        Assert.Equal(8000, Constants.GetSavedCoins());
        Assert.Equal("8000", shop.shopCoinsText.text);
        shop.ClickOnWeaponTab();
        Assert.True(shop.weaponPanel.activeSelf);
        Assert.False(shop.coinsPanel.activeSelf);
        Assert.Same(shop.firstWindowSprite, shop.panelWindow.sprite);

        // The mg57 costs 3000, leaving 5000. Buying saves ownership, swaps buy for equip, selects
        // the machine gun and sets weapon number 1.
        shop.ClickOnGunBuyBtn(Host.Find("mg57"));
        Assert.Equal("5000", shop.shopCoinsText.text);
        Assert.False(shop.mg57BuyButton.activeSelf);
        Assert.True(shop.mg57EquipButton.activeSelf);
        Assert.Equal("ok", PlayerPrefs.GetString("mg57"));
        Assert.Equal(Constants.MACHINE_GUN_SELECTED, Constants.GetSelectedWeapon());
        Assert.Equal(1, PlayerPrefs.GetInt(Constants.WEAPON_NUMBER));

        // The ag30 takes the remaining 5000, leaving 0, and selects the big gun without opening
        // the coins dialog.
        shop.ClickOnGunBuyBtn(Host.Find("ag30"));
        Assert.Equal(0, Constants.GetSavedCoins());
        Assert.True(shop.ag30EquipButton.activeSelf);
        Assert.Equal(Constants.BIG_GUN_SELECTED, Constants.GetSelectedWeapon());
        Assert.False(shop.coinsDialog.activeSelf);
    }

    [Theory]
    [InlineData("mg57", 2999)]
    [InlineData("ag30", 4999)]
    public void Job8_TooFewCoinsShowsTheDialogAndKeepsTheGunForSale(string gun, int coins)
    {
        // Each case is one coin short of the gun's price, 3000 or 5000, so nothing is bought and
        // the pistol stays selected.
        PlayerPrefs.SetInt(Constants.SAVED_COINS, coins);
        LoadMenu().ClickOnShopBtn();
        Host.Frame();
        ShopPanelController shop = Find<ShopPanelController>("ShopPanel");
        shop.ClickOnGunBuyBtn(Host.Find(gun));
        Assert.True(shop.coinsDialog.activeSelf);
        Assert.Equal(coins, Constants.GetSavedCoins());
        Assert.True(shop.mg57BuyButton.activeSelf && shop.ag30BuyButton.activeSelf);
        Assert.Equal("", PlayerPrefs.GetString(gun));
        Assert.Equal(Constants.PISTOL_SELECTED, Constants.GetSelectedWeapon());
    }

    [Fact]
    public void Job8_OwnedGunShowsEquipWhenTheShopOpens()
    {
        // A gun counts as owned when the pref under its name is ok, and this is read when the shop
        // opens.
        PlayerPrefs.SetString("ag30", "ok");
        LoadMenu().ClickOnShopBtn();
        Host.Frame();
        ShopPanelController shop = Find<ShopPanelController>("ShopPanel");
        Assert.True(shop.mg57BuyButton.activeSelf && shop.ag30EquipButton.activeSelf);
        Assert.False(shop.mg57EquipButton.activeSelf || shop.ag30BuyButton.activeSelf);
    }

    static DailyGiftController OpenGift()
    {
        // A last-seen time 25 hours ago makes the menu open the daily gift.
        PlayerPrefs.SetString(Constants.LAST_SEEN_PREF, DateTime.Now.AddHours(-25).ToBinary().ToString());
        LoadMenu();
        Host.Frame();
        DailyGiftController gift = Find<DailyGiftController>("DailyGiftPanel");
        gift.EnableDoubleBtn();
        return gift;
    }

    [Fact]
    public void Job9_DailyGiftDoubledByTheAdIsAddedOnce()
    {
        DailyGiftController gift = OpenGift();
        int coins = int.Parse(gift.coinText.text);
        // The gift is random in 50 to 199; the base class seeds Random, so a given call order
        // yields the same amount.
        Assert.InRange(coins, 50, 199);
        Assert.Equal("1000", gift.savedCoinsText.text);
        Assert.True(gift.doubleUpBtn.activeSelf && gift.doubleUpImage.activeSelf);
        Assert.False(gift.continueImage.activeSelf);

        // With ads loaded, the first press doubles the gift: a gift of 120 adds 240 to 1000,
        // giving 1240, and starts the reward effects.
        gift.ClickOnDoubleBtn();
        Assert.Equal(1000 + 2 * coins, Constants.GetSavedCoins());
        Assert.Equal((2 * coins).ToString(), gift.coinText.text);
        Assert.Equal((1000 + 2 * coins).ToString(), gift.savedCoinsText.text);
        Assert.True(gift.sunBrust.activeSelf);
        Assert.NotNull(Host.Find("StarParticles"));
        Assert.True(gift.GetComponent<AudioSource>().isPlaying);
        Assert.True(gift.continueImage.activeSelf);
        Assert.False(gift.doubleUpImage.activeSelf);

        // The second press acts as continue: no more coins are added, the panel closes and the
        // star particles are gone by the next frame.
        gift.ClickOnDoubleBtn();
        Host.Frame();
        Assert.Equal(1000 + 2 * coins, Constants.GetSavedCoins());
        Assert.False(gift.dailyGiftPanel.activeSelf);
        Assert.True(gift.menuPanel.activeSelf);
        Assert.Null(Host.Find("StarParticles"));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void Job9_WithoutTheAdContinueOrCancelAddsTheGiftOnce(bool cancel)
    {
        // Marking the session as started before load keeps the menu from starting ads, so only the
        // continue image shows.
        Constants.isSessonStart = true;
        DailyGiftController gift = OpenGift();
        Assert.False(Advertisement.isInitialized);
        Assert.True(gift.continueImage.activeSelf);
        Assert.False(gift.doubleUpImage.activeSelf);
        int coins = int.Parse(gift.coinText.text);

        // Both ways out add the plain gift exactly once and show no reward effects.
        if (cancel)
        {
            gift.ClickOnCancelBtn(gift.dailyGiftPanel);
        }
        else
        {
            gift.ClickOnDoubleBtn();
        }
        Assert.Equal(1000 + coins, Constants.GetSavedCoins());
        Assert.False(gift.dailyGiftPanel.activeSelf);
        Assert.True(gift.menuPanel.activeSelf);
        Assert.Null(Host.Find("StarParticles"));
    }

    [Fact]
    public void Job10_SettingsSwitchesSaveMusicAndSoundAndSwitchTheMusic()
    {
        PlayerPrefs.SetString(Constants.MUSIC_PREF, Constants.OK);
        PlayerPrefs.SetString(Constants.SOUND_FX_PREF, Constants.OK);
        MenuSceneManager menu = LoadMenu();
        menu.ClickOnSettingsBtn();
        SwitchController music = Find<SwitchController>("MusicSettingSwitch");
        SwitchController sound = Find<SwitchController>("SoundSettingSwitch");
        AudioSource audio = menu.GetComponent<AudioSource>();

        // Music off saves 0, stops the menu music and shows the off sprite and off text.
        Tap(music);
        Assert.Equal("0", PlayerPrefs.GetString(Constants.MUSIC_PREF));
        Assert.False(audio.isPlaying);
        Assert.Same(music.toogleOffSprite, music.switchImage.sprite);
        Assert.True(music.offText.enabled);
        Assert.False(music.onText.enabled);

        // Sound off saves 0 and leaves the music as it is.
        Tap(sound);
        Assert.Equal("0", PlayerPrefs.GetString(Constants.SOUND_FX_PREF));
        Assert.Same(sound.toogleOffSprite, sound.switchImage.sprite);
        Assert.False(audio.isPlaying);

        // Music on again saves 1 and restarts playback.
        Tap(music);
        Assert.Equal("1", PlayerPrefs.GetString(Constants.MUSIC_PREF));
        Assert.True(audio.isPlaying);
        Assert.Same(music.toolgeOnSprite, music.switchImage.sprite);
        Assert.True(music.onText.enabled);
        Assert.False(music.offText.enabled);
        Tap(sound);
        Assert.Equal("1", PlayerPrefs.GetString(Constants.SOUND_FX_PREF));
    }

    [Theory]
    [InlineData(null, "0")]
    [InlineData("0", "1")]
    public void Job10_SwitchShowsTheSavedSettingAndOneTapFlipsIt(string saved, string afterTap)
    {
        // A missing pref counts as on and only 0 means off, so one tap on each switch flips
        // whichever state was shown.
        if (saved != null)
        {
            PlayerPrefs.SetString(Constants.MUSIC_PREF, saved);
            PlayerPrefs.SetString(Constants.SOUND_FX_PREF, saved);
        }
        MenuSceneManager menu = LoadMenu();
        AudioSource audio = menu.GetComponent<AudioSource>();
        Assert.Equal(saved != "0", audio.isPlaying);
        menu.ClickOnSettingsBtn();
        foreach (string name in new[] { "MusicSettingSwitch", "SoundSettingSwitch" })
        {
            SwitchController s = Find<SwitchController>(name);
            Assert.Same(saved != "0" ? s.toolgeOnSprite : s.toogleOffSprite, s.switchImage.sprite);
            Tap(s);
        }
        Assert.Equal(afterTap, PlayerPrefs.GetString(Constants.MUSIC_PREF));
        Assert.Equal(afterTap, PlayerPrefs.GetString(Constants.SOUND_FX_PREF));
        Assert.Equal(afterTap == "1", audio.isPlaying);
    }
}
