/*
 * Checks that idling at the two-player character select starts a computer-played demo only when
 * TBGFV_DEMO_MODE is set, and that a key then leaves the demo for the main menu. Both tests use
 * the same idle input, built on VersusTests.ToCharacterSelect, so only the environment variable
 * differs.
 */
using System.Linq;
using Xunit;

namespace Tests
{
    public class DemoTests
    {
        /// <summary>Idle at the two-player character select past the longest limit, 240 s, and show.</summary>
        private const string IdleAtCharacterSelect = VersusTests.ToCharacterSelect + "15000\nshow\n";

        [Fact]
        public void WithDemoModeIdlingAtCharacterSelectStartsTheDemoAndAnyKeyLeavesForTheMainMenu()
        {
            var runner = new BootRunner();
            runner.Environment["TBGFV_DEMO_MODE"] = "1";
            var lines = runner.Run(IdleAtCharacterSelect + "1 K\n300\n");

            VersusTests.NoExceptions(lines);
            // Stacks from before the select are skipped, so the versus-to-demo sequence is only
            // looked for after the idle began; the final stack shows that the K press led back to
            // the main menu.
            var stacks = BootRunner.Stacks(lines).SkipWhile(s => s != "BackgroundScene, CharacterSelectScene").ToList();
            Assert.Equal(new[] { "BackgroundScene, VersusScene", "VersusScene, DemoGameplayScene", "DemoGameplayScene" },
                stacks.SkipWhile(s => s != "BackgroundScene, VersusScene").Take(3));
            Assert.Equal("BackgroundScene, MainMenuScene", stacks.Last());
            // The computer plays both sides of random games, as many as the piece controller is set up for.
            Assert.Contains("[show] DemoGameplayScene", lines);
            Assert.Contains(lines, l => l.StartsWith("Demo game 1 of 50: "));
            Assert.Contains("Current gamecount 50", lines);
            Assert.Contains("Piece controller set up for 50 games", lines);
            Assert.Contains(lines, l => l.StartsWith("[text] P2 ") && l.Contains(" HP "));
            Assert.Contains("QUITTING DEMO", lines);
        }

        [Fact]
        public void WithoutDemoModeTheSameIdleStartsNothing()
        {
            var lines = new BootRunner().Run(IdleAtCharacterSelect);

            VersusTests.NoExceptions(lines);
            // Without the variable, the select is still the last stack printed, so no scene was
            // pushed over it.
            Assert.Equal("BackgroundScene, CharacterSelectScene", BootRunner.Stacks(lines).Last());
            Assert.Contains("[show] BackgroundScene, CharacterSelectScene", lines);
        }
    }
}
