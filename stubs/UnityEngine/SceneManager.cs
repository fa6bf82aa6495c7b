// A stand-in for the Unity engine: scene loading from scene builders that the host registers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement;

public static class SceneManager
{
    static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
    static string pending;

    public static string activeSceneName { get; private set; }

    // The host's scene builders stand in for the scene files.
    public static void Register(string name, Action build) => scenes[name] = build;

    public static void LoadScene(string sceneName) => pending = sceneName;

    public static void UnloadSceneAsync(string sceneName)
    {
        if (sceneName == activeSceneName)
        {
            Unload();
            activeSceneName = null;
        }
    }

    // Every object not kept by DontDestroyOnLoad goes, then Awake runs once the new scene's
    // objects all exist.
    internal static void LoadPending()
    {
        if (pending == null)
        {
            return;
        }
        Unload();
        activeSceneName = pending;
        pending = null;
        int before = GameObject.live.Count;
        scenes[activeSceneName]();
        Engine.Awake(before);
    }

    static void Unload()
    {
        foreach (GameObject root in GameObject.live.Where(g => g.transform.parent == null && !g.kept).ToList())
        {
            Object.Destroy(root);
        }
    }
}
