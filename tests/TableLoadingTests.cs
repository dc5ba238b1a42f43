// S3: the shipped tables load from the Tables bundle through ClientDataManager (as the login scene starts
// DataTables.Init), frame by frame in the engine stand-in's loop, and answer the lookups the start path makes. The
// readers split lines on CR only, so a table with LF-only line ends is one line: no rows.
using System;
using System.IO;
using System.Text;
using Host;
using StandIn;
using UnityEngine;
using Xunit;

namespace Tests
{
    [Collection("Engine")]
    public class TableLoadingTests : IDisposable
    {
        string m_run = Path.Combine(Path.GetTempPath(), "tests-tables-" + Guid.NewGuid().ToString("N"));

        [Fact]
        public void ShippedTablesAnswerTheStartPathLookupsAndAnLfOnlyOneHasNoRows()
        {
            EngineHost.RunFolder = m_run;
            // The bundles as the download leaves them in the cache, the table key as the launch stand-in hands it out;
            // then the Tables bundle again with Item's line ends made LF-only.
            string shipped = Path.Combine(Player.RepoFolder(), "Assets", "Bundles");
            Player.BuildBundles(shipped, Application.persistentDataPath);
            string tables = Path.Combine(m_run, "Bundles", "Tables");
            Directory.CreateDirectory(tables);
            foreach (string file in Directory.GetFiles(Path.Combine(shipped, "Tables")))
            {
                File.Copy(file, Path.Combine(tables, Path.GetFileName(file)));
            }
            string item = Path.Combine(tables, "Item.txt");
            File.WriteAllBytes(item, Encoding.Unicode.GetBytes(Encoding.Unicode.GetString(File.ReadAllBytes(item)).Replace("\r\n", "\n")));
            Player.BuildBundles(Path.GetDirectoryName(tables), Application.persistentDataPath);
            Launcher.test1 = BitConverter.GetBytes(new StandInSettings().TableKey);

            ClientDataManager manager = new GameObject("ClientDataManager").AddComponent<ClientDataManager>();

            Assert.True(Frames.Until(EngineHost.Frame, () => manager.isInitOK, 60), "DataTables.Init did not finish");
            Assert.Equal("The account must be 3 to 12 characters long.", Global.GetErrorString("28322"));
            BaseAttributeData hero = DataTables.GetBaseAttributeData(3000001);
            Assert.Equal("ActorPrefab/Actor/Actor103", hero.m_Prefab);
            Assert.Equal("Corvin", Global.GetString(hero.m_Name));
            Assert.Equal(16, VipInfo.VipLevels.Count);
            Assert.Null(DataTables.GetItemData(1100001));
        }

        public void Dispose()
        {
            Frames.ClearEngine();
            Frames.Delete(m_run);
        }
    }
}
