/*
 * Drives the level map scene from saved level results. Each test writes results through
 * Constants.SaveLevel and loads the map. It then reads button states through Shown, which flattens
 * a button's sprite and eight child flags into one string. Other tests check the page the forest
 * scroll opens on, the swap to the castle map, and what a level button or the home button loads.
 * Each test relies on the empty PlayerPrefs and reset statics from the base class, so saves from
 * one test do not reach another.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Jobs 11 and 12: the level map built from saved results, and opening a level from it.
/// </summary>
public class LevelMapTests : GameTest
{
    /// <summary>
    /// The extra frame lets the map's start-up code build the buttons from saved results before any
    /// assertion reads them.
    /// </summary>
    static LevelSceneManager LoadMap()
    {
        Host.LoadScene(Constants.LEVEL_SCENE);
        Host.Frame();
        return Find<LevelSceneManager>("LevelSceneManager");
    }

    // Sprite, then 1/0 for: number, katar, blood, white, red, inactive sign, white sky, dark sky.
    static string Shown(GameObject button)
    {
        // The child order is fixed: child 0 is the level number, child 1 the katar with blood,
        // white and red below it, and child 2 the inactive sign with its two skies.
        Transform katar = button.transform.GetChild(1), sign = button.transform.GetChild(2);
        GameObject[] parts =
        {
            button.transform.GetChild(0).gameObject, katar.gameObject, katar.GetChild(0).gameObject,
            katar.GetChild(1).gameObject, katar.GetChild(2).gameObject, sign.gameObject,
            sign.GetChild(0).gameObject, sign.GetChild(1).gameObject
        };
        return button.GetComponent<Image>().sprite.name + " " + string.Concat(parts.Select(p => p.activeSelf ? "1" : "0"));
    }

    [Fact]
    public void Job11_MapShowsEachSavedResultAndOpensTheFirstUnplayedLevel()
    {
        Constants.SaveLevel("0", "3");
        Constants.SaveLevel("1", "2");
        Constants.SaveLevel("2", "1");
        LevelSceneManager map = LoadMap();

        // Result 3 gives 11111000, with everything on the katar shown and the sign and skies off.
        // Result 2 drops white and shows the sign with the dark sky only. Result 1 also drops
        // blood and shows both skies.
        Assert.Equal("OpenWithStars 11111000", Shown(map.levelObejctList[0]));
        Assert.Equal("OpenWithoutStars 11101101", Shown(map.levelObejctList[1]));
        Assert.Equal("OpenWithoutStars 11001111", Shown(map.levelObejctList[2]));
        // Level 3 has no save and is the first unplayed level, so only its number shows; level 4
        // after it is locked with nothing shown.
        Assert.Equal("OpenWithoutStars 10000000", Shown(map.levelObejctList[3]));
        Assert.Equal("Lock 00000000", Shown(map.levelObejctList[4]));
        Assert.Equal(0, map.forestWorldScroll.Page);
    }

    [Theory]
    [InlineData(5, 0)]
    [InlineData(6, 1)]
    [InlineData(11, 1)]
    [InlineData(12, 2)]
    [InlineData(17, 2)]
    [InlineData(18, 3)]
    [InlineData(Scenes.FOREST_LEVELS, 3)]
    public void Job11_ForestMapPagesToTheFirstUnplayedLevelsPageOfSix(int played, int page)
    {
        // Each played level gets result 1, so the first unplayed level is index played. The cases
        // put it on page played / 6: 11 played gives page 1 and 12 played gives page 2. A fully
        // played forest stays on page 3.
        for (int i = 0; i < played; i++)
        {
            Constants.SaveLevel(i.ToString(), "1");
        }
        LevelSceneManager map = LoadMap();
        Assert.Equal(page, map.forestWorldScroll.Page);
        Assert.Equal(page, map.forestWorldScroll.SelectedPage);
    }

    [Fact]
    public void Job11_CastleWorldUsesTheCastleMapAndItsButtons()
    {
        Constants.selectedWorld = Constants.WORLDS.Castle;
        // The save made while Castle is selected shows on the first castle button, and the first
        // forest button stays locked.
        Constants.SaveLevel("0", "2");
        LevelSceneManager map = LoadMap();

        Assert.False(map.forestScroll.activeSelf || map.forestTerrain.activeSelf);
        Assert.True(map.castleScroll.activeSelf && map.castleTerrain.activeSelf);
        Assert.Equal("OpenWithoutStars 11101101", Shown(map.castleObjectList[0]));
        Assert.Equal("OpenWithoutStars 10000000", Shown(map.castleObjectList[1]));
        Assert.Equal("Lock 00000000", Shown(map.levelObejctList[0]));

        // Button 1 opens the level after the saved one, which the game scene shows as Castle Level
        // 2.
        map.onClickLevelButton(1);
        Host.Frame(3);
        Assert.Equal(Constants.GAME_SCENE, Host.ActiveScene);
        Assert.True(Host.Find("Castle Level 2").activeSelf);
    }

    [Fact]
    public void Job12_OpenLevelButtonDressesTheLoadingPlayerAndLoadsTheGame()
    {
        Constants.SaveLevel("0", "3");
        PlayerPrefs.SetString(Constants.SELECTED_SKIN, "BeardyBuck");
        LevelSceneManager map = LoadMap();
        Slider slider = map.loadingSlider;

        // With level 0 saved, button 1 is open. Clicking sets SELECTED_LEVEL at once and swaps the
        // scroll for the loading view, with the saved skin on the loading player.
        map.onClickLevelButton(1);
        Assert.Equal(1, Constants.SELECTED_LEVEL);
        Assert.True(map.loadingObject.activeSelf && map.levelPlayer.activeSelf);
        Assert.False(map.scrollObject.activeSelf);
        Assert.Equal("BeardyBuck", map.playerAnimation.skeleton.Skin);

        // Two frames in, the slider has moved and the game scene is active; a third frame passes
        // before the game's scene manager reports level 1.
        Host.Frame(2);
        Assert.True(slider.value > 0f);
        Assert.Equal(Constants.GAME_SCENE, Host.ActiveScene);
        Host.Frame();
        Assert.Equal(1, SceneManger.sceneMangerSingleTone.level);
        Assert.True(Host.Find("Forest Level 2").activeSelf);
    }

    [Fact]
    public void Job12_LockedLevelDoesNothingAndHomeLoadsTheMenu()
    {
        LevelSceneManager map = LoadMap();
        // Nothing is saved, so button 3 is locked: after three frames the map scene stays, the
        // loading view stays hidden and the scroll stays up.
        map.onClickLevelButton(3);
        Host.Frame(3);
        Assert.Equal(Constants.LEVEL_SCENE, Host.ActiveScene);
        Assert.False(map.loadingObject.activeSelf);
        Assert.True(map.scrollObject.activeSelf);

        map.ClickOnHomeBtn();
        Host.Frame();
        Assert.Equal(Constants.MENU_SCENE, Host.ActiveScene);
    }
}
