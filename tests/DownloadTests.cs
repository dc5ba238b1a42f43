// S2: the resource update. DownloadManager as UpdateGameResources.Start drives it (init reads BM.data's
// BuildStates, then checkUpdates), in the engine stand-in's loop, against the file:// download root of the built
// bundles: a cached bundle whose kept version differs from the build state's is fetched again, one whose version is
// the same stays as it is.
using System;
using System.Collections;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    [Collection("Engine")]
    public class DownloadTests : IDisposable
    {
        string m_run = Path.Combine(Path.GetTempPath(), "tests-download-" + Guid.NewGuid().ToString("N"));

        [Fact]
        public void OnlyBundlesOfAChangedVersionAreDownloaded()
        {
            EngineHost.RunFolder = m_run;
            string root = Player.BuildBundles(Path.Combine(Player.RepoFolder(), "Assets", "Bundles"), Path.Combine(m_run, "download"));
            // BM.data lists Tables and Effects at version 1; the cache holds Tables of version 0 and Effects of version 1.
            File.WriteAllText(DownloadManager.CachedLocalPath("Tables.assetBundle"), "old");
            DownloadManager.setVersionOfFile("Tables.assetBundle", 0);
            File.WriteAllText(DownloadManager.CachedLocalPath("Effects.assetBundle"), "current");
            DownloadManager.setVersionOfFile("Effects.assetBundle", 1);

            DownloadManager manager = DownloadManager.Instance;
            manager.downloadRootUrl = new Uri(root + Path.DirectorySeparatorChar).AbsoluteUri;
            bool done = false;
            IEnumerator Update()
            {
                yield return manager.StartCoroutine(manager.init());
                yield return manager.StartCoroutine(manager.checkUpdates());
                done = true;
            }
            manager.StartCoroutine(Update());

            Assert.True(Frames.Until(EngineHost.Frame, () => done, 30), "init and checkUpdates did not finish");
            Assert.True(manager.ConfigLoaded);
            Assert.Equal(File.ReadAllBytes(Path.Combine(root, "Tables.assetBundle")), File.ReadAllBytes(DownloadManager.CachedLocalPath("Tables.assetBundle")));
            Assert.Equal(1, DownloadManager.getVersionOfFile("Tables.assetBundle"));
            Assert.Equal("current", File.ReadAllText(DownloadManager.CachedLocalPath("Effects.assetBundle")));
        }

        public void Dispose()
        {
            Frames.ClearEngine();
            Frames.Delete(m_run);
        }
    }
}
