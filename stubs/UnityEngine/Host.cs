// Stand-in for the Unity engine: the game loop, time, random, input, console, and the host's part (Host).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public static class Host
{
    internal static List<GameObject> objects = new List<GameObject>();
    internal static List<Coroutine> coroutines = new List<Coroutine>();
    private static List<(float at, GameObject owner, Action action)> later = new List<(float, GameObject, Action)>();
    internal static int frame;
    internal const BindingFlags members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    public static Dictionary<string, float> axes = new Dictionary<string, float>();
    public static HashSet<KeyCode> keys = new HashSet<KeyCode>();

    // Start afresh: an empty scene at time 0.
    public static void Reset()
    {
        objects.Clear(); coroutines.Clear(); later.Clear(); axes.Clear(); keys.Clear();
        frame = 0; Time.time = 0;
        Cursor.lockState = CursorLockMode.None; Cursor.visible = true;
    }

    // What a scene file does: sets a serialized field.
    public static T Set<T>(this T component, string field, object value) where T : Component
    {
        component.GetType().GetField(field, members).SetValue(component, value);
        return component;
    }

    // A prefab is an asset: it stays out of the scene.
    public static GameObject Prefab(GameObject gameObject)
    {
        Object.DestroyImmediate(gameObject);
        return gameObject;
    }

    // The editor's context menu.
    public static void Command(MonoBehaviour behaviour, string menuItem) =>
        behaviour.GetType().GetMethods(members)
            .First(m => m.GetCustomAttribute<ContextMenu>()?.menuItem == menuItem).Invoke(behaviour, null);

    // Frames of Time.deltaTime: Start, FixedUpdate, a physics step, Update, coroutines, then due Invokes and Destroys.
    public static void Run(float seconds)
    {
        for (int n = (int)MathF.Round(seconds / Time.deltaTime); n > 0; n--)
        {
            Time.time = ++frame * Time.deltaTime;
            foreach (var behaviour in Live<MonoBehaviour>())
                if (behaviour.isActiveAndEnabled && !behaviour.started) { behaviour.started = true; behaviour.Call("Start"); }
            Each("FixedUpdate");
            foreach (var body in Live<Rigidbody>()) body.Step();
            Each("Update");
            foreach (var coroutine in coroutines.ToList())
                if (!coroutine.owner.gameObject.activeInHierarchy) coroutines.Remove(coroutine);
                else if (coroutine.frame < frame && Time.time >= coroutine.resumeAt && coroutines.Contains(coroutine)) coroutine.Step();
            foreach (var due in later.Where(l => l.at <= Time.time).ToList())
            {
                later.Remove(due);
                if (due.owner == null || objects.Contains(due.owner)) due.action();
            }
        }
    }

    private static void Each(string methodName)
    {
        foreach (var behaviour in Live<MonoBehaviour>())
            if (behaviour.isActiveAndEnabled) behaviour.Call(methodName);
    }

    internal static List<T> Live<T>() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();

    internal static void Later(float delay, GameObject owner, Action action) => later.Add((Time.time + delay, owner, action));
}

public static class Time
{
    public static float time { get; internal set; }
    /// <summary>
    /// Fixed at 0.02 s for every frame here, whereas Unity's deltaTime varies from frame to frame.
    /// </summary>
    public static float deltaTime => 0.02f;
    public static float fixedDeltaTime => 0.02f;
}

public static class Random
{
    private static System.Random random = new System.Random();

    public static void InitState(int seed) { random = new System.Random(seed); }
    public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * random.Next(16777217) / 16777216f;
    public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
}

public static class Input
{
    /// <summary>
    /// Returns the raw value with no smoothing, unlike Unity, which eases keyboard and joystick
    /// axes toward their target.
    /// </summary>
    public static float GetAxis(string axisName) => GetAxisRaw(axisName);
    public static float GetAxisRaw(string axisName) => Host.axes.GetValueOrDefault(axisName);
    public static bool GetKey(KeyCode key) => Host.keys.Contains(key);
}

public enum KeyCode { Space, Mouse0 }

public enum CursorLockMode { None, Locked }

public static class Cursor
{
    public static CursorLockMode lockState;
    public static bool visible = true;
}

public static class Debug
{
    /// <summary>
    /// Prefixes the game time and writes to the console, whereas Unity logs the message alone.
    /// </summary>
    public static void Log(object message) => Console.WriteLine($"{Time.time,6:F2}  {message}");
}
