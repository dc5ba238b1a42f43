// S3 (issue 6): the shipped tables load from the Tables bundle through ClientDataManager (as the login scene starts
// DataTables.Init), frame by frame in the engine stand-in's loop, and answer the lookups the start path makes.
using System;
using System.IO;
using Host;
using StandIn;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class TableLoadingTests : IDisposable
    {
        string m_run = Path.Combine(Path.GetTempPath(), "tests-tables-" + Guid.NewGuid().ToString("N"));

        [Fact]
        public void ShippedTablesLoadAndAnswerTheStartPathLookups()
        {
            EngineHost.RunFolder = m_run;
            // The bundles as the download leaves them in the cache, the table key as the launch stand-in hands it out.
            Player.BuildBundles(Path.Combine(Player.RepoFolder(), "Assets", "Bundles"), Application.persistentDataPath);
            Launcher.test1 = BitConverter.GetBytes(new StandInSettings().TableKey);

            ClientDataManager manager = new GameObject("ClientDataManager").AddComponent<ClientDataManager>();

            Assert.True(Frames.Until(EngineHost.Frame, () => manager.isInitOK, 60), "DataTables.Init did not finish");
            Assert.Equal("The account must be 3 to 12 characters long.", Global.GetErrorString("28322"));
            BaseAttributeData hero = DataTables.GetBaseAttributeData(3000001);
            Assert.Equal("ActorPrefab/Actor/Actor103", hero.m_Prefab);
            Assert.Equal("Corvin", Global.GetString(hero.m_Name));
            Assert.Equal(16, VipInfo.VipLevels.Count);
        }

        public void Dispose()
        {
            Frames.ClearEngine();
            Frames.Delete(m_run);
        }
    }
}
