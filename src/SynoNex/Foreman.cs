/*
 * A worker with upkeep 5 and work 2 that also raises the company's maximum action points by one
 * while employed and lowers it again when fired. Its sprite is loaded once and shared.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using TalmeLix;

namespace SynoNex
{
    public class Foreman : DHIWorker
    {
        public Foreman() : base()
        {
            this.Upkeep = 5;
            this.Work = 2;
        }

        public static Texture2D Tex;

        /// <summary>
        /// Calls the base first, so the upkeep change and the action point change always happen
        /// together.
        /// </summary>
        public override void Hire()
        {
            base.Hire();
            DHICompany.Get().MaxActionPoints++;
        }

        public override void Fire()
        {
            base.Fire();
            DHICompany.Get().MaxActionPoints--;
        }

        public override void Draw(GameTime time)
        {
            if (Tex == null)
                Tex = BuilderGame.Cont.Load<Texture2D>("Foreman");

            BuilderGame.Batch.Begin();
            BuilderGame.Batch.Draw(Tex, this.Pos, Color.White);
            BuilderGame.Batch.End();
        }
    }
}
