/*
 * Sets up a 1280x720 XNA game and exposes its graphics manager, sprite batch, content manager,
 * instance and one shared Random as static fields for other classes to use. Initialize loads saved
 * data through DataCollector and initializes DHICompany; LoadContent then builds the shared
 * SpriteBatch before DHICompany loads its own content. Each frame, Update passes the time to
 * DHICompany and then SoundManager, and Draw passes it to DHICompany.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using TalmeLix;

namespace SynoNex
{
    /// <summary>
    /// This is the main type for your game.
    /// </summary>
    public class BuilderGame : Microsoft.Xna.Framework.Game
    {
        public static GraphicsDeviceManager Graphics;
        public static SpriteBatch Batch;
        public static ContentManager Cont;
        public static BuilderGame Game;
        public static Random Rand;

        public BuilderGame()
        {
            Game = this;
            Graphics = new GraphicsDeviceManager(this);
            Graphics.PreferredBackBufferWidth = 1280;
            Graphics.PreferredBackBufferHeight = 720;
            Content.RootDirectory = "Content";
            Rand = new Random();
        }

        protected override void Initialize()
        {
            // Cont is set only here, so anything reading BuilderGame.Cont before Initialize runs
            // gets null.
            Cont = Content;
            DataCollector.Get().LoadContent();
            DHICompany.Get().Initialize();

            base.Initialize();
        }

        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            Batch = new SpriteBatch(GraphicsDevice);
            DHICompany.Get().LoadContent();
        }

        protected override void UnloadContent()
        {
        }

        protected override void Update(GameTime time)
        {
            DHICompany.Get().Update(time);
            SoundManager.Get().Update(time);
        }

        protected override void Draw(GameTime time)
        {
            DHICompany.Get().Draw(time);
        }
    }
}
