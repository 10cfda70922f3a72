/*
 * Checks with xUnit what other code calls on Constants, PlayerSelectModel, ObjectPooler and the
 * extension helpers: saved preferences and their defaults, level results kept per world, the skin
 * list, pooled spawning, and the destroyed, children and raycast helpers. Preference facts write
 * through the in-memory PlayerPrefs and read back through Constants, so the default checks expect
 * no keys left by earlier facts. Facts that build objects run Host.Frame before asserting, so
 * scheduled work has been done by then.
 */
using System.Collections.Generic;
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs 33 and 34: what other code calls on Constants, the models and the helpers.
/// </summary>
public class CallsTests : GameTest
{
    [Fact]
    public void Job33_ConstantsReadTheSavedPrefsAndTheirDefaults()
    {
        Assert.Equal(0, Constants.GetSavedCoins());
        Assert.Equal("YoungBuck", Constants.GetSelectedSkin());
        Assert.Equal(Constants.PISTOL_SELECTED, Constants.GetSelectedWeapon());
        Assert.True(Constants.CanPlayMusic());
        Assert.True(Constants.CanPlaySound());
        Assert.Equal(0.5f, Constants.GetMusicVolume());
        Assert.Equal(1f, Constants.GetSoundFxVolume());
        Assert.False(Constants.isTutotrialComplete());
        Assert.Null(Constants.GetLastSavedLevel());
        Assert.Equal(0, Constants.GetWeaponNumber());

        PlayerPrefs.SetInt(Constants.SAVED_COINS, 250);
        PlayerPrefs.SetString(Constants.SELECTED_SKIN, "BeardyBuck");
        PlayerPrefs.SetString(Constants.MUSIC_PREF, Constants.NOT_OK);
        PlayerPrefs.SetString(Constants.SOUND_FX_PREF, Constants.NOT_OK);
        PlayerPrefs.SetString(Constants.MUSIC_VOLUME_PREF, "0.25");
        PlayerPrefs.SetString(Constants.TUTORIAL_COMPLETE_PREF, Constants.OK);
        PlayerPrefs.SetString(Constants.MOVEMENT_RIGHT_PREF, Constants.OK);
        PlayerPrefs.SetString(Constants.LAST_LEVEL_SAVED, "4");
        PlayerPrefs.SetInt(Constants.WEAPON_NUMBER, 3);

        Assert.Equal(250, Constants.GetSavedCoins());
        Assert.Equal("BeardyBuck", Constants.GetSelectedSkin());
        Assert.False(Constants.CanPlayMusic());
        Assert.False(Constants.CanPlaySound());
        Assert.Equal(0.25f, Constants.GetMusicVolume());
        Assert.True(Constants.isTutotrialComplete());
        Assert.True(Constants.CheckTutorialPref(Constants.MOVEMENT_RIGHT_PREF));
        Assert.False(Constants.CheckTutorialPref(Constants.JUMP_PREF));
        Assert.Equal("4", Constants.GetLastSavedLevel());
        Assert.Equal(1, Constants.GetWeaponNumber());
    }

    [Fact]
    public void Job33_LevelResultsAreKeptPerWorldAndForestFourteenOpensTheCastle()
    {
        Constants.SaveLevel("3", "2");
        Assert.Equal("2", Constants.GetSavedLevel("3"));
        // selectedWorld is static and picks the world that SaveLevel and GetSavedLevel work in, so
        // level 3 of Castle is expected empty even though Forest's level 3 holds 2.
        Constants.selectedWorld = Constants.WORLDS.Castle;
        Assert.Null(Constants.GetSavedLevel("3"));
        Constants.SaveLevel("3", "1");
        Assert.Equal("1", Constants.GetSavedLevel("3"));
        Assert.Equal("", PlayerPrefs.GetString("Castle"));

        Constants.selectedWorld = Constants.WORLDS.Forest;
        // Saving level 14 of Forest is expected to write OK under the "Castle" key, which read
        // empty just before.
        Constants.SaveLevel("14", "3");
        Assert.Equal("OK", PlayerPrefs.GetString("Castle"));
    }

    [Fact]
    public void Job34_PlayerListHoldsThirteenSkinsWithTheFirstFree()
    {
        List<PlayerSelectModel> players = new PlayerSelectModel().FillPlayerList();
        Assert.Equal(13, players.Count);
        Assert.Equal("YoungBuck", players[0].PlayerSkinName);
        Assert.Equal("free", players[0].Coins);
        // int.Parse throws on any price that is not a whole number, so such a price fails the fact
        // just as a price of 0 or less would.
        Assert.All(players.Skip(1), p => Assert.True(int.Parse(p.Coins) > 0));
    }

    [Fact]
    public void Job34_PoolerSpawnsItsObjectsInTurnAndNothingForAnUnknownTag()
    {
        StartGame();
        ObjectPooler pooler = ObjectPooler.singletonObjectPooler;
        GameObject first = pooler.SpawnObject("BlastAnimation", new Vector3(1, 2, 0), Quaternion.identity);
        GameObject second = pooler.SpawnObject("BlastAnimation", Vector3.zero, Quaternion.identity);
        Assert.True(first.activeSelf);
        // Assert.Equal goes through Vector3.Equals, which compares each component exactly, not
        // through the 1e-5 tolerance of ==.
        Assert.Equal(new Vector3(1, 2, 0), first.transform.position);
        Assert.NotSame(first, second);
        // The third spawn is expected to hand back the first object, so the pooler reuses its
        // objects in turn instead of making new ones.
        Assert.Same(first, pooler.SpawnObject("BlastAnimation", Vector3.zero, Quaternion.identity));
        Assert.Null(pooler.SpawnObject("Nothing", Vector3.zero, Quaternion.identity));
    }

    [Fact]
    public void Job34_HelpersTellDestroyedObjectsChildrenAndRayHits()
    {
        GameObject box = new GameObject("Box");
        Assert.False(box.IsDestroyed());
        Object.Destroy(box);
        // Destroy only schedules the object, at Time.time plus 0; the frame carries it out before
        // IsDestroyed is checked again.
        Host.Frame();
        Assert.True(box.IsDestroyed());

        GameObject ray = new GameObject("Ray");
        GameObject points = Scenes.Make("RayCasting", ray);
        Scenes.Make("right", points, 0, 0);
        Scenes.Make("up", points, 0, 0);
        Assert.Equal(new[] { "RayCasting" }, ray.GetChildren().Select(c => c.name));

        DirectionRaycasting2DCollider caster = ray.AddComponent<DirectionRaycasting2DCollider>();
        caster.rayDistance = 2f;
        // Everything here sits at the origin except the wall, whose default 1-by-1 box spans x 1
        // to 2, so a rightward ray of length 2 from the origin enters it at distance 1, while rays
        // going left or up meet nothing.
        Scenes.Make("Wall", null, 1.5f, 0).AddComponent<BoxCollider2D>();
        Host.Frame();
        Assert.True(caster.collisionRight);
        Assert.False(caster.collisionLeft);
        Assert.False(caster.collisionUp);
    }
}
