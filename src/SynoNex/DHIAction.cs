/*
 * Actions the player can take are looked up by class name through reflection and created with
 * their parameterless constructor. Each one is then configured from a data string by SetData,
 * which usually also sets its display Text. Execute applies the action to the shared DHICompany
 * state (its worker roster, project list, money and event queue) and reports through its return
 * value and takeFocus. Update and Draw are hooks for actions that keep running after Execute, and
 * the base versions finish at once.
 */
using System;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SynoNex
{
    /// <summary>
    /// represent an action a player can take
    /// </summary>
    public class DHIAction
    {
    	// display text
    	public string Text = "Action";
    	
    	// money and time cost to perform action
    	public int MoneyCost;
    	public int TimeCost;
    	
    	// get action by type
    	public static DHIAction GetAction(string action, string data)
    	{
    		// get all the types
		    foreach (Type type in Assembly.GetExecutingAssembly().GetTypes())
		    {
		        // The match is on the simple class name with any namespace, so "HireAction" finds
		        // SynoNex.HireAction; the first matching type in assembly order wins.
		        if (type.IsClass && type.FullName.EndsWith("." + action))
		        {  
		        	// CreateInstance needs a public parameterless constructor, which every action
		        	// class here declares.
		        	DHIAction act = (DHIAction)Activator.CreateInstance(type);
		        	if (act != null)
		        	{
		        		// SetData runs after the constructor, so the Text it builds replaces the
		        		// constructor's default.
		        		act.SetData(data);
		        	}
		        	
		        	return act;    	
		    	}
    		}
    	
	    	// No class with that name exists in the assembly.
	    	return null;
		}
    	
    	// execute this action
    	public virtual bool Execute(out bool takeFocus)
    	{
    		// The base action does nothing, hands focus back and reports that it was not
    		// performed.
    		takeFocus = false;
    		return false;
    	}
    	
    	// update
    	public virtual void Update(GameTime time, out bool done)
    	{
    		// Reporting done at once means an action without its own Update ends on the first
    		// frame.
    		done = true;
    	}
    	
    	// draw
    	public virtual void Draw(GameTime time)
    	{
    	}
    	
    	/// <summary>
    	/// The base action takes no parameters, so the data string is ignored.
    	/// </summary>
    	public virtual void SetData(string data)
    	{
    	}
	}
	
	/// <summary>
	/// select a worker and hire them for the company
	/// </summary>
	public class HireAction : DHIAction
	{
		/// <summary>
		/// A class name handed to DHIWorker.GetWorker when the action executes.
		/// </summary>
		public string WorkerType = "";
	
		public HireAction()
		{
			MoneyCost = 0;
			TimeCost = 1;
			Text = "Hire ";
		}
		
		public override bool Execute(out bool takeFocus)
		{
			// When no worker comes back, nothing joins the roster, but the action still returns
			// true.
			DHIWorker worker = DHIWorker.GetWorker(WorkerType);
			if (worker != null)
			{
				// add to company roster
				DHICompany.Get().WorkerList.Add(worker);
                // The worker joins the company roster before Hire is called on it.
                worker.Hire();
			}
			
			takeFocus = false;
			return true;
		}
		
		public override void SetData(string data)
		{
			WorkerType = data;
			Text = "Hire " + data;
		}
	}
	
	/// <summary>
	/// visit a project for extra work
	/// </summary>
	public class VisitAction : DHIAction
	{
		/// <summary>
		/// Shared by every visit; InitializeGameParams sets it to 1.
		/// </summary>
		public static int WorkBonus;
		
		/// <summary>
		/// -1 means no usable project, and Execute then returns false.
		/// </summary>
		int ProjectIndex = -1;
		
		public VisitAction()
		{
			TimeCost = 1;
			Text = "Visit ";
		}
		
		public override bool Execute(out bool takeFocus)
		{
			takeFocus = false;
			
			if (ProjectIndex == -1)
			{
				return false;
			}
			
			// The index is resolved against the current project list when the action executes, not
			// when SetData ran.
			DHICompany.Get().ProjectList[ProjectIndex].Visited = true;
			// With WorkBonus 1, a project at Progress 5 moves to 6.
			DHICompany.Get().ProjectList[ProjectIndex].Progress += WorkBonus;
			return true;
		}
		
		public override void SetData(string data)
		{
			// Convert.ToInt32 throws on non-numeric text.
			ProjectIndex = Convert.ToInt32(data);
			if (ProjectIndex >= DHICompany.Get().ProjectList.Count)
			{
				// An index past the end of the list disables the action and leaves Text as "Visit
				// ".
				ProjectIndex = -1;
				return;
			}
			
			Text = "Visit " + DHICompany.Get().ProjectList[ProjectIndex].Name;
		}
    }
		
	/// <summary>
	/// start a new project
	/// </summary>
	public class ProjectAction : DHIAction
	{
		public string ProjectType = "";
	
		public ProjectAction()
		{
			TimeCost = 2;
			Text = "Start Project";
		}
		
		public override bool Execute(out bool takeFocus)
		{
			takeFocus = false;
			
			// get the project
			if (DHICompany.Get().ProjectList.Count >= DHICompany.MaxProjects)
			{
				// The cap is checked before a project is created or paid for, and this is the only
				// path in Execute that returns false.
				DHICompany.Get().EventQueue.Add(new DHIEvent("Couldn't start new project: only 8 projects at once"));
				return false;
			}
			
			// ProjectType is a class name that DHIProject.GetProject resolves by reflection.
			DHIProject proj = DHIProject.GetProject(ProjectType);
			
			// check affordability
			if (proj != null && proj.StartingCost <= DHICompany.Get().Moneys)
			{

				// The cost may equal the balance: with 10 money and a cost of 10, the balance
				// becomes 0.
				DHICompany.Get().Moneys -= proj.StartingCost;
                DHICompany.Get().ProjectList.Add(proj);
                DHICompany.Get().EventQueue.Add(new DHIEvent("Started a new " + proj.Type + " named " + proj.Name));
			}
            else
            {
                DHICompany.Get().EventQueue.Add(new DHIEvent("Couldn't afford to start new project"));
            }
			// An unaffordable or unknown project still returns true after posting the message.
			return true;
		}
		
		public override void SetData(string data)
		{
			ProjectType = data;
			Text = "Start " + data;
		}
    }
	
	/// <summary>
	/// talk to the homeowner to bump up satisfaction
	/// </summary>
	public class TalkAction : DHIAction
	{
		/// <summary>
		/// InitializeGameParams sets this to 2.
		/// </summary>
		public static int SatisfactionBonus;
	
        public int ProjectIndex = -1;

		public TalkAction()
		{
			TimeCost = 1;
			Text = "Talk to homeowner";
		}
		
		public override bool Execute(out bool takeFocus)
		{
			takeFocus = false;

			if (ProjectIndex == -1)
			{
				return false;
			}

			// The new satisfaction is clamped to 0..MaxSatisfaction, so 9 + 2 with a maximum of 10
			// gives 10.
			DHICompany.Get().ProjectList[ProjectIndex].Satisfaction = Math.Max(0, Math.Min(DHIProject.MaxSatisfaction, DHICompany.Get().ProjectList[ProjectIndex].Satisfaction + SatisfactionBonus));
			// CustomHome skips its dissatisfaction roll on a turn in which Talked is set, and
			// TakeTurn clears the flag afterwards.
			DHICompany.Get().ProjectList[ProjectIndex].Talked = true;

			return true;
		}
		
		public override void SetData(string data)
		{
			ProjectIndex = Convert.ToInt32(data);
			if (ProjectIndex >= DHICompany.Get().ProjectList.Count)
			{
				ProjectIndex = -1;
				return;
			}

			Text = "Talk to " + DHICompany.Get().ProjectList[ProjectIndex].Name + " homeowner";
		}
    }
		
	/// <summary>
	/// re-arrange workers on projects
	/// </summary>
	public class ManageAction : DHIAction
	{
		/// <summary>
		/// Only the cost and text are set; Execute is inherited and returns false.
		/// </summary>
		public ManageAction()
		{
			TimeCost = 2;
			Text = "Manage workers";
		}
    }	
	/// <summary>
	/// fire a worker
	/// </summary>
	public class FireAction : DHIAction
	{
		/// <summary>
		/// Only the cost and text are set; Execute is inherited and returns false.
		/// </summary>
		public FireAction()
		{
			TimeCost = 1;
			Text = "Fire workers";
		}
    }	
}
