using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

// The engine stand-in holds one scene for the whole process, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the example's level afresh and plays it with the example's own commands.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly TextWriter console = Console.Out;
    protected readonly StringWriter log = new StringWriter();

    protected GameTest()
    {
        Console.SetOut(log);
        Time.timeScale = 1f;
        Host.Start();
    }

    public void Dispose() => Console.SetOut(console);

    protected static void Do(params string[] commands)
    {
        foreach (var command in commands) Host.Apply(command);
    }

    protected static GameObject Find(string name) => Host.Find(name);
    protected static bool Active(string name) => Find(name).activeInHierarchy;
    protected static string Text(string name) => Find(name).GetComponent<TMP_Text>().text;
    protected static Hero Hero => Find("Player").GetComponent<Hero>();

    /// <summary>Opens the PC's panel with E, clicks the numbered option, and closes the panel.</summary>
    protected static void Solve(string computer, string panel, int option) =>
        Do("goto " + computer, "press E", $"click {panel}_Option{option}", $"click {panel}_Close");

    protected static void GetRemote()
    {
        Solve("PC3_Barrier", "ErrorScript7", 3);
        Do("goto RemotePickup(Clone)");
    }

    /// <summary>Gets the remote, opens it with R and the terminal with F, and waits out the boot.</summary>
    protected static void OpenTerminal()
    {
        GetRemote();
        Do("press R", "press F", "wait 8");
    }

    /// <summary>The terminal logs the password it picked; the latest one counts.</summary>
    protected string Password => log.ToString().Split('\n').Last(l => l.Contains("Правильный пароль: ")).Split(": ")[1].Trim();
}
