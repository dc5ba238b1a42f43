// The start (no Unity counterpart): dotnet run --project host -- [--run <folder>] [--free-ports] [--conf <json>]
// [game-server script] [command file]
// Starts the game with its stand-in servers in a fresh run folder (<repo>/run; --run names another, kept as it is),
// runs the command file's lines, then the lines typed at the console, between frames, until quit. --conf gives the
// launch server's `conf` (StandInSettings.Conf), e.g. '{"sdk":{"fb":{"open":0}},"gm":1}' for the GM console.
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
            bool freePorts = rest.Remove("--free-ports");
            StandInSettings settings = new StandInSettings();
            int conf = rest.IndexOf("--conf");
            if (conf >= 0 && conf + 1 < rest.Count)
            {
                settings.Conf = rest[conf + 1];
                rest.RemoveRange(conf, 2);
            }
            if (freePorts)
            {
                settings.LaunchPort = settings.LoginPort = settings.GamePort = 0;
            }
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
            if (freePorts)
            {
                PointClientAtLaunchServer(settings, runFolder);
            }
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

        /// <summary>
        /// The client reads the launch server's address from Resources/launch_server: before the first frame, the
        /// resources are copied into the run folder with that address set to the port the stand-in took.
        /// </summary>
        public static void PointClientAtLaunchServer(StandInSettings settings, string runFolder)
        {
            string from = Path.Combine(Player.RepoFolder(), "Assets", "Resources");
            string to = Path.Combine(runFolder, "Assets", "Resources");
            foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
            {
                string copy = Path.Combine(to, Path.GetRelativePath(from, file));
                Directory.CreateDirectory(Path.GetDirectoryName(copy));
                File.Copy(file, copy, true);
            }
            File.WriteAllText(Path.Combine(to, "launch_server.txt"),
                "{\"launchip\": \"" + settings.LaunchHost + "\", \"launchport\": " + settings.LaunchPort + "}");
            EngineHost.AssetsFolder = Path.GetDirectoryName(to);
        }
    }
}
