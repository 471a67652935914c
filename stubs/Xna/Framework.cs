// A stand-in for Microsoft XNA Framework 3.1 (Microsoft.Xna.Framework): it runs the game
// loop on standard input, one line of key names a tap, and prints what the game draws.
using System;
using System.Linq;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Microsoft.Xna.Framework
{
    public class Game
    {
        internal GraphicsDeviceManager Graphics;
        bool exiting;
        int frames;

        public Game()
        {
            Content = new ContentManager();
        }

        public ContentManager Content { get; private set; }

        public GraphicsDevice GraphicsDevice
        {
            get { return Graphics == null ? null : Graphics.GraphicsDevice; }
        }

        protected virtual void Initialize()
        {
            LoadContent();
        }

        protected virtual void LoadContent() { }

        protected virtual void UnloadContent() { }

        protected virtual void Update(GameTime gameTime) { }

        protected virtual void Draw(GameTime gameTime) { }

        public void Exit()
        {
            exiting = true;
        }

        // Each line of standard input: one frame with no key held, then one with the line's keys held.
        public void Run()
        {
            if (Graphics != null)
            {
                Graphics.GraphicsDevice = new GraphicsDevice(Graphics.PreferredBackBufferWidth, Graphics.PreferredBackBufferHeight);
            }
            Initialize();
            string line;
            while (!exiting && (line = Console.In.ReadLine()) != null)
            {
                // A line such as "Left" adds two frames: one with no keys held, then one with Left
                // held. This way each line reads as a fresh press.
                Tick(new Keys[0]);
                if (!exiting)
                {
                    Tick(line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries)
                        .Select(name => (Keys)Enum.Parse(typeof(Keys), name, true)).ToArray());
                }
            }
            UnloadContent();
        }

        void Tick(Keys[] keys)
        {
            Keyboard.Held = new KeyboardState(keys);
            // Each tick moves the clock forward by exactly one sixtieth of a second, whatever the
            // wall time. This GameTime carries only TotalGameTime and none of the real class's
            // elapsed or real-time values.
            GameTime time = new GameTime(TimeSpan.FromTicks(frames++ * TimeSpan.TicksPerSecond / 60));
            Update(time);
            if (!exiting && GraphicsDevice != null)
            {
                Draw(time);
                GraphicsDevice.Present();
            }
        }
    }

    public class GameTime
    {
        internal GameTime(TimeSpan total)
        {
            TotalGameTime = total;
        }

        public TimeSpan TotalGameTime { get; private set; }
    }

    public class GraphicsDeviceManager
    {
        public GraphicsDeviceManager(Game game)
        {
            game.Graphics = this;
            PreferredBackBufferWidth = 800;
            PreferredBackBufferHeight = 600;
        }

        public int PreferredBackBufferWidth { get; set; }
        public int PreferredBackBufferHeight { get; set; }
        public GraphicsDevice GraphicsDevice { get; internal set; }
    }

    public enum PlayerIndex { One, Two, Three, Four }

    public struct Vector2
    {
        public float X;
        public float Y;

        public Vector2(float x, float y)
        {
            X = x;
            Y = y;
        }

        public static Vector2 Zero
        {
            get { return new Vector2(); }
        }
    }

    public struct Vector3
    {
        public float X;
        public float Y;
        public float Z;

        public Vector3(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public static Vector3 One
        {
            get { return new Vector3(1, 1, 1); }
        }
    }

    public struct Rectangle
    {
        public int X;
        public int Y;
        public int Width;
        public int Height;

        public Rectangle(int x, int y, int width, int height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public int Left { get { return X; } }
        public int Right { get { return X + Width; } }
        public int Top { get { return Y; } }
        public int Bottom { get { return Y + Height; } }
    }
}
