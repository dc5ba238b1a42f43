// Test helper: runs frames until a condition holds, and clears what a test left in the engine stand-in, whose state
// is static (the tests run one at a time: xunit.runner.json). The tests run in the repository (Tests.csproj names
// it), wherever the build put them, so that the host finds Game.csproj and the assets.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Tests
{
    static class Frames
    {
        [ModuleInitializer]
        internal static void InRepository()
        {
            Directory.SetCurrentDirectory(typeof(Frames).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().First(a => a.Key == "Repository").Value);
        }

        public static bool Until(Action frame, Func<bool> done, double seconds)
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (!done())
            {
                if (clock.Elapsed.TotalSeconds > seconds)
                {
                    return false;
                }
                frame();
            }
            return true;
        }

        public static void ClearEngine()
        {
            foreach (GameObject root in EngineHost.Roots())
            {
                Object.DestroyImmediate(root);
            }
            Application.RegisterLogCallback(null);
        }

        public static void Delete(string folder)
        {
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
