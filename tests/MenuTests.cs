/*
 * Drives the main menu and its options screens through BootRunner. Key input is built from
 * ToMainMenu and Press, and the tests check the printed stacks, audio volumes, texts and OpenURL
 * lines. ToOptions reaches Options by moving four down from Story. One test runs the same runner
 * twice to show that options are saved in its folder and loaded again.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Xunit;

namespace Tests
{
    public class MenuTests
    {
        /// <summary>Boot input up to the main menu, its selection on the first button (Story).</summary>
        internal const string ToMainMenu = "300\n1 Return\n200\n";

        /// <summary>Presses a key the given times, with a free frame after each press.</summary>
        internal static string Press(string key, int times = 1)
        {
            var input = new StringBuilder();
            for (int i = 0; i < times; i++) input.Append("1 " + key + "\n1\n");
            return input.ToString();
        }

        /// <summary>Main menu order: Story, Versus, Online, Ladder, Options, Feedback, Discord, Dismiss, Quit.</summary>
        internal static string ToOptions = ToMainMenu + Press("DownArrow", 4) + "1 Return\n60\n";

        private static void NoExceptions(List<string> lines)
        {
            Assert.DoesNotContain(lines, l => l.StartsWith("[Exception]"));
        }

        [Fact]
        public void MenuButtonsClickAndDismissReturnsToTheTitle()
        {
            // Feedback, Discord, Dismiss; a key on the title; F11; a key on the title; Feedback again.
            var lines = new BootRunner().Run(ToMainMenu + Press("DownArrow", 5) + Press("Return") + Press("DownArrow")
                + Press("Return") + Press("DownArrow") + Press("Return") + "100\n" + ToMainMenu.Substring(4)
                + "1 F11\n100\n" + ToMainMenu.Substring(4) + Press("DownArrow", 5) + Press("Return") + "5\n");

            NoExceptions(lines);
            // Only link openings, dismissals and title stacks are kept, so the list records each
            // button's effect and each return to the title, in order.
            var events = lines.Where(l => l.StartsWith("OpenURL") || l == "Session dismissed" || l == "[stack] BackgroundScene, TitleScene").ToList();
            Assert.Equal(new[] { "[stack] BackgroundScene, TitleScene", "OpenURL: https://feedback.example/form", "OpenURL: https://chat.example/invite",
                "Session dismissed", "[stack] BackgroundScene, TitleScene", "Session dismissed", "[stack] BackgroundScene, TitleScene",
                "OpenURL: https://feedback.example/form" }, events);
            Assert.Equal(5, lines.Count(l => l == "[audio] ButtonClick(Clone) 1.00"));
        }

        [Fact]
        public void QuitEndsTheProgram()
        {
            var lines = new BootRunner().Run(ToMainMenu + Press("DownArrow", 8) + "1 Return\n5\n");

            NoExceptions(lines);
            // Blank lines are skipped because splitting the output leaves an empty last element
            // after the final newline.
            Assert.Equal("[boot] quit", lines.Last(l => l.Length > 0));
        }

        [Fact]
        public void ChangedOptionsReachTheAudioAreSavedOnLeavingAndLoadedAtTheNextStart()
        {
            var runner = new BootRunner();
            // Left lowers the first value; after two Downs, Left lowers the third. The show prints
            // the values before Backspace and Return leave.
            var first = runner.Run(ToOptions + Press("LeftArrow") + Press("DownArrow", 2) + Press("LeftArrow") + "show\n"
                + Press("Backspace") + "1 Return\n200\n");
            // The same runner reuses its TempDir, so this second process starts with the options
            // the first one saved.
            var second = runner.Run(ToOptions + "show\n");

            NoExceptions(first);
            NoExceptions(second);
            // Back puts the selection on the options button, which leaves for the main menu.
            Assert.Equal("BackgroundScene, MainMenuScene", BootRunner.Stacks(first).Last());
            Assert.Contains("[audio] RotatePop(Clone) 0.81", first);
            // The second run is a new process, so its matching values show that the options were
            // loaded from the saved folder.
            Assert.Equal(new[] { "[text] 90", "[text] 100", "[text] 90" }, first.SkipWhile(l => !l.StartsWith("[show]")).Skip(1).Take(3));
            Assert.Contains("[audio] lake_intro 0.45", second);
            Assert.Contains("[audio] ButtonClick(Clone) 0.81", second);
            Assert.Equal(new[] { "[text] 90", "[text] 100", "[text] 90" }, second.SkipWhile(l => !l.StartsWith("[show]")).Skip(1).Take(3));
        }

        [Fact]
        public void ControlsOpenOverTheOptionsAndBackReturns()
        {
            var lines = new BootRunner().Run(ToOptions + Press("DownArrow", 6) + "1 Return\n60\nshow\n1 Backspace\n60\nshow\n");

            NoExceptions(lines);
            var shows = lines.Where(l => l.StartsWith("[show]")).ToList();
            Assert.Equal(new[] { "[show] BackgroundScene, MainOptionsScene, ControlOptionsScene", "[show] BackgroundScene, MainOptionsScene" }, shows);
            Assert.Contains("[text] Turn Right: P1 X | P2 E", lines);
            // The options' 100 text is not printed until the controls scene closes, so it is
            // absent before the second show and present after it.
            Assert.DoesNotContain("[text] 100", lines.TakeWhile(l => l != shows[1]));
            Assert.Contains("[text] 100", lines.SkipWhile(l => l != shows[1]));
        }

        [Fact]
        public void TutorialShowsItsHintAndBackReturnsToTheMainMenu()
        {
            // Seven Downs from the first options entry reach the tutorial entry, one past
            // Controls.
            var lines = new BootRunner().Run(ToOptions + Press("DownArrow", 7) + "1 Return\n200\nshow\n1 Escape\n100\n");

            NoExceptions(lines);
            var stacks = BootRunner.Stacks(lines);
            Assert.Contains("BackgroundScene, TutorialScene", stacks);
            Assert.Equal("BackgroundScene, MainMenuScene", stacks.Last());
            // Escape leaves the tutorial straight for the main menu, not for the options it was
            // opened from.
            Assert.Contains("[text] Press 'Esc' or 'Back' Button to Return to the Main Menu", lines);
        }
    }
}
