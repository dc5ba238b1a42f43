// M9: a panel that shows server data waits for it. In the host's MainCity, whose UIMainCity loads the panel
// manager, the achievement panel opened through UIPanelManager is built but not shown; XCAllAchievement, with the body
// the game stand-in sends, sets BasePanel.msgReceived and the panel shows itself in the next frames.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Host;
using StandIn;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    [Collection("Engine")]
    public class PanelTests : IDisposable
    {
        string m_run = Path.Combine(Path.GetTempPath(), "tests-panel-" + Guid.NewGuid().ToString("N"));

        [Fact]
        public void AchievementPanelIsShownOnceItsDataArrives()
        {
            EngineHost.RunFolder = m_run;
            Player.BuildBundles(Path.Combine(Player.RepoFolder(), "Assets", "Bundles"), Application.persistentDataPath);
            Launcher.test1 = BitConverter.GetBytes(new StandInSettings().TableKey);
            ClientDataManager manager = new GameObject("ClientDataManager").AddComponent<ClientDataManager>();
            Assert.True(Frames.Until(EngineHost.Frame, () => manager.isInitOK, 60), "DataTables.Init did not finish");
            // The player's data as stubs/Server/start.txt sends it, then MainCity as the host builds it.
            GameScript start = GameScript.Load(Path.Combine(Player.RepoFolder(), "stubs", "Server", "start.txt"));
            new XCCharBaseInfo().Execute(start.RepliesTo(1536).First(f => f.Id == 2655).Body, 0);
            EngineHost.SceneBuilder = Scenes.Build;
            Application.LoadLevel("MainCity");
            Assert.True(Frames.Until(EngineHost.Frame, () => UIPanelManager.Active != null, 10), "no UIPanelManager in MainCity");

            List<string> exceptions = new List<string>();
            Application.RegisterLogCallback((text, stack, type) =>
            {
                if (type == LogType.Exception)
                {
                    exceptions.Add(text + "\n" + stack);
                }
            });
            // No data message yet in this process's game (the flag is static).
            BasePanel.msgReceived = false;
            Assert.False(UIPanelManager.Active.OpenPanel(UIPanelType.Achievement));
            Frames.Until(EngineHost.Frame, () => false, 0.3);
            Achievement panel = Object.FindObjectOfType<Achievement>();
            Assert.Equal(BasePanel.PanelState.Back, panel.m_currState);

            // XCAllAchievement, as the server sends it with the game's first data (tests/data/M9.script): the count, then (table id, status, data)
            // for each; none yet.
            new XCAllAchievement().Execute(GameScript.Parse("on 1734\nsend 2670 i32 0\n").RepliesTo(1734)[0].Body, 0);

            Assert.True(Frames.Until(EngineHost.Frame, () => panel.m_currState == BasePanel.PanelState.Normal, 5), "the panel was not shown");
            Assert.Empty(exceptions);
        }

        public void Dispose()
        {
            Frames.ClearEngine();
            Frames.Delete(m_run);
        }
    }
}
