/*
 * Carries one message string for the event queue: Execute never asks for focus, Update reports the
 * event finished at once, and Draw draws nothing, so an event only supplies its text.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace SynoNex
{
    public class DHIEvent
    {        
        public string Message;

        public DHIEvent()
        {
        }

        public DHIEvent(string message)
        {
            Message = message;
        }

        public void Execute(out bool takeFocus)
        {
            takeFocus = false;
        }

        public void Update(GameTime time, out bool done)
        {
            done = true;
        }

        public void Draw(GameTime time)
        {
        }
    }
}
