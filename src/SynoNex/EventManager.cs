/*
 * Shows the summary card for the event queue and leaves it on input. Update watches for a fresh A,
 * B, Start or Back press on any pad or the keyboard. On such a press it clears the queue and sets
 * DHICompany's state to winner, loser or notepad, testing HasWon before HasLost. Draw loads the
 * Summary texture on first use, draws the card and heading, then each queued message one
 * EventSpacing below the last.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace SynoNex
{
    public class EventManager
    {
        public Texture2D Card;
        /// <summary>
        /// Kept across frames so that only presses begun since the last Update count; as a default
        /// struct it starts all false, so a button already held on the first Update counts as new.
        /// </summary>
        public TalmeLix.Utilities.PadState PreviousState;

        public void Update(GameTime time)
        {
            bool A = false, B = false, X = false, Y = false, Start = false, Back = false, LB = false, RB = false;

            TalmeLix.Utilities.CheckButtons(0, out A, out B, out X, out Y, ref PreviousState);
            TalmeLix.Utilities.CheckExtraButtons(0, out Start, out Back, out LB, out RB, ref PreviousState);            

            if (A || B || Start || Back)
            {
                DHICompany.Get().EventQueue.Clear();

                if (DHICompany.Get().HasWon())
                {
                    DHICompany.Get().State = DHICompany.States.STATE_WINNER;
                }
                else if (DHICompany.Get().HasLost())
                {
                    DHICompany.Get().State = DHICompany.States.STATE_LOSER;
                }
                else
                {
                    DHICompany.Get().State = DHICompany.States.STATE_NOTEPAD;
                }
            }
        }

        public void Draw(GameTime time)
        {
            if (Card == null)
            {
                Card = BuilderGame.Cont.Load<Texture2D>("Summary");
            }

            Vector2 drawLoc;
            drawLoc.X = DHICompany.SummaryOffsetX;
            drawLoc.Y = DHICompany.SummaryOffsetY;

            BuilderGame.Batch.Begin();
            BuilderGame.Batch.Draw(Card, drawLoc, Color.White);

            // String
            drawLoc.X += 8.0f;
            drawLoc.Y += 8.0f;
            BuilderGame.Batch.DrawString(DHICompany.Get().LargeFont, "Summary Report:", drawLoc, Color.DarkBlue);
            

            // When there are no events to specified, insert a place-holder
            if (DHICompany.Get().EventQueue.Count == 0)
            {
                // The placeholder is stored in the queue rather than only drawn, so later frames
                // see a non-empty queue and draw it without adding another until Update clears the
                // queue.
                DHIEvent emptyEvent = new DHIEvent();
                emptyEvent.Message = "Nothing particularly interesting happened this month";
                DHICompany.Get().EventQueue.Add(emptyEvent);
            }

            BuilderGame.Batch.End();

            // Strings
            drawLoc.X += DHICompany.EventOffsetX;
            drawLoc.Y += DHICompany.EventOffsetY;
            
            foreach( DHIEvent anEvent in DHICompany.Get().EventQueue)
            {
                DHICompany.Get().DrawStringWithTokens(anEvent.Message, drawLoc, Color.DarkBlue);
                drawLoc.Y += DHICompany.EventSpacing;
            }
        }
    }
}
