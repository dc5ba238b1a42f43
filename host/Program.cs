// The start (no Unity counterpart): dotnet run --project host -- [--run <folder>] [game-server script] [command file]
// Starts the game with its stand-in servers in a fresh run folder (<repo>/run; --run names another, kept as it is),
// runs the command file's lines, then the lines typed at the console, between frames, until quit.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using StandIn;
using UnityEngine;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            List<string> rest = new List<string>(args);
            string runFolder = Path.Combine(Player.RepoFolder(), "run");
            bool fresh = true;
            int run = rest.IndexOf("--run");
            if (run >= 0 && run + 1 < rest.Count)
            {
                runFolder = Path.GetFullPath(rest[run + 1]);
                fresh = false;
                rest.RemoveRange(run, 2);
            }
            StandInSettings settings = new StandInSettings();
            settings.GameScript = Path.GetFullPath(rest.Count > 0 ? rest[0] : Path.Combine(Player.RepoFolder(), "stubs", "Server", "start.txt"));
            Queue<string> file = new Queue<string>(rest.Count > 1 ? File.ReadAllLines(rest[1]) : new string[0]);

            ConcurrentQueue<string> typed = new ConcurrentQueue<string>();
            Thread reader = new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    typed.Enqueue(line);
                }
            });
            reader.IsBackground = true;
            reader.Start();

            Player player = Player.Start(settings, runFolder, fresh);
            while (!EngineHost.QuitRequested)
            {
                string line = null;
                if (file.Count > 0)
                {
                    line = file.Dequeue();
                    Console.WriteLine("> " + line);
                }
                else
                {
                    typed.TryDequeue(out line);
                }
                if (line != null)
                {
                    string output = Commands.Execute(player, line);
                    if (output.Length > 0)
                    {
                        Console.WriteLine(output);
                    }
                }
                player.Frame();
            }
            player.Stop();
            return 0;
        }
    }
}
