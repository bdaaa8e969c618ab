using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TBGFV.GameEngine.Input;
using TBGFV_UNITY.Mono;
using Xunit;

namespace Tests
{
    public class MatchTests
    {
        /// <summary>
        /// The versus match of VersusTests.ToMatch, played with the pieces the fixed engine seed deals: player
        /// one places seven pieces (turns, shift) and clears two rows while player two shifts and drops one
        /// piece a turn; then player one casts magic and player two drops until it tops out.
        /// </summary>
        internal static string PlayedMatch()
        {
            int[][] moves = { new[] { 0, -6 }, new[] { 2, -1 }, new[] { 0, 2 }, new[] { 0, -1 }, new[] { 1, 4 }, new[] { 3, 4 }, new[] { 1, -6 } };
            var input = new StringBuilder(VersusTests.ToMatch);
            foreach (var move in moves)
            {
                input.Append("10\n1 A\n9\n1 W\n49\n");
                input.Append(move[0] == 3 ? "1 Z\n1\n" : string.Concat(Enumerable.Repeat("1 X\n1\n", move[0])));
                input.Append(string.Concat(Enumerable.Repeat(move[1] < 0 ? "1 LeftArrow\n1\n" : "1 RightArrow\n1\n", Math.Abs(move[1]))));
                input.Append("1 UpArrow\n1\n");
            }
            input.Append("1 C W\n1\n").Append(string.Concat(Enumerable.Repeat("1 W\n1\n", 29)));
            return input.ToString();
        }

        [Fact]
        public void BothPlayersPlayAndPlayerOneWinsOnRowsMagicAndTopOut()
        {
            var lines = new BootRunner().Run(PlayedMatch() + "show\n");

            VersusTests.NoExceptions(lines);
            var events = lines.Where(l => l.StartsWith("P1 ") || l.StartsWith("P2 topped") || l.StartsWith("Winner")).ToList();
            Assert.Equal(new[] { "P1 cleared 1 row(s): P2 HP 90", "P1 cleared 1 row(s): P2 HP 80", "P1 used magic: P2 HP 60",
                "P2 topped out", "Winner: P1 GeminiBlack" }, events);
        }

        [Fact]
        public void PauseResumesForEitherPlayerAndIsRefusedWhileTheMatchFadesBackIn()
        {
            // Player two pauses and resumes with Space; player one's Return five frames later is refused. The
            // Steam overlay pauses, Escape resumes; player one pauses again and picks Main Menu.
            var lines = new BootRunner().Run(VersusTests.ToMatch + "1 Space\n30\n1 Space\n5\n1 Return\n60\n"
                + "overlay on\n30\noverlay off\n1 Escape\n60\n1 Return\n30\n1 DownArrow\n1\n1 DownArrow\n1\n1 Return\n200\n");

            VersusTests.NoExceptions(lines);
            var stacks = BootRunner.Stacks(lines).SkipWhile(s => s != "GameplayScene").ToList();
            Assert.Equal(new[] { "GameplayScene", "GameplayScene, GamePauseScreen", "GameplayScene", "GameplayScene, GamePauseScreen",
                "GameplayScene", "GameplayScene, GamePauseScreen" }, stacks.Take(6));
            Assert.Equal("BackgroundScene, MainMenuScene", stacks.Last());
        }

        [Fact]
        public void OptionsFromThePauseReturnToTheFrozenPauseThenResumeRunsTheMatch()
        {
            // Escape pauses, Return on Options opens them, Left turns the master volume down, Backspace and
            // Return leave; the match stays frozen until Return resumes it.
            var lines = new BootRunner().Run(VersusTests.ToMatch + "1 Escape\n60\n1 DownArrow\n1\n1 Return\n60\n1 LeftArrow\n1\nshow\n"
                + "1 Backspace\n1\n1 Return\n60\nshow\n60\nshow\n1 Return\n60\nshow\n");

            VersusTests.NoExceptions(lines);
            Assert.Equal(new[] { "GameplayScene", "GameplayScene, GamePauseScreen", "GameplayScene, GamePauseScreen, MainOptionsScene",
                "GameplayScene, GamePauseScreen", "GameplayScene" }, BootRunner.Stacks(lines).SkipWhile(s => s != "GameplayScene"));
            var shows = Enumerable.Range(0, lines.Count).Where(i => lines[i].StartsWith("[show]")).Skip(1).ToList();
            Assert.Equal(new[] { "[show] GameplayScene, GamePauseScreen, MainOptionsScene", "[show] GameplayScene, GamePauseScreen",
                "[show] GameplayScene, GamePauseScreen", "[show] GameplayScene" }, shows.Select(i => lines[i]));
            Assert.Equal("[text] 90", lines[shows[0] + 5]);
            var boards = shows.Select(i => string.Join("|", lines.Skip(i + 1).TakeWhile(l => l.StartsWith("[text]")).Where(l => l.Contains("..........")))).ToList();
            Assert.Equal(boards[1], boards[2]);
            Assert.NotEqual(boards[2], boards[3]);
        }

