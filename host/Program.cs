// Starts the game as Unity's player would: the scene, then one typed command a line on standard
// input, each followed by a frame and the screen. Options: --data DIR, --server URL.
using System;
using System.IO;

public static class Program
{
    public static int Main(string[] args)
    {
        string data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Corners");
        string server = null;
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--data") data = args[i + 1];
            else if (args[i] == "--server") server = args[i + 1];
        }
        Directory.CreateDirectory(data);
        var host = new Host(data, server);
        host.Frame();
        Console.Write(host.Screen());
        string line;
        while (!host.Quit && (line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0) continue;
            Console.Write(host.Run(line));
        }
        if (!host.Quit) host.Run("quit");
        return 0;
    }
}
