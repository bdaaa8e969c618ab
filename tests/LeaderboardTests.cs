/*
 * Tests the Ladder leaderboard two ways: end to end, by booting the game against an in-process
 * leaderboard server reached through a WWW_HOSTMAP entry, and directly on StatsController in this
 * process. TestServer writes a JSON data file keyed by request path and starts the server on a
 * free loopback port. The server records each path it is asked for, so tests can count fetches and
 * swap the file between refreshes. The rule tests set the private fetch time back by reflection to
 * get past the thirty-second refresh limit.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using AnimationEngine;
using LeaderboardServer;
using TBGFV.DataModel;
using UnityHost;
using Xunit;

namespace Tests
{
    /// <summary>The leaderboard server stand-in, started in this process on a free port with its own data file.</summary>
    internal sealed class TestServer : IDisposable
    {
        /// <summary>
        /// Keys are request paths, one for the global board and one for a personal board. The
        /// screen shows placement plus one, so 0 shows as 1 and 41 as 42. Win% is wins over games,
        /// cut down to a whole number: 30 of 40 shows 75% and 24 of 36 shows 66%.
        /// </summary>
        public const string Board = "{\"/leaderboards\": {\"LastUpdated\": \"2024-05-01T12:00:00Z\", \"List\": ["
            + "{\"Placement\": 0, \"Username\": \"Alice\", \"Wins\": 30, \"Losses\": 10, \"LadderPoints\": 1850},"
            + "{\"Placement\": 1, \"Username\": \"Bruno\", \"Wins\": 24, \"Losses\": 12, \"LadderPoints\": 1620}]},"
            + "\"/leaderboards/Tedd\": {\"LastUpdated\": \"2024-05-01T12:00:00Z\", \"List\": ["
            + "{\"Placement\": 41, \"Username\": \"Tedd\", \"Wins\": 5, \"Losses\": 15, \"LadderPoints\": 880}]}}";

        public readonly string DataFile = Path.GetTempFileName();
        public readonly int Port = FreePort();
        public readonly Server Server;

        public TestServer(string data)
        {
            File.WriteAllText(DataFile, data);
            Server = new Server(DataFile, Port);
            Server.Start();
        }

        public string HostMap => "leaderboards.example=127.0.0.1:" + Port;

        /// <summary>
        /// Binding to port 0 lets the system pick a free port, which is read back and released. The
        /// retry test uses such a port with no server on it, so its connections are refused.
        /// </summary>
        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Dispose()
        {
            Server.Dispose();
            File.Delete(DataFile);
        }
    }

    public class LeaderboardTests
    {
        /// <summary>Main menu, then Ladder.</summary>
        private const string ToLadder = MenuTests.ToMainMenu + "1 DownArrow\n1\n1 DownArrow\n1\n1 DownArrow\n1\n1 Return\n60\n";

        [Fact]
        public void LadderShowsTheRowsPagesToThePersonalBoardAndBackAndReturns()
        {
            using (var server = new TestServer(TestServer.Board))
            {
                var runner = new BootRunner();
                runner.Environment["WWW_HOSTMAP"] = server.HostMap;
                // Right pages to the personal board and Left pages back, with a show after each.
                // Backspace then leaves for the main menu.
                var lines = runner.Run(ToLadder + "show\n" + MenuTests.Press("RightArrow") + "60\nshow\n"
                    + MenuTests.Press("LeftArrow") + "60\nshow\n1 Backspace\n100\n");

                Assert.DoesNotContain(lines, l => l.StartsWith("[Exception]"));
                var shows = Shows(lines);
                var header = "Rank | Player | Win% | Points";
                var global = new[] { "Top Players", header, "1", "Alice", "75%", "1850", "2", "Bruno", "66%", "1620" };
                // Only the first ten texts of each show are compared, so anything printed below
                // the two rows is not checked.
                Assert.Equal(global, shows[0].Take(10));
                Assert.Equal(new[] { "Your Ranking", header, "42", "Tedd", "25%", "880" }, shows[1].Take(6));
                Assert.Equal(global, shows[2].Take(10));
                Assert.Equal("BackgroundScene, MainMenuScene", BootRunner.Stacks(lines).Last());
                // Paging back shows the global board again without a third request.
                Assert.Equal(new[] { "/leaderboards", "/leaderboards/Tedd" }, server.Server.Requests);
            }
        }

        [Fact]
        public void WithTheServerStoppedTheBoardShowsRetryWhichFetchesTheSameBoardAgain()
        {
            var runner = new BootRunner();
            // Nothing listens on this port, so every fetch fails with a refused connection.
            runner.Environment["WWW_HOSTMAP"] = "leaderboards.example=127.0.0.1:" + TestServer.FreePort();
            var lines = runner.Run(ToLadder + "600\nshow\n" + MenuTests.Press("UpArrow") + "1 Return\n60\n");

            Assert.DoesNotContain(lines, l => l.StartsWith("[Exception]"));
            // There are two refusals: one for the first fetch and one for the fetch that Retry
            // starts after Up and Return.
            Assert.Equal(2, lines.Count(l => l.StartsWith("[Warning] Connection refused")));
            Assert.Contains("Retry", Shows(lines)[0]);
            var stacks = BootRunner.Stacks(lines);
            // Retry pushes the board scene again, so the stack appears twice and is still the last
            // one.
            Assert.Equal(2, stacks.Count(s => s == "BackgroundScene, LeaderboardScene"));
            Assert.Equal("BackgroundScene, LeaderboardScene", stacks.Last());
        }

        /// <summary>The texts of each show, without the prefix.</summary>
        private static List<List<string>> Shows(List<string> lines)
        {
            var shows = new List<List<string>>();
            foreach (var line in lines)
            {
                // Texts are grouped under the most recent show line, so a show line must come
                // before the first text line.
                if (line.StartsWith("[show]")) shows.Add(new List<string>());
                else if (line.StartsWith("[text] ")) shows.Last().Add(line.Substring(7));
            }
            return shows;
        }
    }

    /// <summary>StatsController's rules, in this process: the engine stand-in is static, so these run one at a time.</summary>
    [Collection("Engine")]
    public class LeaderboardRuleTests
    {
        /// <summary>
        /// This is the private time of the last global fetch; Age sets it back so the next refresh
        /// is allowed to fetch.
        /// </summary>
        private static readonly FieldInfo GlobalUpdated = typeof(StatsController).GetField("globalUpdated", BindingFlags.NonPublic | BindingFlags.Instance);

        /// <summary>Refreshes the global board; the answer arrives on the next frame.</summary>
        private static void Refresh(StatsController stats)
        {
            stats.RefreshLeaderboards();
            // Two frames pass so that the answer is handled before the caller checks the requests
            // or the board.
            Host.Frame();
            Host.Frame();
        }

        /// <summary>As if the board had been fetched more than 30 seconds ago.</summary>
        private static void Age(StatsController stats)
        {
            GlobalUpdated.SetValue(stats, DateTime.Now.AddSeconds(-31));
        }

        [Fact]
        public void TheGlobalBoardIsFetchedAgainOnlyAfterThirtySeconds()
        {
            using (var server = new TestServer(TestServer.Board))
            {
                Environment.SetEnvironmentVariable("WWW_HOSTMAP", server.HostMap);
                // GetInstance gives a shared instance whose fetch time an earlier test may have
                // set; Age makes the first refresh fetch regardless.
                var stats = StatsController.GetInstance();
                Age(stats);

                Refresh(stats);
                // The second refresh comes within thirty seconds of the first, so it sends no
                // request.
                Refresh(stats);
                Assert.Single(server.Server.Requests);
                Age(stats);
                Refresh(stats);
                Assert.Equal(2, server.Server.Requests.Length);
                Assert.Empty(Host.Exceptions);
            }
        }

        [Fact]
        public void AnAnswerWithoutListOrLastUpdatedKeepsTheBoardShown()
        {
            using (var server = new TestServer(TestServer.Board))
            {
                Environment.SetEnvironmentVariable("WWW_HOSTMAP", server.HostMap);
                var stats = StatsController.GetInstance();
                Age(stats);
                Refresh(stats);
                LeaderboardResponse shown = stats.GlobalBoard;

                // Two broken answers follow, first one without LastUpdated, then one without List,
                // each fetched after aging.
                File.WriteAllText(server.DataFile, "{\"/leaderboards\": {\"List\": []}}");
                Age(stats);
                Refresh(stats);
                File.WriteAllText(server.DataFile, "{\"/leaderboards\": {\"LastUpdated\": \"2024-05-02T12:00:00Z\"}}");
                Age(stats);
                Refresh(stats);

                Assert.Equal(3, server.Server.Requests.Length);
                // Both broken answers were requested, yet the board is still the same first object
                // with its two rows.
                Assert.Same(shown, stats.GlobalBoard);
                Assert.Equal(2, shown.List.Count);
                Assert.Empty(Host.Exceptions);
            }
        }
    }
}