        [Fact]
        public void TheResultShowsTheWinnerThenTheRankUpAndContinueLeadsToTheMainMenu()
        {
            // Player two drops twelve pieces, enough to top out with the pieces dealt; any key closes the
            // rank-up popup, Return presses Continue.
            var lines = new BootRunner().Run(VersusTests.ToMatch + string.Concat(Enumerable.Repeat("1 W\n1\n", 12))
                + "100\nshow\n1 Return\n60\nshow\n1 Return\n200\n");

            VersusTests.NoExceptions(lines);
            var shows = lines.Where(l => l.StartsWith("[show]")).Skip(1).ToList();
            Assert.Equal(new[] { "[show] BackgroundScene, GameResultScene, RankUpScene", "[show] BackgroundScene, GameResultScene" }, shows);
            Assert.Contains("[text] Player 1 wins! (GeminiBlack)", lines);
            Assert.Contains("[text] Congratulations\\nYou have ranked up!", lines);
            Assert.Contains("Rank up: 1 -> 2", lines);
            Assert.Equal("BackgroundScene, MainMenuScene", BootRunner.Stacks(lines).Last());
        }

        // The rules, on a session whose only piece is a flat five-cell bar (spawning over columns 2 to 6).

        private static readonly PieceShape[] Bars = { new PieceShape("Bar", new[] { -2, -1, 0, 1, 2 }, new[] { 0, 0, 0, 0, 0 }) };

        private readonly PlayerInputState[] Inputs = { new PlayerInputState(), new PlayerInputState() };

        /// <summary>Player one holds the button for a step, then lets go for a step.</summary>
        private void Press(MatchSession session, Action<PlayerInputState, bool> button)
        {
            button(Inputs[0], true);
            session.Step(Inputs);
            button(Inputs[0], false);
            session.Step(Inputs);
        }

        private static MatchSession Begun()
        {
            var session = new MatchSession(new[] { "One", "Two" }, Bars, 7);
            session.Begin();
            return session;
        }

        /// <summary>Two bars side by side fill the bottom row.</summary>
        private void ClearRow(MatchSession session)
        {
            for (int i = 0; i < 2; i++) Press(session, (s, on) => s.shiftLeft = on);
            Press(session, (s, on) => s.confirmDrop = on);
            for (int i = 0; i < 3; i++) Press(session, (s, on) => s.shiftRight = on);
            Press(session, (s, on) => s.confirmDrop = on);
        }

        [Fact]
        public void AFullRowClearsDamagesTheOpponentAndFillsMagicWhichIsSpentOnThem()
        {
            var session = Begun();
            var one = session.GetPlayers()[0];
            var two = session.GetPlayers()[1];

            ClearRow(session);
            Assert.Equal(1, one.GetRowsCleared());
            Assert.False(one.IsFilled(0, 0));
            Assert.Equal(1, one.GetMagic());
            Assert.Equal(MatchPlayer.MaxHp - MatchPlayer.RowDamage, two.GetHp());

            Press(session, (s, on) => s.useMagic = on);
            Assert.Equal(0, one.GetMagic());
            Assert.Equal(MatchPlayer.MaxHp - MatchPlayer.RowDamage - MatchPlayer.MagicDamage, two.GetHp());
        }

        [Fact]
        public void HpRunningOutEndsTheMatch()
        {
            var session = Begun();

            while (!session.IsOver()) ClearRow(session);

            Assert.Equal(0, session.GetWinner());
            Assert.Equal(0, session.GetPlayers()[1].GetHp());
        }

        [Fact]
        public void ATopOutEndsTheMatchForTheOtherPlayer()
        {
            var session = Begun();

            while (!session.IsOver()) Press(session, (s, on) => s.confirmDrop = on);

            Assert.True(session.GetPlayers()[0].IsToppedOut());
            Assert.Equal(1, session.GetWinner());
        }
    }
}
