/*
 * A zero-upkeep worker that adds one progress per DoWork. On projects not yet marked Visited, it
 * may first queue a hassle event that costs the company one action point. Its sprite texture is
 * loaded once and shared by every Child.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using TalmeLix;

namespace SynoNex
{
    public class Child : DHIWorker
    {
        public Child() : base()
        {
            this.Upkeep = 0;
            this.Work = 1;
        }

        /// <summary>
        /// NextDouble returns values in [0,1), so at 0.0 no hassle can fire until this is raised.
        /// </summary>
        public static double HassleChance = 0.0;
        public static Texture2D Tex;

        public override void DoWork(DHIProject project)
        {
            if (BuilderGame.Rand.NextDouble() < HassleChance && !project.Visited)
            {
                DHICompany.Get().EventQueue.Add(new DHIEvent(DHICompany.PickAndReplace(GameParameters.ChildHassles, project.Name)));
                DHICompany.Get().ActionPoints--;
            }
            base.DoWork(project);
        }


        public override void Draw(GameTime time)
        {
            // The texture is static, so the first Child drawn loads it for all Child instances.
            if( Tex == null )
                Tex = BuilderGame.Cont.Load<Texture2D>("Child");

            BuilderGame.Batch.Begin();
            BuilderGame.Batch.Draw(Tex, this.Pos, Color.White);
            BuilderGame.Batch.End();
        }
    }
}
