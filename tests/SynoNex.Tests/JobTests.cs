using System.IO;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;
using TalmeLix;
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

        [Fact]
        public void SaveWritesTheSettingsThatTheNextStartReads()
        {
            string savegame = Path.Combine(StorageContainer.TitleLocation, "Savegame.xml");
            File.Delete(savegame);

            Play.Run("Enter", Play.Pick(7), Play.Pick(1), Play.Pick(7), Play.Pick(2));

            Assert.True(File.Exists(savegame));
            DataCollector.Get().SetValue("SoundEnabled", true);
            Assert.True(DataCollector.Get().LoadData());
            Assert.False(DataCollector.Get().GetBool("SoundEnabled"));
            File.Delete(savegame);
        }

        [Fact]
        public void ResourceCollectorKeepsATextureByName()
        {
            Play.Run();
            ResourceCollector textures = ResourceCollector.Get();

            Texture2D hand = textures.GetTexture("Hand");
            Assert.True(textures.IsTextureLoaded("Hand"));
            Assert.Same(hand, textures.GetTexture("Hand"));

            string file = Path.Combine("Content", "TokenTime.png");
            Texture2D token = textures.GetTextureFromFile(file);
            Texture2D content = BuilderGame.Cont.Load<Texture2D>("TokenTime");
            Assert.Equal(content.Width, token.Width);
            Assert.Equal(content.Height, token.Height);
            Assert.Same(token, textures.GetTextureFromFile(file));
        }
    }
}
