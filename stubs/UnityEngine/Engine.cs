// A stand-in for the Unity engine: the frame loop, timers and coroutines, time, input, resources
// and the console.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public static class Engine
{
    class Task
    {
        public Object owner;
        public float due;
        public Func<float?> run;
    }

    static readonly List<Task> tasks = new List<Task>();
    static long frame;

    // One frame: a pending scene load, Start, FixedUpdate, the physics step, Update, then the
    // timers, coroutines and delayed destroys that are due.
    public static void Step()
    {
        frame++;
        Time.time = (float)(frame * (double)Time.deltaTime);
        Input.NextFrame();
        SceneManager.LoadPending();
        foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b.started))
        {
            behaviour.started = true;
            Call(behaviour, "Start");
        }
        Each("FixedUpdate");
        Physics2D.Simulate();
        Each("Update");
        foreach (Task task in tasks.ToList())
        {
            if (task.owner.dead)
            {
                tasks.Remove(task);
            }
            else if (Time.time >= task.due)
            {
                float? next = task.run();
                if (next == null)
                {
                    tasks.Remove(task);
                }
                else
                {
                    task.due = Time.time + next.Value;
                }
            }
        }
    }

    internal static void Schedule(Object owner, float delay, Func<float?> run) => tasks.Add(new Task { owner = owner, due = Time.time + delay, run = run });

    // Runs Awake on the objects made since the live list held that many.
    internal static void Awake(int liveBefore)
    {
        foreach (MonoBehaviour behaviour in GameObject.live.Skip(liveBefore).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList())
        {
            Call(behaviour, "Awake");
        }
    }

    // Calls a script's method by name, private ones too, where the script has it.
    internal static void Call(MonoBehaviour behaviour, string method, params object[] args)
    {
        if (!behaviour.dead)
        {
            behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, args);
        }
    }

    internal static void Send(GameObject target, string method, params object[] args)
    {
        foreach (MonoBehaviour behaviour in target.components.OfType<MonoBehaviour>().ToList())
        {
            Call(behaviour, method, args);
        }
    }

    static List<MonoBehaviour> Behaviours() => Object.FindObjectsOfType<MonoBehaviour>().ToList();

    static void Each(string method)
    {
        foreach (MonoBehaviour behaviour in Behaviours())
        {
            Call(behaviour, method);
        }
    }
}

public static class Time
{
    public static float time { get; internal set; }
    public static float deltaTime => 0.02f;
    public static float fixedDeltaTime => 0.02f;
}

public class WaitForSeconds
{
    internal readonly float seconds;

    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

// A key pressed or released by the host reads as down or up in the one frame after.
public static class Input
{
    static HashSet<KeyCode> pressed = new HashSet<KeyCode>(), released = new HashSet<KeyCode>();
    static HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();

    public static void Press(KeyCode key) => pressed.Add(key);
    public static void Release(KeyCode key) => released.Add(key);
    public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    public static bool GetKeyUp(KeyCode key) => up.Contains(key);

    internal static void NextFrame()
    {
        (down, pressed) = (pressed, down);
        (up, released) = (released, up);
        pressed.Clear();
        released.Clear();
    }
}

public static class Resources
{
    static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

    // Makes the object a prefab: it leaves the running game and loads under its name.
    public static void Register(GameObject prefab)
    {
        foreach (GameObject each in prefab.Tree())
        {
            GameObject.live.Remove(each);
        }
        prefabs[prefab.name] = prefab;
    }

    public static Object Load(string path) => prefabs.GetValueOrDefault(path);
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
    public static void LogError(object message) => Console.WriteLine(message);
}
