// The start (no Unity counterpart): the Unity player's part. Sets the run folder (the device) and the assets
// folder, builds the asset bundles, starts the stand-in servers in this process, registers the scene builder and the
// prefab shaper, loads the first scene and runs the player loop at about 30 frames a second.
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Threading;
using StandIn;
using UnityEngine;

namespace Host
{
    public class Player
    {
        public const float FrameTime = 1f / 30f;

        public StandInServers Servers;
        private Stopwatch m_Clock = Stopwatch.StartNew();
        private double m_NextFrame;

        /// <summary>
        /// The repository: the first folder upwards from the current one, else from the program's, that holds
        /// Game.csproj.
        /// </summary>
        public static string RepoFolder()
        {
            foreach (string start in new string[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
            {
                for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
                {
                    if (File.Exists(Path.Combine(d.FullName, "Game.csproj")))
                    {
                        return d.FullName;
                    }
                }
            }
            throw new DirectoryNotFoundException("no Game.csproj above " + Directory.GetCurrentDirectory());
        }

        /// <summary>
        /// A fresh run wipes the run folder first, so the run is a new device; otherwise the folder is kept.
        /// The settings' DownloadUrl is set to the built bundles.
        /// </summary>
        public static Player Start(StandInSettings settings, string runFolder, bool fresh)
        {
            string repo = RepoFolder();
            if (fresh && Directory.Exists(runFolder))
            {
                Directory.Delete(runFolder, true);
            }
            Directory.CreateDirectory(runFolder);
            EngineHost.RunFolder = runFolder;
            EngineHost.AssetsFolder = Path.Combine(repo, "Assets");

            string bundles = BuildBundles(Path.Combine(repo, "Assets", "Bundles"), Path.Combine(runFolder, "bundles"));
            settings.DownloadUrl = new Uri(bundles + Path.DirectorySeparatorChar).AbsoluteUri;

            Player player = new Player();
            player.Servers = StandInServers.Start(settings);
            EngineHost.SceneBuilder = Scenes.Build;
            EngineHost.PrefabShaper = Scenes.ShapePrefab;
            Application.LoadLevel("update");
            return player;
        }

        /// <summary>
        /// Zips each Assets/Bundles/&lt;Bundle&gt;/ folder into &lt;Bundle&gt;.assetBundle (a folder whose name has an
        /// extension, such as BM.data, keeps its name), the files at the zip's root. A folder holding only folders
        /// is a path in the bundles' names (ActorPrefab/Actor/Actor101).
        /// </summary>
        public static string BuildBundles(string source, string target)
        {
            Directory.CreateDirectory(target);
            foreach (string folder in Directory.GetDirectories(source))
            {
                string name = Path.GetFileName(folder);
                if (Directory.GetFiles(folder).Length == 0)
                {
                    BuildBundles(folder, Path.Combine(target, name));
                    continue;
                }
                string zip = Path.Combine(target, Path.HasExtension(name) ? name : name + ".assetBundle");
                File.Delete(zip);
                ZipFile.CreateFromDirectory(folder, zip);
            }
            return target;
        }

        /// <summary>
        /// One frame, then a sleep until the next frame is due.
        /// </summary>
        public void Frame()
        {
            EngineHost.Frame();
            m_NextFrame = Math.Max(m_NextFrame + FrameTime, m_Clock.Elapsed.TotalSeconds);
            double wait = m_NextFrame - m_Clock.Elapsed.TotalSeconds;
            if (wait > 0)
            {
                Thread.Sleep(TimeSpan.FromSeconds(wait));
            }
        }

        /// <summary>
        /// Runs frames for the given seconds, or until the game quits. The seconds are counted as the game's clock
        /// counts them: a frame of a busy machine counts at most a third of a second (Time's maximum delta).
        /// </summary>
        public void Wait(float seconds)
        {
            double waited = 0, last = m_Clock.Elapsed.TotalSeconds;
            while (waited < seconds && !EngineHost.QuitRequested)
            {
                Frame();
                double now = m_Clock.Elapsed.TotalSeconds;
                waited += Math.Min(now - last, 1.0 / 3);
                last = now;
            }
        }

        public void Stop()
        {
            Servers.Stop();
        }
    }
}
