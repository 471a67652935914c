// A stand-in for Microsoft XNA Framework 3.1 (Microsoft.Xna.Framework.Input): the keys
// are the ones Game.Run holds for this frame; no game pad is ever connected.
using System;

namespace Microsoft.Xna.Framework.Input
{
    /// <summary>
    /// There are only twelve keys here, numbered from zero. XNA's Keys has many more, with
    /// virtual-key values such as A being 65, so casting numbers between the two does not match.
    /// </summary>
    public enum Keys { A, B, X, Y, Enter, Escape, Left, Right, Up, Down, RightControl, RightShift }

    public enum ButtonState { Released, Pressed }

    public struct KeyboardState
    {
        readonly Keys[] held;

        internal KeyboardState(Keys[] keys)
        {
            held = keys;
        }

        public bool IsKeyDown(Keys key)
        {
            return held != null && Array.IndexOf(held, key) >= 0;
        }
    }

    public static class Keyboard
    {
        internal static KeyboardState Held;

        public static KeyboardState GetState()
        {
            return Held;
        }
    }

    public struct GamePadButtons
    {
        public ButtonState A { get; private set; }
        public ButtonState B { get; private set; }
        public ButtonState X { get; private set; }
        public ButtonState Y { get; private set; }
        public ButtonState Start { get; private set; }
        public ButtonState Back { get; private set; }
        public ButtonState LeftShoulder { get; private set; }
        public ButtonState RightShoulder { get; private set; }
    }

    public struct GamePadDPad
    {
        public ButtonState Left { get; private set; }
        public ButtonState Right { get; private set; }
        public ButtonState Up { get; private set; }
        public ButtonState Down { get; private set; }
    }

    public struct GamePadThumbSticks
    {
        public Vector2 Left { get; private set; }
    }

    public struct GamePadState
    {
        public bool IsConnected { get; private set; }
        public GamePadButtons Buttons { get; private set; }
        public GamePadDPad DPad { get; private set; }
        public GamePadThumbSticks ThumbSticks { get; private set; }
    }

    public static class GamePad
    {
        public static GamePadState GetState(PlayerIndex playerIndex)
        {
            return new GamePadState();
        }
    }
}
