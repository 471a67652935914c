// A stand-in for Microsoft XNA Framework 3.1 (Microsoft.Xna.Framework.Content, Storage,
// Audio, GamerServices and Media): assets are read from plain files, sounds are printed.
using System;
using System.Globalization;
using System.IO;
using System.Xml;

namespace Microsoft.Xna.Framework.Content
{
    public class ContentManager
    {
        public string RootDirectory { get; set; }

        // A Texture2D is asset.png, a SpriteFont is asset.spritefont (a font description).
        public T Load<T>(string assetName)
        {
            string path = Path.Combine(RootDirectory ?? "", assetName);
            if (typeof(T) == typeof(Graphics.SpriteFont))
            {
                XmlDocument description = new XmlDocument();
                description.Load(Find(path + ".spritefont", assetName));
                string size = description.GetElementsByTagName("Size")[0].InnerText;
                return (T)(object)new Graphics.SpriteFont(float.Parse(size, CultureInfo.InvariantCulture));
            }
            byte[] header = new byte[24];
            using (FileStream png = File.OpenRead(Find(path + ".png", assetName)))
            {
                png.Read(header, 0, header.Length);
            }
            Graphics.Texture2D texture = new Graphics.Texture2D(null, BigEndian(header, 16), BigEndian(header, 20));
            texture.Name = assetName;
            return (T)(object)texture;
        }

        static int BigEndian(byte[] data, int offset)
        {
            return (data[offset] << 24) | (data[offset + 1] << 16) | (data[offset + 2] << 8) | data[offset + 3];
        }

        // '\' in a path is a separator here too; a missing file fails with its name.
        internal static string Find(string path, string assetName)
        {
            path = path.Replace('\\', Path.DirectorySeparatorChar);
            if (!File.Exists(path))
            {
                throw new FileNotFoundException("Error loading \"" + assetName + "\". File not found.", path);
            }
            return path;
        }
    }
}

namespace Microsoft.Xna.Framework.Storage
{
    public class StorageContainer
    {
        // The running program's folder.
        public static string TitleLocation
        {
            get { return AppDomain.CurrentDomain.BaseDirectory; }
        }
    }
}

namespace Microsoft.Xna.Framework.Audio
{
    using Microsoft.Xna.Framework.Content;

    public enum AudioStopOptions { AsAuthored, Immediate }

    public class AudioEngine
    {
        public AudioEngine(string settingsFile)
        {
            ContentManager.Find(settingsFile, settingsFile);
        }

        /// <summary>
        /// Empty in this stub. In XNA, AudioEngine.Update advances the cues that are playing.
        /// </summary>
        public void Update() { }
    }

    public class WaveBank
    {
        public WaveBank(AudioEngine audioEngine, string nonStreamingWaveBankFilename)
        {
            ContentManager.Find(nonStreamingWaveBankFilename, nonStreamingWaveBankFilename);
        }
    }

    public class SoundBank
    {
        public SoundBank(AudioEngine audioEngine, string filename)
        {
            ContentManager.Find(filename, filename);
        }

        /// <summary>
        /// Any name gives a cue in this stub, unlike XNA, which throws for a name the bank does not
        /// hold.
        /// </summary>
        public Cue GetCue(string name)
        {
            return new Cue(name);
        }
    }

    // A cue is printed when it plays, and stays playing until it is stopped.
    public class Cue
    {
        readonly string name;

        internal Cue(string name)
        {
            this.name = name;
        }

        public bool IsStopped { get; private set; }

        public void Play()
        {
            Console.WriteLine("sound: " + name);
        }

        public void Stop(AudioStopOptions options)
        {
            IsStopped = true;
        }

        public void Dispose() { }
    }
}

// XNA 3.1's namespaces that the game names in its usings; nothing in them is called.
namespace Microsoft.Xna.Framework.GamerServices
{
    public static class Guide { }
}

namespace Microsoft.Xna.Framework.Media
{
    public static class MediaPlayer { }
}
