// A stand-in for Microsoft XNA Framework 3.1 (Microsoft.Xna.Framework.Graphics): it draws
// nothing; each frame's draws become lines of text, printed when the screen changes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Xna.Framework.Graphics
{
    public enum SpriteBlendMode { None, AlphaBlend, Additive }

    public enum SpriteSortMode { Deferred, Immediate, Texture, BackToFront, FrontToBack }

    public enum SaveStateMode { None, SaveState }

    public struct Viewport
    {
        public int Width { get; set; }
        public int Height { get; set; }
    }

    public class GraphicsDevice
    {
        internal readonly List<string> Screen = new List<string>();
        string lastScreen;

        internal GraphicsDevice(int width, int height)
        {
            Viewport = new Viewport { Width = width, Height = height };
        }

        public Viewport Viewport { get; private set; }

        /// <summary>
        /// The real Present shows the back buffer every frame. This one prints the frame's text
        /// lines only when they differ from the last printed frame, and then clears them for the
        /// next frame.
        /// </summary>
        internal void Present()
        {
            string screen = string.Join(Environment.NewLine, Screen);
            if (screen != lastScreen)
            {
                Console.WriteLine("==== screen ====");
                Console.WriteLine(screen);
                lastScreen = screen;
            }
            Screen.Clear();
        }
    }

    // Colours are packed in XNA 3.1's order: alpha, red, green, blue from the high byte down.
    public struct Color
    {
        public Color(byte r, byte g, byte b)
            : this()
        {
            PackedValue = 0xFF000000u | ((uint)r << 16) | ((uint)g << 8) | b;
        }

        public uint PackedValue { get; set; }
        public byte A { get { return (byte)(PackedValue >> 24); } }
        public byte R { get { return (byte)(PackedValue >> 16); } }
        public byte G { get { return (byte)(PackedValue >> 8); } }
        public byte B { get { return (byte)PackedValue; } }

        public static Color White { get { return new Color(255, 255, 255); } }
        public static Color Black { get { return new Color(0, 0, 0); } }
        public static Color Gray { get { return new Color(128, 128, 128); } }
        public static Color Red { get { return new Color(255, 0, 0); } }
        public static Color Blue { get { return new Color(0, 0, 255); } }
        public static Color DarkRed { get { return new Color(139, 0, 0); } }
        public static Color DarkGreen { get { return new Color(0, 100, 0); } }
        public static Color DarkBlue { get { return new Color(0, 0, 139); } }
        public static Color DarkOrange { get { return new Color(255, 140, 0); } }
    }

    public class Texture2D
    {
        internal Array Data;

        public Texture2D(GraphicsDevice graphicsDevice, int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; private set; }
        public int Height { get; private set; }
        public string Name { get; set; }

        public void SetData<T>(T[] data) where T : struct
        {
            Data = data;
        }
    }

    public class SpriteFont
    {
        readonly float size;

        internal SpriteFont(float size)
        {
            this.size = size;
        }

        // Glyphs are taken as 0.6 of the font's size wide, lines as 4/3 of it high.
        public Vector2 MeasureString(string text)
        {
            string[] lines = text.Split('\n');
            return new Vector2(lines.Max(line => line.Length) * size * 0.6f, lines.Length * size * 4 / 3);
        }
    }

    public class SpriteBatch
    {
        readonly GraphicsDevice device;

        public SpriteBatch(GraphicsDevice graphicsDevice)
        {
            device = graphicsDevice;
        }

        /// <summary>
        /// Begin and End keep no state here. Drawing outside a Begin/End pair, or calling Begin
        /// twice, goes through, where XNA throws InvalidOperationException.
        /// </summary>
        public void Begin() { }

        public void Begin(SpriteBlendMode blendMode, SpriteSortMode sortMode, SaveStateMode stateMode) { }

        public void End() { }

        public void Draw(Texture2D texture, Vector2 position, Color color)
        {
            device.Screen.Add("[" + texture.Name + "]");
        }

        // Draws through a source rectangle are the menus' borders: they leave no line.
        public void Draw(Texture2D texture, Vector2 position, Rectangle? sourceRectangle, Color color) { }

        public void Draw(Texture2D texture, Rectangle destinationRectangle, Rectangle? sourceRectangle, Color color) { }

        /// <summary>
        /// The position and colour are ignored, and only the text is recorded.
        /// </summary>
        public void DrawString(SpriteFont spriteFont, string text, Vector2 position, Color color)
        {
            device.Screen.Add(text);
        }
    }
}
