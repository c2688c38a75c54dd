// The example: loads the main menu and runs its first frame, then reads typed commands, one a line, and does the engine's part
// for each (taps, waits of 60 frames a second, holds, keys, the rewind slider, background/foreground).
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        int seed = Array.IndexOf(args, "--seed");
        UnityEngine.Random.InitState(seed >= 0 ? int.Parse(args[seed + 1]) : 0);
        Scenes.Register();
        Engine.LoadScene("MainMenu");
        Engine.Step(Scenes.FrameTime);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0) continue;
            Console.WriteLine("> " + line);
            string[] words = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            string arg = words.Length > 1 ? words[1].Trim() : "";
            switch (words[0])
            {
                case "#": break;
                case "tap": Console.WriteLine(Scenes.Tap(arg)); break;
                case "wait": Scenes.Wait(float.Parse(arg, CultureInfo.InvariantCulture)); break;
                case "hold": Scenes.Hold(arg == "left"); break;
                case "release": Scenes.Release(); break;
                case "key": Engine.PressKey(Enum.Parse<KeyCode>(arg, true)); break;
                case "slide": Console.WriteLine(Scenes.Slide(float.Parse(arg, CultureInfo.InvariantCulture))); break;
                case "background": Engine.Pause(true); break;
                case "foreground": Engine.Pause(false); break;
                case "show": Console.WriteLine(Scenes.Show()); break;
                default:
                    if (!words[0].StartsWith("#")) Console.WriteLine("unknown command: " + words[0]);
                    break;
            }
        }
    }
}
