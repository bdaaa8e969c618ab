using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AnimationEngine;
using TBGFV_UNITY.Mono.Graphics.Scene;
using UnityEngine;
using UnityHost;
using Xunit;

namespace Tests
{
    public class OnlineTests
    {
        /// <summary>Main menu, Online, then Private match: the invite list, its first friend selected.</summary>
        private const string ToInviteList = MenuTests.ToMainMenu + "1 DownArrow\n1\n1 DownArrow\n1\n1 Return\n120\n1 Return\n120\n";

        private static BootRunner WithFriends(string friendsJson)
        {
            var runner = new BootRunner();
            var file = Path.Combine(runner.TempDir, "friends.json");
            Directory.CreateDirectory(runner.TempDir);
            File.WriteAllText(file, friendsJson);
            runner.Environment["STEAM_FRIENDS_FILE"] = file;
            return runner;
        }

        [Fact]
        public void ADeclinedInviteReturnsToTheListAndAnAcceptedOneOpensTheTwoPlayerSelect()
        {
            var runner = WithFriends("[{\"name\": \"Dora\", \"id\": 76561197960287931, \"accepts\": false},"
                + " {\"name\": \"Emil\", \"id\": 76561197960287932, \"accepts\": true}]");
            var lines = runner.Run(ToInviteList + "show\n1 Return\n60\nshow\n1 Return\n100\n"
                + MenuTests.Press("DownArrow") + "1 Return\n60\nshow\n1 Space\n100\n");

            Assert.DoesNotContain(lines, l => l.StartsWith("[Exception]"));
            var shows = lines.Where(l => l.StartsWith("[show]")).ToList();
            Assert.Equal("[show] BackgroundScene, PrivateMatchInviteScene", shows[0]);
            Assert.Equal(new[] { "[text] Dora", "[text] Emil" }, lines.SkipWhile(l => l != shows[0]).Skip(1).Take(2));
            Assert.Equal(new[] { "Selected Dora with ID: 22203", "Selected Emil with ID: 22204" }, lines.Where(l => l.StartsWith("Selected ")));
            Assert.Equal(new[] { "[text] Invite sent to \\nDora\\n Awaiting response", "[text] Invite sent to \\nEmil\\n Awaiting response" },
                lines.Where(l => l.StartsWith("[text] Invite sent to ")));
            Assert.Equal(2, lines.Count(l => l == "[text] Press any key to continue"));
            Assert.Equal(new[] {
                "BackgroundScene, PrivateMatchInviteScene, PrivateMatchWaitingScene",
                "BackgroundScene, PrivateMatchInviteScene",
                "BackgroundScene, PrivateMatchInviteScene, PrivateMatchWaitingScene",
                "BackgroundScene, PrivateMatchWaitingScene, LoadingScene",
                "BackgroundScene, LoadingScene",
                "BackgroundScene, CharacterSelectScene" }, BootRunner.Stacks(lines).SkipWhile(s => !s.EndsWith("WaitingScene")));
        }

        [Fact]
        public void AnEmptyFriendListShowsNoRowsAndCancelReturnsThenBackReachesTheMainMenu()
        {
            var lines = WithFriends("[]").Run(ToInviteList + "show\n1 Backspace\n120\n1 Escape\n120\n");

            Assert.DoesNotContain(lines, l => l.StartsWith("[Exception]"));
            Assert.Equal("[show] BackgroundScene, PrivateMatchInviteScene", lines.Single(l => l.StartsWith("[show]")));
            Assert.DoesNotContain("[text]", lines.SkipWhile(l => !l.StartsWith("[show]")).Skip(1).First());
            Assert.Equal(new[] { "BackgroundScene, OnlineModeSelectScene", "BackgroundScene, MainMenuScene" },
                BootRunner.Stacks(lines).SkipWhile(s => s != "BackgroundScene, PrivateMatchInviteScene").Where(s => !s.Contains("LoadingScene")).Skip(1));
        }
    }

    /// <summary>GenericWaitScene, which nothing in the game opens yet, configured in this process on the booted game.</summary>
    [Collection("Engine")]
    public class GenericWaitSceneTests
    {
        /// <summary>A timer effect lasting the given frames (60 a second).</summary>
        private sealed class Timer : Effect
        {
            public Timer(int frames)
            {
                A(0, frames, Vector2.zero, Vector2.zero, false, false, 1f);
            }
        }

        [Fact]
        public void ConfiguredWithThreeSecondsItCountsThreeTwoOneAndTimesOut()
        {
            var root = new DirectoryInfo(AppContext.BaseDirectory);
            while (!Directory.Exists(Path.Combine(root.FullName, "examples"))) root = root.Parent;
            Host.PersistentDataPath = Path.Combine(Path.GetTempPath(), "tbgfv-test-" + Guid.NewGuid().ToString("N"));
            Host.LoadObject(Path.Combine(root.FullName, "examples", "Boot", "boot.json"));
            Host.Frame();
            var manager = GameObject.FindGameObjectWithTag("GameController").GetComponent<SceneManager>();

            bool timedOut = false, returned = false;
            manager.AddScene(GameScene.GetScene<GenericWaitScene>().Configure(new Timer(180), () => timedOut = true, () => returned = true, "Waiting for the other player"));
            var counts = new List<string>();
            for (int i = 0; i < 600 && !timedOut; i++)
            {
                Host.Frame();
                var count = Host.ActiveTexts().FirstOrDefault(t => t.Length == 1 && char.IsDigit(t[0]));
                if (count != null && (counts.Count == 0 || counts.Last() != count)) counts.Add(count);
            }

            Assert.Empty(Host.Exceptions);
            Assert.Equal(new[] { "3", "2", "1" }, counts);
            Assert.True(timedOut);
            Assert.False(returned);
            Assert.Contains("Waiting for the other player", Host.ActiveTexts());
        }
    }
}
