// The host's side of the Unity stand-in: what the engine does around the game's scripts, for the example
// and the tests. Builders lay out each scene by build index; one call runs one frame.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace StandIn
{
    public static class Host
    {
        static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();

        public static int ActiveScene { get; private set; } = -1;
        public static bool QuitRequested { get; internal set; }
        public static List<string> OpenedUrls { get; } = new List<string>();
        public static List<Exception> Exceptions { get; } = new List<Exception>();

        // Printed for each scene that loads, e.g. by the example.
        public static event Action<int> SceneLoaded;

        public static void Register(int buildIndex, Action builder) => builders[buildIndex] = builder;

        // A clean engine: no scene, no objects, empty PlayerPrefs, time at zero. Static fields of the
        // game's own classes survive, as they do in Unity.
        public static void Reset()
        {
            Engine.Reset();
            SceneManager.Reset();
            PlayerPrefs.DeleteAll();
            Input.keysDown.Clear();
            Time.time = 0f;
            Time.frameCount = 0;
            Time.timeScale = 1f;
            ActiveScene = -1;
            QuitRequested = false;
            OpenedUrls.Clear();
            Exceptions.Clear();
            UnityEngine.Advertisements.Advertisement.isInitialized = false;
        }

        public static void LoadScene(int buildIndex)
        {
            ActiveScene = buildIndex;
            Engine.LoadScene(builders[buildIndex]);
            SceneLoaded?.Invoke(buildIndex);
        }

        public static void Frame(int count = 1)
        {
            for (int i = 0; i < count; i++)
            {
                Engine.Frame();
                Input.keysDown.Clear();
            }
        }

        // Runs frames until the given seconds of game time have passed.
        public static void Seconds(float seconds) => Frame((int)Math.Ceiling(seconds / 0.02f - 1e-3f));

        // The key reads as pressed down during the next frame.
        public static void PressKey(KeyCode key) => Input.keysDown.Add(key);

        // An object the host makes only to be instantiated: it never runs and is never found.
        public static GameObject Prefab(GameObject root)
        {
            root.isPrefabRoot = true;
            return root;
        }

        // The first live object of the scene with that name, active or not.
        public static GameObject Find(string name) => Engine.SceneObjects().FirstOrDefault(go => go.name == name);

        public static IEnumerable<GameObject> FindAll(string name) => Engine.SceneObjects().Where(go => go.name == name);
    }
}
