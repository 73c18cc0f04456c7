using System;
using System.IO;
using System.Linq;
using UnityEngine;

// Drives the game as a user does: through the Player's start and typed commands.
static class Game
{
    // Saved progress as the game finds it when it starts.
    public static void Prefs(params (string key, int value)[] prefs)
    {
        // Deleting the saved file and clearing Host leave nothing over from an earlier test.
        File.Delete("PlayerPrefs.txt");
        Host.Clear();
        foreach (var p in prefs) PlayerPrefs.SetInt(p.key, p.value);
        PlayerPrefs.Save();
    }

    public static string Start(params (string key, int value)[] prefs)
    {
        Prefs(prefs);
        // A fixed seed makes every roll, such as a shell's pierce, come out the same on each run.
        UnityEngine.Random.seed = 1;
        return Player.Start();
    }

    // Runs the commands; returns the screen after the last.
    public static string Do(params string[] commands)
    {
        string screen = null;
        foreach (var command in commands) screen = Player.Command(command);
        return screen;
    }

    public static string Hangar(params (string key, int value)[] prefs)
    {
        Start(prefs);
        return Do("click PLAY", "click thirdReichTex", "click 1", "wait 1");
    }

    public static TankController Battle(params (string key, int value)[] prefs)
    {
        Hangar(prefs);
        Do("click BATTLE", "wait 1");
        return Tank("MainTank");
    }

    // Runs frames until the condition holds, at most max frames; returns the last screen.
    public static string Until(System.Func<bool> condition, int max = 2000)
    {
        string screen = "";
        for (int i = 0; i < max && !condition(); i++) screen = Do("wait 1");
        // The condition is checked once more after the loop, so running out of frames fails the
        // test instead of passing on.
        Xunit.Assert.True(condition(), "the condition did not come true in time");
        return screen;
    }

    /// <summary>
    /// A tank counts as reloaded once shotTime has passed since its last shot.
    /// </summary>
    public static bool Reloaded(TankController tank) { return Time.time - tank.lastFire >= tank.shotTime; }

    // Drives toward the finish and fires whenever reloaded until the battle is over; returns the last screen.
    public static string Fight(TankController me, int max = 3000)
    {
        string screen = Do("press RightArrow");
        for (int i = 0; i < max && !me.guiController.isGameOver; i++)
            screen = Do(Reloaded(me) ? "press Space" : "wait 1");
        Xunit.Assert.True(me.guiController.isGameOver, "the battle did not end in time");
        return screen;
    }

    /// <summary>
    /// Shells are found by tag, so every shell, the player's and the enemies', counts.
    /// </summary>
    public static GameObject[] Shells() { return Host.objects.Where(o => o.tag == "shell").ToArray(); }

    public static TankController Tank(string name) { return GameObject.Find(name).GetComponent<TankController>(); }

    public static TankController[] Enemies()
    {
        // This returns every tank but the player's, in the order Host holds them.
        return Host.objects.Select(o => o.GetComponent<TankController>()).Where(t => t != null && !t.isPlayerTank).ToArray();
    }

    // The program itself, with its standard input and output.
    public static string Run(string input)
    {
        var output = new StringWriter();
        var (oldIn, oldOut) = (Console.In, Console.Out);
        Console.SetIn(new StringReader(input));
        Console.SetOut(output);
        // The console is put back even when Main throws, so later tests keep their own output.
        try { Player.Main(new string[0]); }
        finally { Console.SetIn(oldIn); Console.SetOut(oldOut); }
        return output.ToString();
    }

    public static int Count(string screen, string text) { return screen.Split('\n').Count(l => l.Contains(text)); }
}
