/*
 * Runs the game headless through one scripted session: registers the scene builders, loads the
 * menu, advances frames and seconds through Host, taps Start and, if it is shown, Skip on the
 * tutorial, printing state at each step. The exit code is 0 only when Host recorded no exceptions
 * and the game state is playing, otherwise 1.
 */
using System;
using StandIn;
using UnityEngine;

/// <summary>
/// The start: plays the host's part. Loads the menu, runs frames and taps what a player taps, from
/// the Start button through loading into the game scene, until the level intro has handed over.
/// </summary>
public static class Program
{
    /// <summary>
    /// Indexed by the scene index that SceneLoaded passes, so its order must follow the indices
    /// Scenes.Register uses.
    /// </summary>
    static readonly string[] sceneNames = { "menu", "level map", "game" };

    public static int Main()
    {
        Scenes.Register();
        Host.SceneLoaded += index => Console.WriteLine("scene loaded: " + sceneNames[index]);

        Host.LoadScene(Constants.MENU_SCENE);
        Host.Seconds(1f);
        // Looked up by the object name BuildMenu gives the menu manager.
        MenuSceneManager menu = Host.Find("MenuSceneManager").GetComponent<MenuSceneManager>();
        Console.WriteLine("menu: coins " + Constants.GetSavedCoins() + ", title shown " + menu.titleObject.activeSelf
            + ", music " + menu.GetComponent<AudioSource>().clip.name + " playing " + menu.GetComponent<AudioSource>().isPlaying);

        Console.WriteLine("tap: Start");
        menu.ClickOnStartBtn();
        Console.WriteLine("loading panel shown " + menu.loadingPanel.activeSelf + ", level " + (Constants.SELECTED_LEVEL + 1));
        // Bounded waits: at most 100 frames for the game scene, then at most 500 for the intro
        // panel to hide, so a stuck run still ends and reports.
        for (int i = 0; i < 100 && Host.ActiveScene != Constants.GAME_SCENE; i++)
        {
            Host.Frame();
        }

        SceneManger game = SceneManger.sceneMangerSingleTone;
        Host.Frame();
        Console.WriteLine("level intro shown " + game.levelShowPanel.activeSelf + ", level " + (game.level + 1));
        for (int i = 0; i < 500 && game.levelShowPanel.activeSelf; i++)
        {
            Host.Frame();
        }
        Console.WriteLine("game panel shown " + game.gamePanel.activeSelf + ", tutorial shown " + game.tutorialPanel.activeSelf);

        if (game.tutorialPanel.activeSelf)
        {
            Console.WriteLine("tap: Skip tutorial");
            game.tutorialPanel.GetComponent<TutorialController>().ClickOnSkipBtn();
        }
        Host.Seconds(1f);
        Console.WriteLine("game state " + game.gameState + ", coins " + game.CoinsGained
            + ", music " + GameObject.FindWithTag(Constants.LEVEL_SOUND_TAG).GetComponent<AudioSource>().clip.name);

        foreach (Exception e in Host.Exceptions)
        {
            Console.WriteLine("error: " + e.Message);
        }
        return Host.Exceptions.Count == 0 && game.gameState == SceneManger.GameStates.playing ? 0 : 1;
    }
}
