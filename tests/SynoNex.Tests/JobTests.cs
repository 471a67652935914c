/*
 * Plays the game end to end through Play.Run, one test per menu job, feeding key lines and Actions
 * and then checking the printed screens and the shared DHICompany. The first "Enter" picks New
 * Game, and Play.Pick(n) chooses item n of the open menu, counted from 0; on the notepad 6 is End
 * turn and 7 is Options. An Action runs only when the game asks for its next line. One placed
 * first seeds the company before New Game, and one placed after the last wanted key flags any
 * further read. Chance fields are static, so each test sets the ones it depends on.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;
using TalmeLix;
using Xunit;

namespace SynoNex.Tests
{
    // One test for each of the game's jobs, keys in, screen and state out.
    public class JobTests
    {
        /// <summary>
        /// Play.Run resets this instance and the game plays on it; each test reads it once the run
        /// has returned.
        /// </summary>
        readonly DHICompany company = DHICompany.Get();

        [Fact]
        public void StartShowsTheMainMenuAndNewGameTheNotepad()
        {
            // Only New Game is pressed. After it the script's ReadLine returns null and the run
            // ends.
            var screens = Play.Screens(Play.Run("Enter"));

            // One screen for the main menu and one for the notepad that New Game opens.
            Assert.Equal(2, screens.Count);
            Assert.Contains("SynoNex", screens[0]);
            Assert.Contains("New Game", screens[0]);
            Assert.Contains("Quit", screens[0]);
            Assert.DoesNotContain("Choices: ", screens[0]);
            // Besides the notepad's choices, these are the two status values that later tests
            // count from: 4/4 becomes 3/4 while a hire is queued and 4/5 after it, and 100 (0)
            // becomes 95 (-5).
            foreach (string line in new[] { "Choices: ", "Hire workers", "Start a project", "Visit a project", "Talk to a homeowner",
                "Manage workers", "Fire workers", "End turn", "Options", "Workers", "Info", "Resources", "4/4", "100 (0)" })
            {
                Assert.Contains(line, screens[1]);
            }
            Assert.Equal(DHICompany.States.STATE_NOTEPAD, company.State);
        }

        [Fact]
        public void QuitEndsTheProgram()
        {
            bool readOn = false;
            // Down then Enter choose Quit. Had the game asked for one more line, the Action would
            // have set readOn before Up was ever read.
            string output = Play.Run("Down", "Enter", (Action)(() => readOn = true), "Up", "Enter");

            Assert.False(readOn);
            // No notepad was printed, so New Game was never chosen.
            Assert.DoesNotContain("Choices: ", output);
        }

        [Fact]
        public void HiringAForemanQueuesItThenAddsItsUpkeepAndTime()
        {
            // Hire workers, the fourth hire (the Foreman), End turn, then one more Enter to leave
            // the month's summary.
            var screens = Play.Screens(Play.Run("Enter", Play.Pick(0), Play.Pick(3), Play.Pick(6), "Enter"));

            // While it is only queued, the hire already holds one of the four points.
            Assert.Contains(screens, s => s.Contains("Hire Foreman") && s.Contains("3/4"));
            Assert.Contains("[Foreman]", screens.Last());
            // After the month the Foreman is on the workers row, the maximum is five points and
            // the money line reads 95 (-5).
            Assert.Contains("4/5", screens.Last());
            Assert.Contains("95 (-5)", screens.Last());
        }

        [Fact]
        public void StartingACustomHomeQueuesItThenShowsItsCardAndPaysItsCost()
        {
            // Start a project, its first kind (Custom Home), End turn, then Enter past the
            // summary.
            var screens = Play.Screens(Play.Run("Enter", Play.Pick(1), Play.Pick(0), Play.Pick(6), "Enter"));

            // Queueing the start takes two points, 4/4 down to 2/4; the refused-start test relies
            // on this cost.
            Assert.Contains(screens, s => s.Contains("Start CustomHome") && s.Contains("2/4"));
            // Assert.Single also proves that no other project was made; the generated name is read
            // back to check the messages.
            DHIProject project = Assert.Single(company.ProjectList);
            Assert.Contains(screens, s => s.Contains("Started a new Custom Home named " + project.Name));
            // The new project's card, plus the money line after its cost is paid.
            foreach (string line in new[] { "[Project]", project.Name, "Custom Home", "5/10", "0/20", "90 (0)" })
            {
                Assert.Contains(line, screens.Last());
            }
        }

        [Fact]
        public void VisitingAProjectAddsWorkAndStopsNeandertholMistakes()
        {
            CustomHome home = null;
            var screens = Play.Screens(Play.Run((Action)(() =>
            {
                // Made before New Game, the project and its Neanderthol are already in place when
                // the Visit menu lists projects.
                home = Play.Project<CustomHome>("Iron Oaks");
                home.WorkerList.Add(new Neanderthol());
                // A chance of 1 makes the mistake certain unless the visit stops it, and 0 rules
                // out a complaint, so the month's report can only be empty.
                Neanderthol.MistakeChance = 1;
                CustomHome.DissatisfactionChance = 0;
            }), "Enter", Play.Pick(2), Play.Pick(0), Play.Pick(6)));

            // Visit, its first project, then End turn; queueing the visit takes one point.
            Assert.Contains(screens, s => s.Contains("Visit Iron Oaks") && s.Contains("3/4"));
            Assert.Contains("Nothing particularly interesting happened this month", screens.Last());
            // No mistake was taken off the month's work; RuleTests shows the unvisited case.
            Assert.Equal(2, home.Progress);
        }

        [Fact]
        public void TalkingToAHomeownerRaisesSatisfactionAndStopsComplaints()
        {
            HighEndHome home = null;
            var screens = Play.Screens(Play.Run((Action)(() =>
            {
                // Eagle Cove is the only project, so Talk's first entry is its homeowner.
                home = Play.Project<HighEndHome>("Eagle Cove");
                // Makes a complaint certain, so only the talk can prevent it.
                CustomHome.DissatisfactionChance = 1;
            }), "Enter", Play.Pick(3), Play.Pick(0), Play.Pick(6)));

            Assert.Contains(screens, s => s.Contains("Talk to Eagle Cove homeowner") && s.Contains("3/4"));
            Assert.Contains("Nothing particularly interesting happened this month", screens.Last());
            // Satisfaction rose instead of falling; under the same chance the ignored home in
            // RuleTests drops to 4.
            Assert.Equal(7, home.Satisfaction);
        }

        [Fact]
        public void ManagingMovesAWorkerFromTheWorkersRowOntoAProject()
        {
            CustomHome home = null;
            // Placed on the workers row before New Game, so it is the worker that gets picked up.
            Worker worker = new Worker();
            // Manage workers; Down and Enter pick the worker up (the hand closes), Up and Enter
            // drop it on the project row, and Escape returns to the notepad.
            var screens = Play.Screens(Play.Run((Action)(() =>
            {
                home = Play.Project<CustomHome>("Stone River");
                company.WorkerList.Add(worker);
            }), "Enter", Play.Pick(4), "Down", "Enter", "Up", "Enter", "Escape"));

            Assert.Contains(screens, s => s.Contains("[Hand]"));
            Assert.Contains(screens, s => s.Contains("[HandClosed]"));
            // The same object moved: it is now the project's only worker and the workers row is
            // empty.
            Assert.Same(worker, Assert.Single(home.WorkerList));
            Assert.Empty(company.WorkerList);
            // Managing took two of the four points.
            Assert.Equal(2, company.ActionPoints);
            Assert.Equal(DHICompany.States.STATE_NOTEPAD, company.State);
        }

        [Fact]
        public void FiringAForemanGivesBackItsUpkeepAndTime()
        {
            // Fire workers, Enter on the first worker (the foreman), then Escape back to the
            // notepad.
            Play.Run((Action)(() =>
            {
                Foreman foreman = new Foreman();
                company.WorkerList.Add(foreman);
                // Hire() is called by hand, so the foreman's upkeep and extra point exist before
                // New Game.
                foreman.Hire();
            }), "Enter", Play.Pick(5), "Enter", "Escape");

            Assert.Empty(company.WorkerList);
            // Firing undoes Hire: upkeep is back to nothing and the maximum back to four, with one
            // point spent on the firing.
            Assert.Equal(0, company.Upkeep);
            Assert.Equal(4, company.MaxActionPoints);
            Assert.Equal(3, company.ActionPoints);
        }

        [Fact]
        public void EndTurnRunsTheQueueLetsWorkersWorkAndPaysUpkeepEachMonth()
        {
            CustomHome home = null;
            int moneysAfterFirstMonth = 0;
            // Hire the second kind of worker and End turn, note the money at the first summary,
            // Escape from it, End turn again, then Enter past the second summary.
            var screens = Play.Screens(Play.Run((Action)(() =>
            {
                home = Play.Project<CustomHome>("Sunset Bluff");
                Worker worker = new Worker();
                home.WorkerList.Add(worker);
                worker.Hire();
                // The hired Worker on the home gives it work each month, and zeroed chances keep
                // both months free of events.
                CustomHome.DissatisfactionChance = 0;
                Neanderthol.MistakeChance = 0;
            }), "Enter", Play.Pick(0), Play.Pick(1), Play.Pick(6),
                (Action)(() => moneysAfterFirstMonth = company.Moneys), "Escape", Play.Pick(6), "Enter"));

            Assert.Contains(screens, s => s.Contains("Summary Report:") && s.Contains("Nothing particularly interesting happened this month"));
            // Money falls by the same 3 + 1 in each of the two months.
            Assert.Equal(100 - 3 - 1, moneysAfterFirstMonth);
            Assert.Equal(moneysAfterFirstMonth - 3 - 1, company.Moneys);
            // Only the newly hired worker is on the company's row; the other one works on the
            // home.
            Assert.IsType<Neanderthol>(Assert.Single(company.WorkerList));
            // Progress grows by 2 in each month.
            Assert.Equal(2 + 2, home.Progress);
            Assert.Equal(2, company.Turn);
            Assert.Equal(DHICompany.States.STATE_NOTEPAD, company.State);
            // The final Enter has closed the second summary.
            Assert.DoesNotContain("Summary Report:", screens.Last());
        }

        [Fact]
        public void ReachingAThousandWinsAndQuitEndsTheWinningScreen()
        {
            bool readOn = false;
            // Money is set to 1000 before New Game. After End turn, two Enters bring up the
            // winning screen and choose its Quit, and the Action flags any read after that.
            var screens = Play.Screens(Play.Run((Action)(() => company.Moneys = 1000),
                "Enter", Play.Pick(6), "Enter", "Enter", (Action)(() => readOn = true), "Enter"));

            Assert.Equal(DHICompany.States.STATE_WINNER, company.State);
            Assert.Contains("Congratulations, you retired at the age of 21", screens.Last());
            Assert.Contains("Quit", screens.Last());
            // The run stopped reading once Quit was chosen.
            Assert.False(readOn);
        }

        [Fact]
        public void GoingBelowZeroLosesAndQuitEndsTheLosingScreen()
        {
            bool readOn = false;
            var screens = Play.Screens(Play.Run((Action)(() =>
            {
                Foreman foreman = new Foreman();
                company.WorkerList.Add(foreman);
                foreman.Hire();
                // 2 is less than the foreman's 5 of upkeep seen in the hiring test, so the first
                // month leaves the money under zero.
                company.Moneys = 2;
            }), "Enter", Play.Pick(6), "Enter", "Enter", (Action)(() => readOn = true), "Enter"));

            // Bankruptcy shows first on the month's summary and then on the losing screen with its
            // Quit.
            Assert.Contains(screens, s => s.Contains("You have gone bankrupt") && s.Contains("Summary Report:"));
            Assert.Equal(DHICompany.States.STATE_LOSER, company.State);
            Assert.Contains("You have gone bankrupt", screens.Last());
            Assert.Contains("Quit", screens.Last());
            Assert.False(readOn);
        }

        [Fact]
        public void InfoShowsTheChoicesDescriptionWithTokenIcons()
        {
            // On the notepad, Down moves to the second choice, Start a project, and its
            // description shows.
            var screens = Play.Screens(Play.Run("Enter", "Down"));

            string description = MenuManager.Get().GetMenu("Notepad").GetItem(1).Description;
            foreach (string line in description.Split('\n'))
            {
                // Each one-character tag in brackets, such as [M], takes five blank spaces on
                // screen, so each description line is matched with its tags blanked out.
                Assert.Contains(Regex.Replace(line, @"\[.\]", "     "), screens.Last());
            }
            // Those tags are drawn as token icons instead, and no raw tag is left in the text.
            Assert.Contains("[TokenMoney]", screens.Last());
            Assert.Contains("[TokenWork]", screens.Last());
            Assert.DoesNotContain(screens.Last(), line => line.Contains("[M]") || line.Contains("[W]"));
        }

        [Fact]
        public void ChoicesThatCostMoreTimeThanIsLeftAreRefused()
        {
            // Only one point before New Game; then Start a project and Custom Home, which costs
            // two, and Pick(4), which must end back on the notepad.
            string output = Play.Run((Action)(() => company.ActionPoints = 1),
                "Enter", Play.Pick(1), Play.Pick(0), Play.Pick(4));

            // Nothing was queued, no point was spent and the error cue played.
            Assert.Empty(company.ActionQueue);
            Assert.Equal(1, company.ActionPoints);
            Assert.Equal(DHICompany.States.STATE_NOTEPAD, company.State);
            Assert.Contains("sound: error2", output);
        }

        [Fact]
        public void SoundsPlayOnlyWhileSoundIsEnabled()
        {
            // Options, then its second item turns sound off; the Action prints a marker that
            // splits the output into before and after.
            string output = Play.Run("Enter", Play.Pick(7), Play.Pick(1),
                (Action)(() => Console.WriteLine("-- sound off --")), "Down", Play.Pick(0));

            string[] parts = output.Split(new[] { "-- sound off --" }, StringSplitOptions.None);
            foreach (string cue in new[] { "sound: blip1", "sound: doubleblip" })
            {
                // Before the marker the menu cues played.
                Assert.Contains(cue, parts[0]);
            }
            // After it, screens still appear, one naming Neanderthol, but no cue is printed.
            Assert.DoesNotContain("sound: ", parts[1]);
            Assert.Contains("Neanderthol", parts[1]);
        }

        [Fact]
        public void SaveWritesTheSettingsThatTheNextStartReads()
        {
            string savegame = Path.Combine(StorageContainer.TitleLocation, "Savegame.xml");
            // Starts without a save file, so the file checked below can only come from this run.
            File.Delete(savegame);

            // Turns sound off, then saves through Options.
            Play.Run("Enter", Play.Pick(7), Play.Pick(1), Play.Pick(7), Play.Pick(2));

            Assert.True(File.Exists(savegame));
            // Setting true just before the load shows that the false read back comes from the
            // file.
            DataCollector.Get().SetValue("SoundEnabled", true);
            Assert.True(DataCollector.Get().LoadData());
            Assert.False(DataCollector.Get().GetBool("SoundEnabled"));

            // A corrupt file gives the defaults at the next start, and Save can replace it.
            File.WriteAllText(savegame, "<SaveableData><BoolData>");
            Assert.Contains("Choices: ", Play.Screens(Play.Run("Enter", Play.Pick(7), Play.Pick(2))).Last());
            Assert.True(DataCollector.Get().LoadData());
            Assert.True(DataCollector.Get().GetBool("SoundEnabled"));
            // Later tests then start without a save file.
            File.Delete(savegame);
        }

        [Fact]
        public void ResourceCollectorKeepsATextureByName()
        {
            // With no keys the run only sets the game up.
            Play.Run();
            ResourceCollector textures = ResourceCollector.Get();

            Texture2D hand = textures.GetTexture("Hand");
            Assert.True(textures.IsTextureLoaded("Hand"));
            // A second request by name gives back the same object.
            Assert.Same(hand, textures.GetTexture("Hand"));

            string file = Path.Combine("Content", "TokenTime.png");
            // Loaded by file path, the texture has the same size as the content asset of that name
            // and is kept as well, so a second request returns the same object.
            Texture2D token = textures.GetTextureFromFile(file);
            Texture2D content = BuilderGame.Cont.Load<Texture2D>("TokenTime");
            Assert.Equal(content.Width, token.Width);
            Assert.Equal(content.Height, token.Height);
            Assert.Same(token, textures.GetTextureFromFile(file));
        }
    }
}
