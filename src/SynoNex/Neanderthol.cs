/*
 * A cheap worker with upkeep 1 and work 1. On projects not yet marked Visited, it may log a
 * mistake event and knock MistakeCost off the project's progress before adding its own work.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using TalmeLix;

namespace SynoNex
{
    public class Neanderthol : DHIWorker
    {
        public Neanderthol() : base()
        {
            this.Upkeep = 1;
            this.Work = 1;
        }

        public static Texture2D Tex;

        /// <summary>
        /// Both default to zero, so no mistake happens, and none would cost anything, until they
        /// are set.
        /// </summary>
        public static double MistakeChance = 0.0;
        public static int MistakeCost = 0;

        public override void DoWork(DHIProject project)
        {
            if (BuilderGame.Rand.NextDouble() < MistakeChance && !project.Visited)
            {
                DHICompany.Get().EventQueue.Add(new DHIEvent(DHICompany.PickAndReplace(GameParameters.NeandertholMistakes, project.Name)));
                // The cost is taken before base.DoWork adds Work. With MistakeCost 3 and Work 1,
                // the project nets -2 that turn.
                project.Progress -= MistakeCost;
            }
            base.DoWork(project);
        }


        public override void Draw(GameTime time)
        {
            if( Tex == null )
                Tex = BuilderGame.Cont.Load<Texture2D>("Neanderthol");

            BuilderGame.Batch.Begin();
            BuilderGame.Batch.Draw(Tex, this.Pos, Color.White);
            BuilderGame.Batch.End();
        }
    }
}
