// The host: plays Unity's part for the game's scripts. It starts the scene named on the command
// line (else "mainMenu") and reads commands, one a line, from standard input.
using System;

public static class Program
{
    public static int Main(string[] args)
    {
        Host host = new Host(Console.Out);
        host.Start(args.Length > 0 ? args[0] : "mainMenu");
        string line;
        while (!host.Ended && (line = Console.ReadLine()) != null)
        {
            try { host.Execute(line); }
            catch (Exception e) { Console.WriteLine("error: " + e.Message); }
        }
        return 0;
    }
}
