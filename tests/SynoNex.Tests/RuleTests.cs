/*
 * Checks the rules the menu jobs rest on, using the same Play harness. It covers the limits on
 * starting projects, the rewards of finished projects, what visits and talks prevent, the Visit
 * menu's cursor after a removal, the win and loss thresholds and the saved settings. Static chance
 * fields are set to 0 or 1 so each random event is either certain or ruled out. Actions between
 * keys change the company mid-run, and amounts are checked against the game's own constants.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework.Storage;
using TalmeLix;
using Xunit;

namespace SynoNex.Tests
{
    // The rules that the jobs rest on.
    public class RuleTests
    {
        readonly DHICompany company = DHICompany.Get();

        [Fact]
        public void ProjectsAreRefusedWithoutTheMoneyOrBeyondEight()
        {
            // One less than a Custom Home's cost, so the first start is refused, and Enter leaves
            // the message.
            var screens = Play.Screens(Play.Run((Action)(() => company.Moneys = CustomHome.Cost - 1),
                "Enter", Play.Pick(1), Play.Pick(0), Play.Pick(6), "Enter",
                (Action)(() =>
                {
                    // With the money restored, eight projects are added, so the second start meets
                    // the limit instead of the price.
                    company.Moneys = 100;
                    for (int i = 0; i < 8; i++)
                    {
                        Play.Project<SpecHouse>("Spec " + i);
                    }
                }), Play.Pick(1), Play.Pick(0), Play.Pick(6)));

            Assert.Contains(screens, s => s.Contains("Couldn't afford to start new project"));
            Assert.Contains("Couldn't start new project: only 8 projects at once", screens.Last());
            // Neither refusal added a project or took any money.
            Assert.Equal(8, company.ProjectList.Count);
            Assert.All(company.ProjectList, p => Assert.IsType<SpecHouse>(p));
            Assert.Equal(100, company.Moneys);
        }

        [Fact]
        public void CompletedProjectsPayTheirRewardsAndFreeTheirWorkers()
        {
            Play.Run((Action)(() =>
            {
                // Satisfactions 4 and 8 feed the two homeowner bonuses worked out below.
                Play.Project<CustomHome>("Custom").Satisfaction = 4;
                Play.Project<HighEndHome>("High").Satisfaction = 8;
                Play.Project<SpecHouse>("Spec");
                Play.Project<TownHouse>("Town");
                foreach (DHIProject project in company.ProjectList)
                {
                    // Each is one unit short and has a Worker, so a single End turn finishes all
                    // four.
                    project.Progress = project.WorkRequired - 1;
                    project.WorkerList.Add(new Worker());
                }
            }), "Enter", Play.Pick(6));

            Assert.Empty(company.ProjectList);
            // Each finished project handed its worker back to the company.
            Assert.Equal(4, company.WorkerList.Count);
            Assert.Equal(1, company.TownHouses);
            // The finished town house is counted, and its rent now shows as upkeep.
            Assert.Equal(TownHouse.Rent, company.Upkeep);
            // Whatever money is left after taking away the starting 100, one rent and the two
            // bonuses (for example CustomHome.MinBonus + 4 × BonusPerSatisfaction) is the spec
            // house's reward, which must fall within its range.
            int specReward = company.Moneys - 100 - TownHouse.Rent
                - (CustomHome.MinBonus + CustomHome.BonusPerSatisfaction * 4)
                - (HighEndHome.MinBonus + HighEndHome.BonusPerSatisfaction * 8);
            Assert.InRange(specReward, SpecHouse.MinBonus, SpecHouse.MaxBonus);
        }

        [Fact]
        public void NeandertholMistakesAndChildHasslesHappenUnlessTheProjectIsVisited()
        {
            CustomHome visited = null, alone = null;
            // Visit the first project, Visited, then End turn.
            var screens = Play.Screens(Play.Run((Action)(() =>
            {
                // Each home gets a Neanderthol and a Child. Chances of 1 make both events certain
                // unless prevented, and 0 rules out complaints.
                visited = Play.Project<CustomHome>("Visited");
                alone = Play.Project<CustomHome>("Alone");
                foreach (CustomHome home in new[] { visited, alone })
                {
                    home.WorkerList.Add(new Neanderthol());
                    home.WorkerList.Add(new Child());
                }
                Neanderthol.MistakeChance = 1;
                Child.HassleChance = 1;
                CustomHome.DissatisfactionChance = 0;
            }), "Enter", Play.Pick(2), Play.Pick(0), Play.Pick(6)));

            // The visited home gains the visit's bonus and suffers no mistake. The other home
            // loses a mistake's cost from the same base of 2, and the Child's hassle leaves its
            // progress unchanged.
            Assert.Equal(VisitAction.WorkBonus + 2, visited.Progress);
            Assert.Equal(2 - Neanderthol.MistakeCost, alone.Progress);
            // The visit took one point.
            Assert.Equal(company.MaxActionPoints - 1, company.ActionPoints);
            Assert.Contains(screens.Last(), line => line.StartsWith("Neanderthol at Alone "));
            Assert.Contains(screens.Last(), line => line.StartsWith("Child at Alone "));
            // Events are reported only for the unvisited home.
            Assert.DoesNotContain(screens.Last(), line => line.Contains(" at Visited "));
        }

        [Fact]
        public void RemovingAMenuItemKeepsTheCursorOnTheRowsThatAreLeft()
        {
            // Looked up afresh each time, since the test edits the menu the game holds.
            Func<Menu> visitMenu = () => MenuManager.Get().GetMenu("VisitMenu");
            // Visit menu, then two Downs onto South, and North is removed while the cursor is
            // there; the Enter must still take South, now on row 1 instead of row 2.
            var screens = Play.Screens(Play.Run((Action)(() =>
            {
                foreach (string name in new[] { "North", "Middle", "South" })
                {
                    Play.Project<SpecHouse>(name);
                }
            }), "Enter", Play.Pick(2), "Down", "Down",
                (Action)(() => visitMenu().RemoveItem(visitMenu().GetItem(0))), "Enter",
                Play.Pick(2), (Action)(() =>
                {
                    // Adding a row and removing it again must leave the cursor on the top row, so
                    // the last Enter visits North.
                    MenuItem note = new MenuItem("Pick a project", "", "");
                    visitMenu().AddItem(note);
                    visitMenu().RemoveItem(note);
                }), "Enter"));

            Assert.Contains("Visit South", screens.Last());
            Assert.Contains("Visit North", screens.Last());
            // Neither removal let the cursor slip onto Middle.
            Assert.DoesNotContain("Visit Middle", screens.Last());
        }

        [Fact]
        public void HomeownersComplainUnlessTalkedToAndSatisfactionStaysAtMostTen()
        {
            CustomHome talked = null, ignored = null;
            var screens = Play.Screens(Play.Run((Action)(() =>
            {
                talked = Play.Project<CustomHome>("Talked");
                // 9 plus a talk passes the cap, so the result shows the clamp.
                talked.Satisfaction = 9;
                ignored = Play.Project<CustomHome>("Ignored");
                // Complaints are certain unless a talk prevents them.
                CustomHome.DissatisfactionChance = 1;
            }), "Enter", Play.Pick(3), Play.Pick(0), Play.Pick(6)));

            Assert.Equal(DHIProject.MaxSatisfaction, talked.Satisfaction);
            // The ignored homeowner complained and lost satisfaction.
            Assert.Equal(4, ignored.Satisfaction);
            Assert.Contains(screens.Last(), line => line.Contains("Ignored "));
            Assert.DoesNotContain(screens.Last(), line => line.Contains("Talked "));
        }

        [Fact]
        public void VisitAndTalkMenusSayWhenThereIsNothingToChoose()
        {
            // Visit and its first row with no project at all; then a spec house is added and Talk
            // is opened.
            var screens = Play.Screens(Play.Run("Enter", Play.Pick(2), Play.Pick(0),
                (Action)(() => Play.Project<SpecHouse>("Spec")), Play.Pick(3)));

            // The empty Visit menu shows a note, and choosing it queues nothing.
            Assert.Contains(screens, s => s.Contains("Start a project first"));
            // A spec house gives Talk no homeowner, so the note stands in place of any entry.
            Assert.Contains("No homeowners yet", screens.Last());
            Assert.DoesNotContain(screens.Last(), line => line.Contains("Talk to Spec"));
            Assert.Empty(company.ActionQueue);
        }

        [Fact]
        public void TwentyTownHousesWinAndTheThresholdsHold()
        {
            // Exactly the victory count of town houses, then one End turn and an Enter.
            var screens = Play.Screens(Play.Run((Action)(() => company.TownHouses = company.VictoryTownhouses),
                "Enter", Play.Pick(6), "Enter"));

            Assert.Contains(screens, s => s.Contains("You have built enough       to retire"));
            Assert.Equal(DHICompany.States.STATE_WINNER, company.State);

            // HasWon and HasLost are called directly: one below each victory value does not win,
            // the money threshold itself wins, zero money is no loss and -1 is.
            company.TownHouses = company.VictoryTownhouses - 1;
            company.Moneys = company.VictoryMoneys - 1;
            Assert.False(company.HasWon());
            company.Moneys = company.VictoryMoneys;
            Assert.True(company.HasWon());
            company.Moneys = 0;
            Assert.False(company.HasLost());
            company.Moneys = -1;
            Assert.True(company.HasLost());
        }

        [Fact]
        public void DataCollectorGivesDefaultsAndReadsItsSavedDictionariesBack()
        {
            // With no keys the run only sets the game up; unknown keys give 0, false and the empty
            // string.
            Play.Run();
            DataCollector data = DataCollector.Get();
            Assert.Equal(0, data.GetInt("Unknown"));
            Assert.False(data.GetBool("Unknown"));
            Assert.Equal("", data.GetString("Unknown"));

            data.SetValue("Level", 3);
            data.SetValue("Player", "Iron Oaks");
            // Values changed after the save are undone by the load.
            Assert.True(data.SaveData());
            data.SetValue("Level", 4);
            data.SetValue("Player", "");
            Assert.True(data.LoadData());
            // Deleted before the asserts, so a failing assert leaves no save behind for later
            // tests.
            File.Delete(Path.Combine(StorageContainer.TitleLocation, "Savegame.xml"));

            Assert.Equal(3, data.GetInt("Level"));
            Assert.Equal("Iron Oaks", data.GetString("Player"));
            // The saved settings also carry SoundEnabled, read back as true.
            Assert.True(data.GetBool("SoundEnabled"));
        }
    }
}
