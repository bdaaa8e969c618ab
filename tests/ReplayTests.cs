using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using TBGFV.DataModel;
using TBGFV_UNITY.Mono.Graphics.Scene;
using UnityEngine;
using UnityHost;
using WelteLor.Serialization;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Replays: a Boot run plays a match, which saves its replay; nothing in the game opens the replay list
    /// yet, so this process boots the game and opens ReplaySelectScene on the run's replay folder.
    /// </summary>
    [Collection("Engine")]
    public class ReplayTests
    {
        private static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        private static string Stack(SceneManager manager)
        {
            return string.Join(", ", manager.GetScenes().Select(s => s.GetType().Name));
        }

        [Fact]
        public void TheSavedMatchIsListedAndPlaysToItsEndWithTheSameHpPerStep()
        {
            var runner = new BootRunner();
            var lines = runner.Run(MatchTests.PlayedMatch());
            VersusTests.NoExceptions(lines);
            Assert.Contains("P1 used magic: P2 HP 60", lines);
            var folder = Path.Combine(runner.TempDir, "TBGFV", "PersistentData", "Replays");
            var file = Directory.GetFiles(folder).Single();

            if (GameObject.FindGameObjectWithTag("GameController") == null)
            {
                var root = new DirectoryInfo(AppContext.BaseDirectory);
                while (!Directory.Exists(Path.Combine(root.FullName, "examples"))) root = root.Parent;
                Host.PersistentDataPath = Path.Combine(Path.GetTempPath(), "tbgfv-test-" + Guid.NewGuid().ToString("N"));
                Host.LoadObject(Path.Combine(root.FullName, "examples", "Boot", "boot.json"));
            }
            Host.Run(300);
            var manager = GameObject.FindGameObjectWithTag("GameController").GetComponent<SceneManager>();
            LoadingScene.LoadScene(manager, false, GameScene.GetScene<ReplaySelectScene>().SetFolder(folder));
            Host.Run(120);
            Assert.Contains(Path.GetFileName(file), Host.ActiveTexts());

            Host.SetKeys(new[] { KeyCode.Return });
            Host.Frame();
            Host.SetKeys(new KeyCode[0]);
            ReplayScene scene = null;
            for (int i = 0; i < 600 && scene == null; i++)
            {
                Host.Frame();
                scene = manager.GetScenes().OfType<ReplayScene>().FirstOrDefault();
            }
            Assert.NotNull(scene);
            // Holding 9 shows the state text once, not every other frame.
            Host.SetKeys(new[] { KeyCode.Alpha9 });
            Host.Run(4);
            Host.SetKeys(new KeyCode[0]);
            Assert.True(Field<bool>(scene, "showText"));
            Assert.Contains(Host.ActiveTexts(), t => t.StartsWith("P2 Bartley  HP "));
            for (int i = 0; i < 6000 && Stack(manager) != "BackgroundScene, MainMenuScene"; i++) Host.Frame();

            Assert.Equal("BackgroundScene, MainMenuScene", Stack(manager));
            Assert.DoesNotContain(Host.ActiveTexts(), t => t.StartsWith("P2 Bartley  HP "));
            var saved = JsonIO.Deserialize<Replay>(File.ReadAllText(file));
            var played = Field<ReplayMap>(scene, "combatMap").Session().GetReplay();
            var differences = new StringBuilder();
            var compare = typeof(ReplaySelectScene).GetMethod("CompareReplays", BindingFlags.NonPublic | BindingFlags.Static);
            Assert.Equal(0, compare.Invoke(null, new object[] { saved, played, differences }));
            Assert.Equal("", differences.ToString());
            Assert.Equal(saved._playerStates2.Count, played._playerStates2.Count);
            Assert.Contains(saved._playerStates2, s => s.Hp == 60);
            Assert.Empty(Host.Exceptions);
        }
    }
}
