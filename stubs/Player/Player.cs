// Stand-in for the Unity player: starts the game, reads typed commands and prints what OnGUI drew.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Player
{
    public static void Main(string[] args)
    {
        Console.Write(Start(args));
        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
            Console.Write(Command(line));
        PlayerPrefs.Save(); // as the Unity player does when it quits
    }

    // Clears the world, builds scene 0 and runs its first frame. Takes -screen-width W -screen-height H.
    public static string Start(params string[] args)
    {
        int width = 1920, height = 1080;
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "-screen-width") width = int.Parse(args[i + 1]);
            if (args[i] == "-screen-height") height = int.Parse(args[i + 1]);
        }
        Screen.SetResolution(width, height, true);
        Host.Clear();
        Host.SceneNames = new[] { "menu", "level" };
        Host.BuildScene = Scenes.Build;
        Host.BuildResource = Scenes.Resource;
        Scenes.Build(0);
        return Frames(1);
    }

    // click TEXT|N (the first button with that caption, else the Nth button of the last screen;
    // the next frame presses the button with the same caption and place among its namesakes),
    // press KEY, release KEY, touch X Y PHASE, wait N, quit: runs the frames and returns the screen.
    public static string Command(string line)
    {
        var words = line.Trim().Split(' ');
        var rest = line.Trim().Substring(words[0].Length).Trim();
        int n;
        float x, y;
        KeyCode key;
        TouchPhase phase;
        switch (words[0])
        {
            case "click":
                var buttons = Host.Drawn.Where(d => d.kind == "button").Select(d => d.text).ToList();
                n = buttons.IndexOf(rest) + 1;
                if (n == 0 && !int.TryParse(rest, out n) || n < 1 || n > buttons.Count) return "no button " + rest + " on the screen\n";
                Host.Click(buttons[n - 1], buttons.Take(n).Count(t => t == buttons[n - 1]));
                return Frames(1);
            case "press":
            case "release":
                if (!Enum.TryParse(rest, out key) || !Enum.IsDefined(key)) break;
                if (words[0] == "press") Host.Press(key);
                else Host.Release(key);
                return Frames(1);
            case "touch":
                if (words.Length != 4 || !float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
                    || !float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out y) || !Enum.TryParse(words[3], out phase)) break;
                Host.Touch(new Vector2(x, y), phase);
                return Frames(1);
            case "wait":
                if (!int.TryParse(rest, out n) || n < 0) break;
                return Frames(n);
            case "quit":
                Application.Quit();
                return "";
        }
        return "can't read: " + line + "\n";
    }

    static string Frames(int count)
    {
        for (int i = 0; i < count && !Host.QuitRequested; i++) Host.Frame();
        var screen = new StringBuilder(string.Format(CultureInfo.InvariantCulture, "== frame {0}, time {1:F2} ==\n", Host.FrameCount, Time.time));
        int button = 0;
        foreach (var d in Host.Drawn)
            screen.Append(d.kind == "button" ? "button " + ++button : d.kind).Append(": ")
                .Append(d.text == null ? "" : d.text.Replace("\n", "\\n")).Append(' ').Append(d.rect).Append('\n');
        foreach (var e in Host.Events) screen.Append(e).Append('\n');
        Host.Events.Clear();
        return screen.ToString();
    }
}
