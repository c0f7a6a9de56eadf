using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts each test on an empty engine with no saved progress, and plays the player's part.
/// </summary>
static class World
{
    public static StringWriter Fresh()
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        var log = new StringWriter();
        Console.SetOut(log);
        return log;
    }

    /// <summary>
    /// Boots, presses Start and waits for the level to load again.
    /// </summary>
    public static void Start()
    {
        Scenes.Boot();
        Press("btnStart");
        Engine.Run(1f);
    }

    public static void Press(string button)
    {
        GameObject.Find(button).GetComponent<Button>().onClick.Invoke();
        Engine.Frame();
    }

    /// <summary>
    /// A drag across the rope of the example's level, between its second and third links.
    /// </summary>
    public static void CutRope() => Scenes.Drag(new Vector3(400f, 504f), new Vector3(900f, 504f));

    /// <summary>
    /// Adds a component with its serialized fields set before it wakes.
    /// </summary>
    public static T Add<T>(GameObject gameObject, params object[] fields) where T : Component, new()
    {
        gameObject.SetActive(false);
        T component = Scenes.Set(gameObject.AddComponent<T>(), fields);
        gameObject.SetActive(true);
        return component;
    }

    public static GameObject Victim(string name, float x, float y)
    {
        GameObject victim = Scenes.Body(null, name, "Player", x, y, 1f, true);
        victim.AddComponent<Dorrotix.Destructable>();
        return victim;
    }

    public static int Count(StringWriter log, string line) => log.ToString().Split('\n').Count(l => l.TrimEnd() == line);

    public static void InOrder(StringWriter log, params string[] lines)
    {
        string[] logged = log.ToString().Split('\n').Select(l => l.TrimEnd()).ToArray();
        int at = 0;
        foreach (string line in lines)
        {
            at = Array.IndexOf(logged, line, at) + 1;
            Assert.True(at > 0, "missing, or out of order: " + line);
        }
    }
}
