// Starts the host as the player does, on a fresh save file, and sends typed commands.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
    // A new run of the program: fresh save (unless kept), static game state as at launch.
    public static Host Start(params string[] args)
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid() + ".prefs"));
        return Restart(args);
    }

    // A new run of the program on the same save file.
    public static Host Restart(params string[] args)
    {
        DownloadObbExample.obbIsHere = false;
        return new Host(args);
    }

    public static Host Do(this Host host, params string[] commands)
    {
        foreach (string command in commands)
            host.Command(command);
        return host;
    }

    // Sends the commands and returns what the program printed meanwhile.
    public static string Output(this Host host, params string[] commands)
    {
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            host.Do(commands);
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    public static GameObject Find(string path)
    {
        return Engine.FindAny(path);
    }
}
