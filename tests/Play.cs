using System;
using System.Globalization;
using System.IO;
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
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        Engine.Play(Scenes.BuildOrder, scene);
        foreach (string step in steps)
        {
            Program.Step(step);
        }
        return output.ToString();
    }

    public static string Steps(params string[] steps)
    {
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        foreach (string step in steps)
        {
            Program.Step(step);
        }
        return output.ToString();
    }

    public static T Get<T>(string name) => Scenes.Objects[name].GetComponent<T>();
    public static Vector3 Position(string name) => Scenes.Objects[name].transform.position;
}
