/*
 * Boots the game, presses Space on the splash and Return on the title, and checks that the three
 * shown stacks appear in order, that no exception line is printed and that the title song plays at
 * half volume.
 */
using System.Linq;
using Xunit;

namespace Tests
{
    public class BootTests
    {
        [Fact]
        public void SplashThenTitleWithItsSongThenMainMenu()
        {
            var lines = new BootRunner().Run("100 Space\nshow\n150\nshow\n1 Return\n200\nshow\n");

            Assert.DoesNotContain(lines, l => l.StartsWith("[Exception]"));
            var shows = lines.Where(l => l.StartsWith("[show] ")).ToList();
            Assert.Equal("[show] SplashScene", shows[0]);
            Assert.Equal("[show] BackgroundScene, TitleScene", shows[1]);
            Assert.Equal("[show] BackgroundScene, MainMenuScene", shows[2]);
            Assert.Contains("[audio] lake_intro 0.50", lines);
        }
    }
}
