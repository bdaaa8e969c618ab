/*
 * Runs the game's replay list through BootRunner, first with nothing saved and then after
 * MatchTests.PlayedMatch saves a match. It checks that the saved match is listed by its file name,
 * and that playing it back with Equals held repeats the live match's events and finishes in under
 * ten seconds.
 */
using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>The replay list and playback, opened with Boot's replays line.</summary>
    public class ReplayTests
    {
        /// <summary>
        /// PlayedMatch produces these events, and both the live match and its replay must print
        /// them in this order.
        /// </summary>
        private static readonly string[] MatchEvents = { "P1 cleared 1 row(s): P2 HP 90", "P1 cleared 1 row(s): P2 HP 80",
            "P1 used magic: P2 HP 60", "P2 topped out", "Winner: P1 GeminiBlack" };

        [Fact]
        public void TheEmptyListGoesBackThenTheSavedMatchIsListedAndPlaysTheSameEventsFasterWithEquals()
        {
            // The list before any match, Backspace; then the played match, the list, Return on its replay with = held.
            var lines = new BootRunner().Run(MenuTests.ToMainMenu + "replays\n120\nshow\n1 Backspace\n200\n"
                + MatchTests.PlayedMatch().Substring(MenuTests.ToMainMenu.Length) + "300\nreplays\n120\nshow\n1 Return\n200\n300 Equals\nshow\n");

            VersusTests.NoExceptions(lines);
            // These are the positions of both list screens; the line after each is its first
            // listed entry, if there is one.
            var shows = Enumerable.Range(0, lines.Count).Where(i => lines[i].StartsWith("[show] BackgroundScene, ReplaySelectScene")).ToList();
            Assert.Equal(2, shows.Count);
            // With nothing saved yet, the first list shows no entry text.
            Assert.False(lines[shows[0] + 1].StartsWith("[text]"));
            Assert.Equal("BackgroundScene, MainMenuScene", BootRunner.Stacks(lines.Skip(shows[0])).First(l => !l.Contains("LoadingScene")));
            var saved = lines.Single(l => l.StartsWith("Replay saved: "));
            // The list names the replay by the part of the saved path after its last '/'.
            Assert.Equal("[text] " + saved.Substring(saved.LastIndexOf('/') + 1), lines[shows[1] + 1]);
            // The live match's lines stop at the save message, so replay events are not counted
            // here.
            var match = lines.SkipWhile(l => l != "[stack] GameplayScene").TakeWhile(l => l != saved);
            var replay = lines.SkipWhile(l => l != "[stack] ReplayScene").ToList();
            Assert.Equal(MatchEvents, match.Where(l => l.StartsWith("P") || l.StartsWith("Winner")));
            Assert.Equal(MatchEvents, replay.Where(l => l.StartsWith("P") || l.StartsWith("Winner")));
            // Played at 30 steps a second the match's 718 steps take 23.9 s; = held runs four a frame.
            var ended = replay.Single(l => l.StartsWith("Replay ended: "));
            Assert.Contains("step 718 of 718", ended);
            // The time is the last ", "-separated part of the ended line, read by trimming
            // trailing spaces and 's'.
            Assert.True(double.Parse(ended.Split(", ").Last().TrimEnd(' ', 's'), System.Globalization.CultureInfo.InvariantCulture) < 10);
            Assert.Equal("[show] BackgroundScene, MainMenuScene", lines.Last(l => l.StartsWith("[show]")));
        }
    }
}
