using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The start: plays the scenes from build index 0 (or the one given) and runs frames on the steps typed on standard
/// input.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Engine.Play(Scenes.BuildOrder, args.Length > 0 ? int.Parse(args[0]) : 0);
        string line;
        while (!Engine.Quitting && (line = Console.ReadLine()) != null)
        {
            Step(line);
        }
    }

    /// <summary>
    /// One step: the keys and mouse buttons held, "look X Y", a duration in seconds, or "click NAME".
    /// </summary>
    public static void Step(string line)
    {
        List<KeyCode> held = new List<KeyCode>();
        Vector2 look = new Vector2();
        float seconds = 0;
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < words.Length; i++)
        {
            if (words[i] == "look")
            {
                look = new Vector2(float.Parse(words[i + 1]), float.Parse(words[i + 2]));
                i += 2;
            }
            else if (words[i] == "click")
            {
                // A button's persistent listener: the screen script's public method, called by name.
                Scenes.Screen?.GetType().GetMethod(words[++i])?.Invoke(Scenes.Screen, null);
            }
            else if (float.TryParse(words[i], out float number))
            {
                seconds = number;
            }
            else
            {
                held.Add(Enum.Parse<KeyCode>(words[i]));
            }
        }
        for (int frame = 0; frame < Math.Max(1, (int)Math.Round(seconds / Engine.FrameTime)) && !Engine.Quitting; frame++)
        {
            Engine.Frame(held, look);
        }
        if (!Engine.Quitting)
        {
            Console.WriteLine(Status());
        }
    }

    private static string Status()
    {
        string status = $"scene={UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex} t={Time.time:F2} cursor={Cursor.lockState}";
        if (Scenes.Objects.TryGetValue("HUD", out GameObject hud))
        {
            UtilityDisplay display = hud.GetComponent<UtilityDisplay>();
            status += $" player={Scenes.Objects["Player"].transform.position} hud={display.utilityText.text?.Replace("\n", " | ")} {display.utilityText2.text}";
        }
        return status;
    }
}
