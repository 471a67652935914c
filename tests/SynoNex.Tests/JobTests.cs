using System.Linq;
using Xunit;

namespace SynoNex.Tests
{
    public class JobTests
    {
        [Fact]
        public void EnterOnTheMainMenuStartsANewGame()
        {
            var screens = Play.Screens(Play.Run("Enter"));

            Assert.Equal(2, screens.Count);
            Assert.Contains("SynoNex", screens[0]);
            Assert.Contains("New Game", screens[0]);
            Assert.Contains("Quit", screens[0]);
            Assert.DoesNotContain("Choices: ", screens[0]);
            foreach (string line in new[] { "Choices: ", "Hire workers", "Start a project", "Visit a project", "Talk to a homeowner",
                "Manage workers", "Fire workers", "End turn", "Options", "Workers", "Info", "Resources", "4/4", "100 (0)" })
            {
                Assert.Contains(line, screens[1]);
            }
            Assert.Equal(DHICompany.States.STATE_NOTEPAD, DHICompany.Get().State);
        }
    }
}
