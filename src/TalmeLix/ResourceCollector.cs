/*
 * Keeps one shared cache of textures keyed by name and loads each only on its first request:
 * GetTexture goes through the ContentManager and GetTextureFromFile through
 * Utilities.BitmapToTex2D. LoadContent must run before either loader to supply the content manager
 * and device. Both loaders share one dictionary, so a content name equal to a file name returns
 * whichever texture was cached first.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace TalmeLix
{
    public class ResourceCollector
    {
        static private ResourceCollector Self;
        private Dictionary<string, Texture2D> TexData;
        private ContentManager Content;
        private GraphicsDevice Device;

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
            TexData = new Dictionary<string, Texture2D>();
        }

        public void LoadContent(ContentManager content, GraphicsDevice device)
        {
            Content = content;
            Device = device;
        }

        public Texture2D GetTexture(string contentName)
        {
            if (!IsTextureLoaded(contentName))
            {
                // If Load throws, nothing is stored, and the next call tries again.
                TexData[contentName] = Content.Load<Texture2D>(contentName);
            }
            return TexData[contentName];
        }

        public Texture2D GetTextureFromFile(string filename)
        {
            if (!IsTextureLoaded(filename))
            {
                TexData[filename] = Utilities.BitmapToTex2D(filename, Device);
            }
            return TexData[filename];
        }

        public bool IsTextureLoaded(string resourceName)
        {
            return TexData.ContainsKey(resourceName);
        }
    }
}
