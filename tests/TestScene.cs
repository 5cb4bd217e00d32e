using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// What a scene would hold, built as the engine does: inspector fields are wired before Awake.
public static class TestScene
{
    public static T Add<T>(string name, Action<T> wire = null) where T : Component
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        T component = go.AddComponent<T>();
        wire?.Invoke(component);
        go.SetActive(true);
        return component;
    }

    // Drops a module singleton so the next use makes a fresh one, as at a new start.
    public static void Fresh<T>() where T : class, new()
    {
        typeof(Assets.Core.Module<T>).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
    }

    public static string Log(Action run)
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try { run(); }
        finally { Console.SetOut(console); }
        return log.ToString();
    }
}
