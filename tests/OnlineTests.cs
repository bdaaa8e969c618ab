/*
 * Tests the private-match invite flow and the generic wait scene. The friend list comes from a
 * JSON file named by STEAM_FRIENDS_FILE in the runner's folder, and each friend's accepts flag
 * decides how that friend answers an invite. A wait input line opens the wait scene. Stacks and
 * texts printed along the way are checked in order.
 */
using System.IO;
using System.Linq;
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
            // The folder is created here because Run only creates it when it starts, and the file
            // has to exist before then.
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
            // The first Return invites the first friend, who declines, and the next Return goes
            // back to the list. Down and Return then invite the second friend, who accepts, and
            // Space continues.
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
            // These are the stacks from the first waiting scene on. After the decline, the wait
            // closes back to the list; after the accept, the loading scene replaces the list and
            // then opens the two-player select.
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
            // The line right after the show is not a text line, so no friend row was printed.
            Assert.DoesNotContain("[text]", lines.SkipWhile(l => !l.StartsWith("[show]")).Skip(1).First());
            Assert.Equal(new[] { "BackgroundScene, OnlineModeSelectScene", "BackgroundScene, MainMenuScene" },
                BootRunner.Stacks(lines).SkipWhile(s => s != "BackgroundScene, PrivateMatchInviteScene").Where(s => !s.Contains("LoadingScene")).Skip(1));
        }
    }

    public class GenericWaitSceneTests
    {
        [Fact]
        public void WaitCountsThreeTwoOneThenTimesOutAndTheMainMenuAnswersAgain()
        {
            // The wait line starts a count from 3 labelled Waiting. Shows after 45, 105 and 165
            // frames catch 3, 2 and 1, and 80 more frames pass the time-out before Feedback is
            // pressed.
            var lines = new BootRunner().Run(MenuTests.ToMainMenu + "wait 3 Waiting\n45\nshow\n60\nshow\n60\nshow\n80\n"
                + MenuTests.Press("DownArrow", 5) + "1 Return\n5\n");

            Assert.DoesNotContain(lines, l => l.StartsWith("[Exception]"));
            var shows = Enumerable.Range(0, lines.Count).Where(i => lines[i].StartsWith("[show]")).ToList();
            Assert.Equal(new[] { "[text] 3", "[text] 2", "[text] 1" }, shows.Select(i => lines[i + 1]));
            Assert.All(shows, i => Assert.Equal("[text] Waiting", lines[i + 2]));
            // The time-out line comes before the Feedback link opens, which shows that the main
            // menu takes input again once the wait ends.
            Assert.Equal(new[] { "[wait] timed out", "OpenURL: https://feedback.example/form" },
                lines.Where(l => l.StartsWith("[wait]") || l.StartsWith("OpenURL")));
        }
    }
}
