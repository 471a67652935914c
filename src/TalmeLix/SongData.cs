using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;

namespace TalmeLix
{
    // Class to store song data
    class SongData
    {
        public string Name;
        public List<string> Cues;

        public int LoopIndex;
        public int Progress;

        public SongData()
        {
        }
    }

    class RandomSongData
    {
        public string Name;
        public List<string> SectionNames;

        /// <summary>
        /// Starts at -1, which is no valid list index, so no section counts as current until set.
        /// </summary>
        public int CurrentIndex = -1;
        public int NextIndex;
        public bool Transitioning; // To let us play out the end
    }
}
