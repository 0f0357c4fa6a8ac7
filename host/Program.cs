// The start: runs the game from the first scene of the build list and reads the player's typed
// commands from standard input (see README.md).
using System;

public static class Program
{
    public static int Main(string[] args)
    {
        var host = new Host(args);
        string line;
        while (!host.Ended && (line = Console.ReadLine()) != null)
            host.Command(line);
        return 0;
    }
}
