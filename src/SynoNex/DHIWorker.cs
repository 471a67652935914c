/*
 * Base worker type. Working adds its Work to a project's Progress, and hiring or firing shifts the
 * company's Upkeep by the worker's own Upkeep. Subclasses override these hooks and Draw to add
 * side effects and a sprite.
 */
using System;
using System.Reflection;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using TalmeLix;

namespace SynoNex
{
    public class DHIWorker
    {
        public int Upkeep;
        public int Work;

        public Vector2 Pos;

        /// <summary>
        /// Scans every type in the executing assembly and instantiates the first class whose full
        /// name ends in a dot plus the given name, using its parameterless constructor. Returns
        /// null when nothing matches.
        /// </summary>
        public static DHIWorker GetWorker(string workerType)
        {
            foreach (Type t in Assembly.GetExecutingAssembly().GetTypes())
            {
                if (t.IsClass && t.FullName.EndsWith("." + workerType))
                {
                    return (DHIWorker)Activator.CreateInstance(t);
                }
            }
            return null;
        }

        public virtual void Hire()
        {
            DHICompany.Get().Upkeep -= this.Upkeep;
        }

        /// <summary>
        /// Exactly reverses Hire, so a hire followed by a fire leaves company Upkeep unchanged.
        /// </summary>
        public virtual void Fire()
        {
            DHICompany.Get().Upkeep += this.Upkeep;
        }

        public virtual void DoWork(DHIProject project)
        {
            project.Progress += this.Work;
        }

        public virtual void Draw(GameTime time)
        {
        }
    }
}
