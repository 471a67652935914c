using System.Collections.Generic;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace TalmeLix
{
    public class ResourceCollector
    {
        static private ResourceCollector Self;
        private Dictionary<string, Texture2D> TexData;

        public static ResourceCollector Get()
        {
            if (Self == null)
            {
                Self = new ResourceCollector();
            }
            return Self;
        }

        private ResourceCollector()
        {
            
        }

        public Texture2D GetTexture(string contentName)
        {
            return null;
        }

        public Texture2D GetTextureFromFile(string filename)
        {
            return null;
        }

        public bool IsTextureLoaded(string resourceName)
        {
            return false;
        }
    }
}
