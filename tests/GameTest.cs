using System;
using StandIn;
using UnityEngine;
using Xunit;

// The engine state is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a clean engine, empty PlayerPrefs and the game's statics as at app start,
/// with the example's scene builders registered; a script exception fails the test.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected GameTest()
    {
        Host.Reset();
        Scenes.Register();
        UnityEngine.Random.InitState(7);
        Constants.selectedWorld = Constants.WORLDS.Forest;
        Constants.SELECTED_LEVEL = 0;
        Constants.isGameOver = false;
        Constants.isSessonStart = false;
        SceneManger.sceneMangerSingleTone = null;
        ObjectPooler.singletonObjectPooler = null;
    }

    public virtual void Dispose()
    {
        Assert.Empty(Host.Exceptions);
    }

    protected static T Find<T>(string name) => Host.Find(name).GetComponent<T>();

    protected static GameObject Hero => GameObject.FindWithTag(Constants.PLAYER_TAG);

    protected static float Health => Find<UnityEngine.UI.Slider>("HealthSlider").value;

    // Loads the game scene and runs it through the intro; with the tutorial done, play has begun.
    protected static SceneManger StartGame(bool tutorialDone = true)
    {
        if (tutorialDone)
        {
            PlayerPrefs.SetString(Constants.TUTORIAL_COMPLETE_PREF, Constants.OK);
        }
        Host.LoadScene(Constants.GAME_SCENE);
        Host.Seconds(3f);
        return SceneManger.sceneMangerSingleTone;
    }

    // A contact as the physics would deliver it: a collider of the given tag meets the object.
    protected static BoxCollider2D Contact(string tag, float x = 0, float y = 0)
    {
        GameObject other = Scenes.Make("Contact " + tag, null, x, y, tag);
        return other.AddComponent<BoxCollider2D>();
    }
}
