/*
 * Construction projects are created by class name through reflection and given a random two-part
 * name drawn from GameParameters. Each turn TakeTurn lets every assigned worker DoWork on the
 * project. The subclasses then check completion: they hand the workers back to the company roster,
 * remove the project and grant their reward. Cost, work and reward values are static fields that
 * InitializeGameParams must fill before any project is constructed, because the constructors copy
 * them at creation. Draw renders the project card with its name, type, satisfaction, progress and
 * worker slots.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SynoNex
{
    public class DHIProject
    {
    	/// <summary>
    	/// The upper clamp used by TalkAction, and the denominator shown on the card.
    	/// </summary>
    	public static int MaxSatisfaction = 10;
    	
    	/// <summary>
    	/// One texture shared by all projects, loaded on the first Draw.
    	/// </summary>
    	public static Texture2D Card = null;
    	
    	// basic functionality
    	public static DHIProject GetProject(string projectType)
    	{
    		// get all the types
		    foreach (Type type in Assembly.GetExecutingAssembly().GetTypes())
		    {
		        // The match is on the simple class name, and the first matching type in assembly
		        // order wins.
		        if (type.IsClass && type.FullName.EndsWith("." + projectType))
		        {  
		        	DHIProject proj = (DHIProject)Activator.CreateInstance(type);
		        	
                    if (proj != null)
                    {
                        // set the name
                        // randomize the project name
                        if (Rand == null)
                        {
                            // A single Random shared by all projects is created on first use.
                            Rand = new Random();
                        }

                        // Rand.Next() is never negative, so the modulo gives a valid index, for
                        // example 21 % 8 = 5; an empty name list would divide by zero, so
                        // InitializeGameParams must run first.
                        int prefix = Rand.Next() % GameParameters.ProjectPrefix.Count;
                        int suffix = Rand.Next() % GameParameters.ProjectSuffix.Count;
                        // Prefixes carry their own trailing space, giving names such as "Sunset
                        // Cove".
                        proj.Name = GameParameters.ProjectPrefix[prefix] + GameParameters.ProjectSuffix[suffix];
                    }

		        	return proj;    	
		    	}
    		}
    	
	    	return null;
    	}
    	
    	public string Name = "";
    	public string Type = "";
    	public int StartingCost = 0;
    	/// <summary>
    	/// Advanced by workers and by VisitAction; subclasses treat Progress &gt;= WorkRequired as
    	/// complete.
    	/// </summary>
    	public int Progress = 0;
    	public int WorkRequired = 0;
    	public int Satisfaction = 0;
    	/// <summary>
    	/// Per-turn flags set by VisitAction and TalkAction and cleared at the end of each subclass
    	/// TakeTurn.
    	/// </summary>
    	public bool Visited = false;
    	public bool Talked = false;
    	public static Random Rand = null;
    	public Vector2 Pos;

    	/// <summary>
    	/// Workers assigned to this project; Draw shows only the first WorkersPerProject of them.
    	/// </summary>
    	public List<DHIWorker> WorkerList;
    	
    	public DHIProject()
    	{
    		WorkerList = new List<DHIWorker>();
    	}
    	
    	// perform the work for this turn
    	public virtual void TakeTurn()
    	{
    		// do work
			foreach (DHIWorker worker in WorkerList)
			{
				// The project is passed to each worker so its work can change this project.
				worker.DoWork(this);
			}
    	}
    	
    	// update the project
    	public virtual void Update(GameTime time)
    	{
    	}
    	
    	// draw the project card
    	public virtual void Draw(GameTime time)
    	{
    		// The card is snapped to whole pixels before any text is placed relative to it.
    		Pos.X = (int)Pos.X;
    		Pos.Y = (int)Pos.Y;
    	
    		// load image once
			if (Card == null)
			{
				Card = BuilderGame.Cont.Load<Texture2D>("Project");
			}

			// start with project card background    	
			BuilderGame.Batch.Begin();
    		BuilderGame.Batch.Draw(Card, Pos, Color.White);    		

    		// draw name
    		Vector2 drawPos;
    		Vector2 strSize = DHICompany.Get().SmallFont.MeasureString(Name);
    		// Text is centred on the card: a card 200 wide with text 120 wide starts 40 in.
    		drawPos.X = (int)(Pos.X + (Card.Width - strSize.X) / 2.0f);
    		drawPos.Y = Pos.Y + 8.0f;
    		BuilderGame.Batch.DrawString(DHICompany.Get().SmallFont, Name, drawPos, Color.DarkBlue);

    		// draw type
    		drawPos.Y += 32.0f;
    		strSize = DHICompany.Get().SmallFont.MeasureString(Type);
    		drawPos.X= (int)(Pos.X + (Card.Width - strSize.X) / 2.0f);
    		BuilderGame.Batch.DrawString(DHICompany.Get().SmallFont, Type, drawPos, Color.DarkBlue);
    		
    		// draw the status wrench/thumbs
    		drawPos.X = Pos.X + 64.0f;
    		drawPos.Y = Pos.Y + 112.0f;
    		// Shown as, for example, "7/10".
    		BuilderGame.Batch.DrawString(DHICompany.Get().SmallFont, Satisfaction + "/" + MaxSatisfaction, drawPos, Color.DarkBlue);
    		    		
    		// draw progress
    		drawPos.Y = Pos.Y + 152.0f;
    		BuilderGame.Batch.DrawString(DHICompany.Get().SmallFont, Progress + "/" + WorkRequired, drawPos, Color.DarkBlue);

			// The batch is closed before the slot loop because the empty-slot branch opens its
			// own, and SpriteBatch cannot Begin twice.
			BuilderGame.Batch.End();    		
    		    		
			// draw the worker slots    		
    		for (int i = 0; i < DHICompany.WorkersPerProject; i++)
    		{
    			if (i < WorkerList.Count)
    			{
    				DHIWorker worker = WorkerList[i];
    				// Worker positions are recomputed each frame from the card position and slot
    				// index.
    				worker.Pos.X = Pos.X + DHICompany.WorkerProjOffsetX + i * DHICompany.WorkerSpacingX;
    				worker.Pos.Y = Pos.Y + DHICompany.WorkerProjOffsetY;
    				worker.Draw(time);
				}
				else
				{
					// draw an empty worker slot
					BuilderGame.Batch.Begin();
			
					drawPos.X = Pos.X + DHICompany.WorkerProjOffsetX + i * DHICompany.WorkerSpacingX;
					drawPos.Y = Pos.Y + DHICompany.WorkerProjOffsetY;
					
					BuilderGame.Batch.Draw(DHICompany.Get().WorkerSlot, drawPos, Color.White);
					
					BuilderGame.Batch.End();    		
				}
    		}
    	}
    }
    
	//---------------------------------------------    
    public class CustomHome : DHIProject
    {
		/// <summary>
		/// The static tuning values are set by InitializeGameParams.
		/// </summary>
		public static double DissatisfactionChance;
		public static int MinBonus;
		public static int BonusPerSatisfaction;    	
		public static int Work;
		public static int Cost;
    
		public CustomHome()
		{
			StartingCost = Cost;
			WorkRequired = Work;
			// Custom homes start at 5 of the maximum satisfaction.
			Satisfaction = 5;
			Type = "Custom Home";
		}
		
    	public override void TakeTurn()
    	{
    		// Workers act first, so the completion check sees this turn's progress.
    		base.TakeTurn();
    		
    		// do completion check
    		if (Progress >= WorkRequired)
    		{
    			// get all the workers for use elsewhere
    			for (int i = 0; i < WorkerList.Count; i++)
    			{
    				// Workers are copied back to the company roster; this project's own list is
    				// not cleared.
    				DHICompany.Get().WorkerList.Add(WorkerList[i]);
				}

    			// destroy self
    			DHICompany.Get().RemoveProject(this);
    			
    			// reward some money
                int moneys = GetMoneys();
    			// The payout is computed after removal, and it still reads this object's
    			// Satisfaction.
    			DHICompany.Get().EventQueue.Add(new DHIEvent(this.Name + " project completed: [M] +" + moneys.ToString()));
    			// With Satisfaction 5: 30 + 3 × 5 = 45.
    			DHICompany.Get().Moneys += moneys;
    		}
    		// not complete, so develop some dissatisfaction
    		else
    		{
    			// The homeowner complains with probability DissatisfactionChance (0.25), and never
    			// on a turn when the player talked to them.
    			if (BuilderGame.Rand.NextDouble() < DissatisfactionChance && !Talked)
    			{
    				DHICompany.Get().EventQueue.Add(new DHIEvent(DHICompany.PickAndReplace(GameParameters.HomeownerComplaints, this.Name)));
	    			Satisfaction--;
    			}
    		}

    		// reset visited flag after each turn
    		Visited = false;
    		// Clearing the flags at the end of the turn means each protects only the turn in which
    		// it was set.
    		Talked = false;
    	}

    	// get the moneys a project will bestow upon completion
    	public virtual int GetMoneys()
    	{
    		// These static fields bind to CustomHome's own values, which is why HighEndHome
    		// overrides this method.
    		return MinBonus + BonusPerSatisfaction * Satisfaction;
    	}
    }

	//---------------------------------------------    
    public class HighEndHome : CustomHome
    {
		/// <summary>
		/// These hide CustomHome's statics, while DissatisfactionChance is not hidden and so is
		/// shared with CustomHome.
		/// </summary>
		public static new int MinBonus;
		public static new int BonusPerSatisfaction;    	
		public static new int Work;
		public static new int Cost;
    
		public HighEndHome()
		{
			// The base CustomHome constructor has already run with CustomHome's values, and these
			// assignments replace them.
			StartingCost = Cost;
			WorkRequired = Work;
			Satisfaction = 5;
			Type = "High End Home";
		}
		
    	public override int GetMoneys()
    	{
    		// Uses the hidden HighEndHome fields; with Satisfaction 5: 40 + 7 × 5 = 75.
    		return MinBonus + BonusPerSatisfaction * Satisfaction;
    	}
    }

	//---------------------------------------------    
	public class SpecHouse : DHIProject
	{
		public static int MinBonus;
		public static int MaxBonus;
		public static int Work;
		public static int Cost;

		public SpecHouse()
		{
			StartingCost = Cost;
			WorkRequired = Work;
			// Spec houses start at full satisfaction and have no dissatisfaction roll.
			Satisfaction = MaxSatisfaction;
			Type = "Spec House";
		}

		public override void TakeTurn()
		{
			base.TakeTurn();

			// do completion check
			if (Progress >= WorkRequired)
			{
				// get all the workers for use elsewhere
				for (int i = 0; i < WorkerList.Count; i++)
				{
					DHICompany.Get().WorkerList.Add(WorkerList[i]);
				}

				// destroy self
				DHICompany.Get().RemoveProject(this);

				// reward some money
                int moneys = GetMoneys();
				DHICompany.Get().EventQueue.Add(new DHIEvent(this.Name + " project completed: [M] +" + moneys.ToString()));
				DHICompany.Get().Moneys += moneys;
			}

			// reset visited flag after each turn
			Visited = false;
			Talked = false;
		}

		// get the moneys a project will bestow upon completion
		public int GetMoneys()
		{
			// The upper bound of Random.Next is exclusive, so +1 makes MaxBonus reachable: 50 to
			// 80 inclusive.
			return BuilderGame.Rand.Next(MinBonus, MaxBonus + 1);
		}
	}
	

	//---------------------------------------------    
	public class TownHouse : DHIProject
	{
		public static int Work;
		public static int Cost;
		public static int Rent;

		public TownHouse()
		{
			StartingCost = Cost;
			WorkRequired = Work;
			Satisfaction = MaxSatisfaction;
			Type = "Town House";
		}

		public override void TakeTurn()
		{
			base.TakeTurn();

			// do completion check
			if (Progress >= WorkRequired)
			{
				// get all the workers for use elsewhere
				for (int i = 0; i < WorkerList.Count; i++)
				{
					DHICompany.Get().WorkerList.Add(WorkerList[i]);
				}

				// destroy self
				DHICompany.Get().RemoveProject(this);

				// reward a townhouse and its rent
                DHICompany.Get().EventQueue.Add(new DHIEvent(this.Name + " project completed: [H] +1, [M] (+" + Rent + ")"));
				// A completed town house pays no lump sum; it adds to the house count and to
				// Upkeep instead.
				DHICompany.Get().TownHouses++;
				// Each completion adds Rent, so two town houses add 6 to Upkeep.
				DHICompany.Get().Upkeep += Rent;
			}

			// reset visited flag after each turn
			Visited = false;
			Talked = false;
		}
	}
}
