using System.Collections.Generic;
using System.Linq;
using TBGFV.GameEngine.Input;
using TBGFV_UNITY.Mono;
using Xunit;

namespace Tests
{
    public class StoryTests
    {
        /// <summary>Story, the main menu's first button, then player one picks EvilEmperor, the first cell.</summary>
        private const string ToDialogue = MenuTests.ToMainMenu + "1 Return\n200\n1 Return\n300\n";

        /// <summary>Return skips the dialogue; the computer tops out while the player waits; any key closes the
        /// rank-up popup, Return presses Continue.</summary>
        private const string WinMatch = "1 Return\n1500\n1 Return\n60\n1 Return\n300\n";

        /// <summary>Return skips the dialogue; the player hard-drops until topping out.</summary>
        private static readonly string LoseMatch = "1 Return\n400\n" + MenuTests.Press("UpArrow", 15) + "300\n1 Return\n60\n";

        /// <summary>The story's opponents, in the order met.</summary>
        private static List<string> Opponents(List<string> lines)
        {
            return lines.Where(l => l.StartsWith("Story Step")).Select(l => l.Substring(l.IndexOf(" vs ") + 4)).ToList();
        }

        /// <summary>The lines each `show` printed, up to the next show or stack change.</summary>
        private static List<List<string>> Shows(List<string> lines)
        {
            return lines.Select((l, i) => (l, i)).Where(p => p.l.StartsWith("[show]"))
                .Select(p => lines.Skip(p.i).Take(1).Concat(lines.Skip(p.i + 1).TakeWhile(l => !l.StartsWith("[show]") && !l.StartsWith("[stack]"))).ToList())
                .ToList();
        }

        /// <summary>The board under the player's HUD line in a show.</summary>
        private static string Board(List<string> show, string hud)
        {
            return string.Join("\n", show.SkipWhile(l => !l.StartsWith("[text] " + hud)).Skip(1).Take(MatchPlayer.Height));
        }

        [Fact]
        public void WinningEveryMatchMeetsSixOpponentsThenTheEndingPagesItsLinesAndLeavesForTheMainMenu()
        {
            // The first dialogue is paged with X; in the first match the player hard-drops two pieces.
            var lines = new BootRunner().Run(ToDialogue + "show\n1 X\n1\nshow\n1 X\n400\n1 UpArrow\n1\n1 UpArrow\n300\nshow\n"
                + "1000\n1 Return\n60\n1 Return\n300\nshow\n" + string.Concat(Enumerable.Repeat(WinMatch, 5))
                + "show\n1 X\n1\nshow\n1 X\n1\nshow\n1 X\n200\n");

            VersusTests.NoExceptions(lines);
            var opponents = Opponents(lines);
            Assert.Equal(6, opponents.Distinct().Count(o => o != "EvilEmperor"));
            Assert.Equal(6, lines.Count(l => l == "Winner: P1 EvilEmperor"));
            // Each opponent's theme plays in their match.
            Assert.All(opponents, o => Assert.Contains("[audio] " + o.ToLower() + "_intro 0.50", lines));

            var shows = Shows(lines);
            string challenge = "[text] Kneel, " + opponents[0] + ". The throne allows no rivals.";
            Assert.Equal("[show] BackgroundScene, VersusScene, PrematchDialogueScene", shows[0][0]);
            Assert.Contains(challenge, shows[0]);
            Assert.Contains("[text] ", shows[0]);
            // X shows the opponent's answer in the other window; the challenge stays in its own.
            Assert.Contains(challenge, shows[1]);
            Assert.DoesNotContain("[text] ", shows[1]);
            // Mid-match both boards hold pieces: the player's and the computer's.
            Assert.Equal("[show] GameplayScene", shows[2][0]);
            Assert.Contains("#", Board(shows[2], "P1 EvilEmperor"));
            Assert.Contains("#", Board(shows[2], "P2 " + opponents[0]));
            Assert.Contains(lines, l => l.StartsWith("Computer " + opponents[0] + " drops a piece"));
            // After the first win, the next opponent's dialogue.
            Assert.Equal("[show] BackgroundScene, VersusScene, PrematchDialogueScene", shows[3][0]);
            Assert.Contains("[text] Kneel, " + opponents[1] + ". The throne allows no rivals.", shows[3]);

            Assert.Equal(new[] { "The last rival falls.", "Every board now bows to the Emperor.", "The empire stands, for now." },
                shows.Skip(4).Select(show => show.Last().Substring(7)));
            Assert.Equal(new[] { "BackgroundScene, StoryEndingScene", "BackgroundScene, StoryEndingScene, LoadingScene",
                "BackgroundScene, LoadingScene", "BackgroundScene, MainMenuScene" }, BootRunner.Stacks(lines).TakeLast(4));
        }

        [Fact]
        public void ALossOffersRetryAgainstTheSameOpponentOrContinueToTheMainMenu()
        {
            var lines = new BootRunner().Run(ToDialogue + LoseMatch + MenuTests.Press("DownArrow") + "1 Return\n300\n"
                + LoseMatch + "1 Return\n300\n");

            VersusTests.NoExceptions(lines);
            var opponents = Opponents(lines);
            Assert.Equal(2, opponents.Count);
            Assert.Equal(opponents[0], opponents[1]);
            Assert.Equal(2, lines.Count(l => l == "Winner: P2 " + opponents[0]));
            Assert.Equal("BackgroundScene, MainMenuScene", BootRunner.Stacks(lines).Last());
        }

        [Fact]
        public void TheComputerShiftsEachPieceOverTheLowestColumnAndDropsItAndWinsOnRows()
        {
            // Every piece is a flat five-cell bar, spawning over columns 2 to 6; player one does nothing.
            var session = new MatchSession(new[] { "One", "Two" }, new[] { new PieceShape("Bar", new[] { -2, -1, 0, 1, 2 }, new[] { 0, 0, 0, 0, 0 }) }, 7);
            session.Begin();
            var inputs = new[] { new PlayerInputState(), new PlayerInputState() };
            var computer = new ComputerPlayer(0);
            var two = session.GetPlayers()[1];

            while (!two.IsFilled(0, 0))
            {
                computer.Fill(two, inputs[1]);
                session.Step(inputs);
            }
            Assert.Equal("#####.....", string.Concat(Enumerable.Range(0, MatchPlayer.Width).Select(x => two.IsFilled(x, 0) ? "#" : ".")));

            while (!session.IsOver())
            {
                computer.Fill(two, inputs[1]);
                session.Step(inputs);
            }
            // Bars laid over the lowest columns fill rows: ten of them take the idle player's HP.
            Assert.Equal(1, session.GetWinner());
            Assert.Equal(MatchPlayer.MaxHp / MatchPlayer.RowDamage, two.GetRowsCleared());
        }
    }
}
