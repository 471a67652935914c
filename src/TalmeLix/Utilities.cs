/*
 * Static helpers for packing colours, turning image files into textures, and polling four gamepads
 * plus the keyboard. The button and direction checks are edge-triggered: each takes a PadState by
 * ref, compares this frame's input with the flags the previous call stored there, then writes the
 * new flags back. Each consumer must therefore keep one PadState and pass it every frame.
 * CheckDirections also accumulates fractional movement in that PadState to repeat steps while a
 * direction is held.
 */
using System;
using System.Linq;
using Microsoft.Xna;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace TalmeLix
{
    public class Utilities
    {
        /// <summary>
        /// Scales each channel from 0..1 to a byte, truncating, and packs alpha in the top byte,
        /// then red, green, and blue in the lowest. For example, (1, 0.5, 0, 1) gives bytes 255,
        /// 127, 0, 255 and PackedValue 0xFFFF7F00. Inputs outside 0..1 do not fit a byte, which is
        /// why Vec3ToColor clamps first.
        /// </summary>
        static public void BuildColor(float red, float green, float blue, float alpha, ref Color dest)
        {
            dest.PackedValue = ((uint)((byte)(red * 255)) * 0x10000)
                        + ((uint)((byte)(green * 255)) * 0x100)
                        + ((byte)(blue * 255))
                        + ((uint)((byte)(alpha * 255)) * 0x1000000);
        }

        static public void ColorToVec3(Color input, ref Vector3 output)
        {
            // Each byte channel is divided by 255 to give 0..1; alpha is dropped.
            output.X = (float)input.R / 255;
            output.Y = (float)input.G / 255;
            output.Z = (float)input.B / 255;
        }

        static public Vector3 ColorToVec3(Color input)
        {
            Vector3 colorVec = Vector3.One;
            ColorToVec3(input, ref colorVec);
            return colorVec;
        }

        static public void Vec3ToColor(Vector3 input, ref Color output)
        {
            // Clamping keeps each channel in 0..1 so the byte casts in BuildColor stay in range.
            // For example, (1.2, -0.3, 0.5) becomes (1, 0, 0.5), then bytes 255, 0, 127, with
            // alpha fixed at 255.
            float clampedX = Math.Max(Math.Min(input.X, 1.0f), 0.0f);
            float clampedY = Math.Max(Math.Min(input.Y, 1.0f), 0.0f);
            float clampedZ = Math.Max(Math.Min(input.Z, 1.0f), 0.0f);
            BuildColor(clampedX, clampedY, clampedZ, 1.0f, ref output);
        }

        static public Color Vec3ToColor(Vector3 input)
        {
            Color outputColor = Color.White;
            Vec3ToColor(input, ref outputColor);
            return outputColor;
        }

        static public Texture2D BitmapToTex2D(string fileName, GraphicsDevice device)
        {
            System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(fileName, true);
            Color[] colors = new Color[bitmap.Height * bitmap.Width];

            for (int row = 0; row < bitmap.Height; row++)
            {
                for (int column = 0; column < bitmap.Width; column++)
                {
                    System.Drawing.Color pixel = bitmap.GetPixel(column, row);
                    // Row-major index: in a 10-pixel-wide image, column 3 of row 2 lands at 23.
                    // Channels are packed in the same alpha, red, green, blue order as BuildColor,
                    // with alpha copied from the file.
                    colors[row * bitmap.Width + column].PackedValue =
                                                    ((uint)(pixel.R * 0x10000))
                                                        + ((uint)(pixel.G * 0x100))
                                                        + ((uint)(pixel.B))
                                                        + ((uint)(pixel.A * 0x1000000));
                }
            }
            Texture2D tex2d = new Texture2D(device, bitmap.Width, bitmap.Height);
            tex2d.SetData<Color>(colors);
            bitmap.Dispose();
            return tex2d;
        }     

       

        /// <summary>
        /// Player 0 polls all four pads, 1 to 4 poll only that pad, and any other value polls none;
        /// the A, B, X and Y keys count whatever Player is. All sources are ORed per button before
        /// the edge test, so a key and a pad button held together still fire once.
        /// </summary>
        static public void CheckButtons(  int Player, out bool A, out bool B, out bool X, out bool Y, ref PadState PreviousState)
        {        
            // First, account for all controllers
            bool CurrA = false, CurrB = false, CurrX = false, CurrY = false;
            // PlayerIndex.One is 0 and Four is 3, so i runs 1 to 4 to match the Player numbering,
            // and i - 1 converts back to the pad index.
            for ( int i = (int)PlayerIndex.One + 1; i < (int)PlayerIndex.Four + 1; i++)
            {
                if (Player == i || Player == 0)
                {
                    GamePadState Pad = GamePad.GetState((PlayerIndex)(i-1));
                    if (Pad.IsConnected)
                    {
                        CurrA |= (GamePad.GetState((PlayerIndex)(i-1)).Buttons.A == ButtonState.Pressed);
                        CurrB |= (GamePad.GetState((PlayerIndex)(i-1)).Buttons.B == ButtonState.Pressed);
                        CurrX |= (GamePad.GetState((PlayerIndex)(i-1)).Buttons.X == ButtonState.Pressed);
                        CurrY |= (GamePad.GetState((PlayerIndex)(i-1)).Buttons.Y == ButtonState.Pressed);
                    }
                }
            }

            CurrA |= Keyboard.GetState().IsKeyDown(Keys.A);
            CurrB |= Keyboard.GetState().IsKeyDown(Keys.B);
            CurrX |= Keyboard.GetState().IsKeyDown(Keys.X);
            CurrY |= Keyboard.GetState().IsKeyDown(Keys.Y);

            // True only on the call where the combined button goes from up to down: held for three
            // frames, A is true on the first and false on the next two.
            A = CurrA && !PreviousState.A;
            B = CurrB && !PreviousState.B;
            X = CurrX && !PreviousState.X;
            Y = CurrY && !PreviousState.Y;

            PreviousState.A = CurrA;
            PreviousState.B = CurrB;
            PreviousState.X = CurrX;
            PreviousState.Y = CurrY;
        }

        /// <summary>
        /// Same scheme as CheckButtons, with Enter standing for Start, Escape for Back,
        /// RightControl for the left bumper and RightShift for the right bumper.
        /// </summary>
        static public void CheckExtraButtons(int player, out bool start, out bool back, out bool leftBumper, out bool rightBumper, ref PadState PreviousState)
        {
            // First, account for all controllers
            bool CurrStart = false, CurrBack = false, CurrLB = false, CurrRB = false;
            for (int i = (int)PlayerIndex.One + 1; i < (int)PlayerIndex.Four + 1; i++)
            {
                if (player == i || player == 0)
                {
                    GamePadState Pad = GamePad.GetState((PlayerIndex)(i - 1));

                    if (Pad.IsConnected)
                    {
                        CurrStart |= (GamePad.GetState((PlayerIndex)(i - 1)).Buttons.Start == ButtonState.Pressed);
                        CurrBack |= (GamePad.GetState((PlayerIndex)(i - 1)).Buttons.Back == ButtonState.Pressed);
                        CurrLB |= (GamePad.GetState((PlayerIndex)(i - 1)).Buttons.LeftShoulder == ButtonState.Pressed);
                        CurrRB |= (GamePad.GetState((PlayerIndex)(i - 1)).Buttons.RightShoulder == ButtonState.Pressed);
                    }
                }
            }

            CurrStart |= Keyboard.GetState().IsKeyDown(Keys.Enter);
            CurrBack |= Keyboard.GetState().IsKeyDown(Keys.Escape);
            CurrLB |= Keyboard.GetState().IsKeyDown(Keys.RightControl);
            CurrRB |= Keyboard.GetState().IsKeyDown(Keys.RightShift);

            start = CurrStart && !PreviousState.Start;
            back = CurrBack && !PreviousState.Back;
            leftBumper = CurrLB && !PreviousState.LB;
            rightBumper = CurrRB && !PreviousState.RB;

            PreviousState.Start = CurrStart;
            PreviousState.Back = CurrBack;
            PreviousState.LB = CurrLB;
            PreviousState.RB = CurrRB;
        }

        /// <summary>
        /// Builds a per-call delta. A direction not active last call sets its axis to exactly -1 or
        /// +1 for an immediate step, while a held one adds CursorSpeed (scaled by stick deflection
        /// for the stick). Up is negative Y. With CursorSpeed 0.10 and Right held, the first call
        /// gives delta 1 and Right; then fX grows 0.1 per call, and Right fires again after about
        /// ten more calls.
        /// </summary>
        static public void CheckDirections(int Player, out bool Left, out bool Right, out bool Up, out bool Down, ref PadState PreviousState)
        {
            // First, account for all controllers
            Vector2 delta = Vector2.Zero;

            for (int i = (int)PlayerIndex.One + 1; i < (int)PlayerIndex.Four + 1; i++)
            {
                if (Player == i || Player == 0)
                {

                    GamePadState Pad = GamePad.GetState((PlayerIndex)i - 1);
                    if (Pad.IsConnected)
                    {
                        if ((GamePad.GetState((PlayerIndex)(i - 1)).ThumbSticks.Left.X < -0.1f || GamePad.GetState((PlayerIndex)(i - 1)).DPad.Left == ButtonState.Pressed) && !PreviousState.Left)
                        {
                            delta.X = -1.0f;
                        }
                        else if ((GamePad.GetState((PlayerIndex)(i - 1)).ThumbSticks.Left.X > 0.1f || GamePad.GetState((PlayerIndex)(i - 1)).DPad.Right == ButtonState.Pressed) && !PreviousState.Right)
                        {
                            delta.X = 1.0f;
                        }
                        else
                        {
                            delta.X += GamePad.GetState((PlayerIndex)(i - 1)).ThumbSticks.Left.X * PreviousState.CursorSpeed;
                            delta.X -= (GamePad.GetState((PlayerIndex)(i - 1)).DPad.Left == ButtonState.Pressed ? PreviousState.CursorSpeed : 0.0f);
                            delta.X += (GamePad.GetState((PlayerIndex)(i - 1)).DPad.Right == ButtonState.Pressed ? PreviousState.CursorSpeed : 0.0f);
                        }
                        if ((GamePad.GetState((PlayerIndex)(i - 1)).ThumbSticks.Left.Y > 0.1f || GamePad.GetState((PlayerIndex)(i - 1)).DPad.Up == ButtonState.Pressed) && !PreviousState.Up)
                        {
                            delta.Y = -1.0f;
                            // continue moves on to the next pad and skips the proportional Y lines
                            // below for this pad; its X contribution is already in delta.
                            continue;
                        }
                        else if ((GamePad.GetState((PlayerIndex)(i - 1)).ThumbSticks.Left.Y < -0.1f || GamePad.GetState((PlayerIndex)(i - 1)).DPad.Down == ButtonState.Pressed) && !PreviousState.Down)
                        {
                            delta.Y = 1.0f;
                            continue;
                        }
                        delta.Y -= GamePad.GetState((PlayerIndex)(i - 1)).ThumbSticks.Left.Y * PreviousState.CursorSpeed;
                        delta.Y -= (GamePad.GetState((PlayerIndex)(i - 1)).DPad.Up == ButtonState.Pressed ? PreviousState.CursorSpeed : 0.0f);
                        delta.Y += (GamePad.GetState((PlayerIndex)(i - 1)).DPad.Down == ButtonState.Pressed ? PreviousState.CursorSpeed : 0.0f);
                    }
                }
            }

            // Keyboard arrows are applied after all pads, so a fresh arrow press overwrites
            // whatever the pads put on that axis with exactly plus or minus 1.
            if (Keyboard.GetState().IsKeyDown(Keys.Left) && !PreviousState.Left)
            {
                delta.X = -1.0f;
            }
            else if (Keyboard.GetState().IsKeyDown(Keys.Left))
            {
                delta.X -= PreviousState.CursorSpeed;
            }
            if (Keyboard.GetState().IsKeyDown(Keys.Right) && !PreviousState.Right)
            {
                delta.X = 1.0f;
            }
            else if (Keyboard.GetState().IsKeyDown(Keys.Right))
            {
                delta.X += PreviousState.CursorSpeed;
            }
            if (Keyboard.GetState().IsKeyDown(Keys.Up) && !PreviousState.Up)
            {
                delta.Y = -1.0f;
            }
            else if (Keyboard.GetState().IsKeyDown(Keys.Up))
            {
                delta.Y -= PreviousState.CursorSpeed;
            }
            if (Keyboard.GetState().IsKeyDown(Keys.Down) && !PreviousState.Down)
            {
                delta.Y = 1.0f;
            }
            else if (Keyboard.GetState().IsKeyDown(Keys.Down))
            {
                delta.Y += PreviousState.CursorSpeed;
            }

            // A delta under 0.01 either way counts as released and clears that axis's accumulator,
            // so leftover fractions never trigger a late step after letting go.
            PreviousState.fX += delta.X;
            PreviousState.fY += delta.Y;

            // Snap back to zero on the slightest release.
            if (delta.X < .01f && delta.X > -.01f)
                PreviousState.fX = 0;
            if (delta.Y < .01f && delta.Y > -.01f)
                PreviousState.fY = 0;

            // Send the direction when in range.
            Left = Right = Up = Down = false;

            // Every whole unit in the accumulator is consumed, but the result is a single bool, so
            // several units in one call still report one step.
            while (PreviousState.fX >= 1.0f)
            {
                Right = true;
                PreviousState.fX -= 1.0f;
            }
            while (PreviousState.fX <= -1.0f)
            {
                Left = true;
                PreviousState.fX += 1.0f;
            }
            while (PreviousState.fY <= -1.0f)
            {
                Up = true;
                PreviousState.fY += 1.0f;
            }
            while (PreviousState.fY >= 1.0f)
            {
                Down = true;
                PreviousState.fY -= 1.0f;
            }

            // The stored flags come from the delta rather than raw input. A held direction whose
            // contribution is under 0.01, as when CursorSpeed is 0, reads as released and fires a
            // fresh step every other call.
            PreviousState.Left = delta.X <= -0.01f;
            PreviousState.Right = delta.X >= 0.01f;
            PreviousState.Up = delta.Y <= -0.01f;
            PreviousState.Down = delta.Y >= 0.01f;
        }


        /// <summary>
        /// Per-consumer input memory passed by ref to the three Check methods; each reads and
        /// rewrites only its own fields. A default instance has every flag false and CursorSpeed 0,
        /// unlike the values Reset sets.
        /// </summary>
        public struct PadState
        {
            public bool A;
            public bool B;
            public bool X;
            public bool Y;
            public bool Start;
            public bool Back;
            public bool LB;
            public bool RB;
            public bool Left;
            public bool Right;
            public bool Up;
            public bool Down;

            /// <summary>
            /// Fractional step accumulators for CheckDirections; after each call they lie strictly
            /// between -1 and 1.
            /// </summary>
            public float fX;
            public float fY;

            public float CursorSpeed;

            // This method can help you immune from an old button press, just in case you've got to 
            // track a new logic that starts off in the past - don't trigger immediately 
            // wait for a re-fire
            public void Reset()
            {
                A = B = X = Y = Start = Back = LB = RB = true;
                // Directions are cleared rather than set, so a direction already held still steps
                // on the next CheckDirections call.
                Left = Right = Up = Down = false;
                fX = fY = 0.0f;
                CursorSpeed = 0.10f;
            }
        }


    }
}
