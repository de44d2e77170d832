using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the program as the README does and drives it with the host's typed commands, reading what
/// it printed. Each test starts from a first launch.
/// </summary>
public abstract class Session
{
    readonly StringWriter screen = new StringWriter();

    protected Session()
    {
        Console.SetOut(screen);
        PlayerPrefs.DeleteAll();
    }

    protected string Launch(params string[] commands) => Printed(() =>
    {
        Program.Start();
        Run(commands);
    });

    protected string Run(params string[] commands) => Printed(() =>
    {
        foreach (string command in commands) Program.Execute(command);
    });

    string Printed(System.Action action)
    {
        int from = screen.GetStringBuilder().Length;
        action();
        return screen.ToString().Substring(from);
    }

    // From the menu into a match of that many players, choosing the standard or quick game where offered.
    protected string StartMatch(int players, string choice = "StandartGameButtonPress")
    {
        string printed = Launch("wait 4");
        for (int added = 1; added < players; added++) printed += Run("press AddPlayerButtonPress");
        printed += Run("press PlayButtonPress", "wait 1");
        if (players <= 2) printed += Run("press " + choice);
        return printed + Run("wait 12");
    }

    // Hands the current player a roll, as the wheel does, and lets the turn play out.
    protected string Roll(int steps) => Printed(() =>
    {
        GameObject.Find("GameScript").GetComponent<GameSceneScript>().MoveCurrentPlayer(steps);
        Run("wait 10");
    });

    protected static Player Piece(string colour) => GameObject.Find(colour + "Player").GetComponent<Player>();

    protected static Vector3 Scale(string name) => GameObject.Find(name).transform.localScale;
}
