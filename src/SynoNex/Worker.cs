/*
 * A plain worker with upkeep 3 and work 2. It keeps the base work and hiring rules and only adds
 * its own lazily loaded, shared sprite.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using TalmeLix;

namespace SynoNex
{
    public class Worker : DHIWorker
    {
        public Worker() : base()
        {
            this.Upkeep = 3;
            this.Work = 2;
        }

        public static Texture2D Tex;

        public override void Draw(GameTime time)
        {
            if (Tex == null)
                Tex = BuilderGame.Cont.Load<Texture2D>("Worker");

            BuilderGame.Batch.Begin();
            BuilderGame.Batch.Draw(Tex, this.Pos, Color.White);
            BuilderGame.Batch.End();
        }
    }
}
