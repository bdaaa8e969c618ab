using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TBGFV_UNITY.Mono;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class VersusTests
    {
        /// <summary>Boot input from the start through the main menu's Versus button to character select.</summary>
        internal const string ToCharacterSelect = "300\n1 Return\n200\n1 DownArrow\n1\n1 Return\n200\n";

        /// <summary>
        /// Player one steps onto the disabled cell and submits there, then steps on and picks GeminiBlack;
        /// player two steps left and picks Bartley. Four hundred frames later the match has begun.
        /// </summary>
        internal const string ToMatch = ToCharacterSelect + "1 RightArrow\n1\n1 Return\n1\nshow\n"
            + "1 RightArrow\n1\n1 Return\n1\n1 A\n1\n1 Space\n1\n400\n";

        internal static void NoExceptions(List<string> lines)
        {
            Assert.DoesNotContain(lines, l => l.StartsWith("[Exception]"));
        }

        [Fact]
        public void EachPlayerPicksWithTheirOwnKeysAndTheMatchBeginsAfterReadyGo()
        {
            var lines = new BootRunner().Run(ToMatch);

            NoExceptions(lines);
            // The submit on the disabled cell picked nobody.
            Assert.DoesNotContain(lines.TakeWhile(l => !l.StartsWith("[show]")), l => l.StartsWith("Player1Selected"));
            var events = lines.Where(l => l.StartsWith("Player") || l.StartsWith("[Warning] Load Bundle Successful: ") && !l.EndsWith("menu-bundle")).ToList();
            Assert.Equal(new[] { "Player1Selected:GeminiBlack", "Player2Selected:Bartley",
                "[Warning] Load Bundle Successful: geminiblack-bundle", "[Warning] Load Bundle Successful: bartley-bundle" }, events);
            var stacks = BootRunner.Stacks(lines);
            Assert.Equal(new[] { "BackgroundScene, VersusScene", "VersusScene, GameplayScene, ReadyGoPopup", "GameplayScene, ReadyGoPopup", "GameplayScene" },
                stacks.SkipWhile(s => s != "BackgroundScene, VersusScene"));
        }

        [Fact]
        public void TheOverlayOpenedWhileTheMatchLoadsIsHarmlessAndPausesTheStartedMatch()
        {
            var overlay = "overlay on\n1\noverlay off\n";
            var lines = new BootRunner().Run(ToCharacterSelect + "1 RightArrow\n1\n1 RightArrow\n1\n1 Return\n1\n1 A\n1\n1 Space\n5\n"
                + overlay + "54\n" + overlay + "94\n" + overlay + "400\noverlay on\n5\n");

            Assert.Equal("[boot] end of input", lines.Last(l => l.Length > 0));
            Assert.Equal(new[] { "GameplayScene", "GameplayScene, GamePauseScreen" }, BootRunner.Stacks(lines).TakeLast(2));
        }

        [Fact]
        public void BackFromCharacterSelectReturnsToTheMainMenu()
        {
            var lines = new BootRunner().Run(ToCharacterSelect + "1 LeftShift\n200\n");

            NoExceptions(lines);
            Assert.Equal("BackgroundScene, MainMenuScene", BootRunner.Stacks(lines).Last());
            Assert.Contains("[audio] Cancel(Clone) 1.00", lines);
        }
    }

    /// <summary>The match's bundle loading and unload passes, in this process: the engine stand-in is static, so these run one at a time.</summary>
    [Collection("Engine")]
    public class BundleRuleTests
    {
        private static void Drain(IEnumerator load)
        {
            while (load.MoveNext())
            {
            }
        }

        [Fact]
        public void AMissingBundleThrowsAndAStoppedLoadIsUnloadedOnceByTheUnloadPasses()
        {
            var loading = new GameObject("Loading").AddComponent<LoadingManager>();
            Assert.Throws<Exception>(() => Drain(loading.LoadBundleAsync("missing-bundle")));
            // A load stopped part-way, as when the versus screen is left while it loads.
            loading.LoadBundleAsync("doubt-bundle").MoveNext();

            var log = new StringWriter();
            var console = Console.Out;
            Console.SetOut(log);
            try
            {
                loading.MarkBundlesForUnload();
                loading.UnloadUnusedBundles();
                loading.UnloadUnusedBundles();
            }
            finally
            {
                Console.SetOut(console);
            }
            Assert.Single(log.ToString().Split('\n'), l => l.StartsWith("Found and Unloading Straggling Bundle: doubt-bundle"));
            Assert.Null(loading.GetSprite("doubtface"));
        }

        [Fact]
        public void ABundleUnloadedAloneLoadsAgainWithItsSpritesAndSong()
        {
            var loading = new GameObject("Loading").AddComponent<LoadingManager>();
            Drain(loading.LoadBundleAsync("joaquin-bundle"));
            loading.UnloadBundle("joaquin-bundle");
            Assert.Null(loading.GetSprite("joaquinface"));

            Drain(loading.LoadBundleAsync("joaquin-bundle"));
            Assert.NotNull(loading.GetSprite("JoaquinFace"));
        }
    }
}
