/*
 * Sets the starting state of the game in one call. It puts the opening money and action points on
 * the DHICompany singleton and fills the static tuning fields of the project, worker and action
 * classes. It also builds the name and event-text lists and stores default sound settings in
 * DataCollector. It must run before any project is created: the project constructors copy Cost and
 * Work when they run, and name generation needs non-empty prefix and suffix lists.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using TalmeLix;

namespace SynoNex
{
    /// <summary>
    /// A holder for the word lists and the one setup routine.
    /// </summary>
    class GameParameters
    {
		public static List<string> ProjectPrefix;
		public static List<string> ProjectSuffix;

		public static List<string> NeandertholMistakes;
		public static List<string> HomeownerComplaints;
		public static List<string> ChildHassles;

		public static void InitializeGameParams()
		{	
			// initialize the company
			DHICompany co = DHICompany.Get();
			// The starting balance and per-turn action points for the company.
			co.Moneys = 100;
			co.ActionPoints = 4;
			co.MaxActionPoints = 4;
			co.Upkeep = 0;
			co.VictoryMoneys = 1000;
			co.VictoryTownhouses = 20;
			
			// custom home
			CustomHome.Work = 20;
			CustomHome.Cost = 10;
			CustomHome.DissatisfactionChance = .25;
			CustomHome.MinBonus = 30;
			CustomHome.BonusPerSatisfaction = 3;
			
			// high end custom home
			HighEndHome.Work = 40;
			HighEndHome.Cost = 15;
			HighEndHome.MinBonus = 40;
			HighEndHome.BonusPerSatisfaction = 7;

			// spec house
			SpecHouse.Work = 20;
			SpecHouse.Cost = 30;
			SpecHouse.MinBonus = 50;
			// SpecHouse.GetMoneys pays between these two values, inclusive.
			SpecHouse.MaxBonus = 80;

			// townhouse
			TownHouse.Work = 20;
			TownHouse.Cost = 30;
			// Added to the company Upkeep once for each town house completed.
			TownHouse.Rent = 3;
			            
			// worker types
			Neanderthol.MistakeChance = .25;
			Neanderthol.MistakeCost = 2;
			
			Child.HassleChance = .25;
			            
			// project action
			VisitAction.WorkBonus = 1;
			            
			// action
			TalkAction.SatisfactionBonus = 2;

			// set line 1 pos
			co.NotepadPos = new Vector2(824, 24);
			
			// misc
            DataCollector.Get().SetValue("SoundEnabled", true);
            DataCollector.Get().SetValue("MusicEnabled", true);

            // projects
            ProjectPrefix = new List<string>();
            // Prefixes end in a space so that joining one to a suffix yields two words; 8 prefixes
            // × 7 suffixes give 56 possible names.
            ProjectPrefix.Add("Iron ");
            ProjectPrefix.Add("Stone ");
            ProjectPrefix.Add("Eagle ");
            ProjectPrefix.Add("Chicken-Dog ");
            ProjectPrefix.Add("Highland ");
            ProjectPrefix.Add("Sunset ");
            ProjectPrefix.Add("Crabtree ");
            ProjectPrefix.Add("Mutant ");

            ProjectSuffix = new List<string>();
            ProjectSuffix.Add("Oaks");
            ProjectSuffix.Add("Bald");
            ProjectSuffix.Add("River");
            ProjectSuffix.Add("Duff");
            ProjectSuffix.Add("Terrace");
            ProjectSuffix.Add("Cove");
            ProjectSuffix.Add("Bluff");

            // event texts
            NeandertholMistakes = new List<string>();
			NeandertholMistakes.Add("Neanderthol at [R] backed a truck over the port-a-john [W] -2");
			NeandertholMistakes.Add("Neanderthol at [R] cut their circular saw power coord [W] -2");
			NeandertholMistakes.Add("Neanderthol at [R] hit themself with a nailgun [W] -2");
			NeandertholMistakes.Add("Neanderthol at [R] made rough openings too small [W] -2");
			NeandertholMistakes.Add("Neanderthol at [R] painted wall the wrong color [W] -2");
			NeandertholMistakes.Add("Neanderthol at [R] tracked mud on the carpet [W] -2");
			NeandertholMistakes.Add("Neanderthol at [R] wrote measurements on the hardwood [W] -2");
			NeandertholMistakes.Add("Neanderthol at [R] left your tools out in the rain [W] -2");
			NeandertholMistakes.Add("Neanderthol at [R] got in a fight with delivery driver [W] -2");
			NeandertholMistakes.Add("Neanderthol at [R] poured the footing in the wrong place [W] -2");
			
			HomeownerComplaints = new List<string>();
			// CustomHome passes this list, together with the project name, to
			// DHICompany.PickAndReplace.
			HomeownerComplaints.Add("[R] has light switches on the wrong side of door [S] -1");
			HomeownerComplaints.Add("[R] homeowner says dining room light hangs too low [S] -1");
			HomeownerComplaints.Add("[R] homeowner blames fallen tree on you [S] -1");
			HomeownerComplaints.Add("[R] homeowner thinks it is taking too long [S] -1");
			HomeownerComplaints.Add("[R] homeowner changed mind about cabinets [S] -1");
			HomeownerComplaints.Add("[R] homeowner says the jobsite is too messy [S] -1");
			HomeownerComplaints.Add("[R] homeowner asks a bunch of stupid questions [S] -1");
			HomeownerComplaints.Add("[R] homeowner nitpicks the price of everything [S] -1");
			HomeownerComplaints.Add("[R] homeowner wants to help with framing [S] -1");
			HomeownerComplaints.Add("[R] homeowner says windows let in too much sun [S] -1");

			ChildHassles = new List<string>();
			ChildHassles.Add("Child at [R] wrecked the company truck [T] -1");
			ChildHassles.Add("Child at [R] fell out of a tree [T] -1");
			ChildHassles.Add("Child at [R] threw a bulldozer track [T] -1");
			ChildHassles.Add("Child at [R] constantly complains \"I hate this!\" [T] -1");
			ChildHassles.Add("Child at [R] wants new tools [T] -1");
			ChildHassles.Add("Child at [R] says they are \"sick\" [T] -1");
			
			Menu.AutoDescription = false;
		}
	}
}
