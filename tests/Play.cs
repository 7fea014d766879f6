using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays a scene as the start builds it and types steps as a player would; returns what was printed.
/// </summary>
public static class Play
{
    public static string Run(int scene, params string[] steps)
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        return Output(() =>
        {
            Engine.Play(Scenes.BuildOrder, scene);
            Array.ForEach(steps, Program.Step);
        });
    }

    public static string Steps(params string[] steps) => Output(() => Array.ForEach(steps, Program.Step));

    public static string Output(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        action();
        Console.SetOut(console);
        return output.ToString();
    }

    public static T Get<T>(string name) => Scenes.Objects[name].GetComponent<T>();
    public static Vector3 Position(string name) => Scenes.Objects[name].transform.position;

    // The objects of that name that the scene holds now, clones included.
    public static GameObject[] All(string name) =>
        ((List<GameObject>)typeof(Engine).GetField("objects", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Where(o => o.name == name).ToArray();

    public static int Count(string name) => All(name).Length;

    public static int Lines(string output, string line) => output.Split('\n').Count(l => l.TrimEnd('\r') == line);
}
