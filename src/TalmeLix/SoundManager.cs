/*
 * Plays sound effects and music through an XNA audio engine and its wave and sound banks, as a
 * singleton that is created on the first call to Get. Music is either a fixed song, which is an
 * ordered list of cue names with a loop point, or a random song, whose sections are joined by
 * transition cues. Both kinds are read from XML by LoadMusic. PlayMusic selects a song, and
 * Update, called once per cycle, plays the next cue whenever the current music cue has stopped.
 * Playback, music selection and music advancing are skipped while the "SoundEnabled" flag from
 * DataCollector is false.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework;
using System.Xml;

namespace TalmeLix
{
    /// <summary>
    /// A singleton class that will play sounds. Obtain it through Get, and call Update once per update cycle
    /// </summary>
    class SoundManager
    {
        /// <summary>
        /// A singleton variable
        /// </summary>
        static SoundManager Self;
        /// <summary>
        /// The sound engine
        /// </summary>
        AudioEngine Engine;
        /// <summary>
        /// The wave bank of sound effects
        /// </summary>
        WaveBank Waves;
        /// <summary>
        /// The wave bank of music
        /// </summary>
        WaveBank MusicWaves;
        /// <summary>
        /// The ssound bank of sound effects
        /// </summary>
        SoundBank Sounds;
        /// <summary>
        /// the sound bank of music 
        /// </summary>
        SoundBank MusicSounds;

        /// <summary>
        /// The list of songs
        /// </summary>
        List<SongData> Songs;
        /// <summary>
        /// The list of random songs
        /// </summary>
        List<RandomSongData> RandomSongs;

        /// <summary>
        /// The current song
        /// </summary>
        SongData CurrentSong;
        /// <summary>
        /// The current random song
        /// </summary>
        RandomSongData RandomSong;

        /// <summary>
        /// The current cue
        /// </summary>
        Cue CurrentMusicCue;
        /// <summary>
        /// The sound effect cues that were played, by name, so that they can be stopped
        /// </summary>
        Dictionary<string, Cue> SoundCues;

        /// <summary>
        /// The random number generator
        /// </summary>
        Random Randomizer;


        /// <summary>
        /// The initialize function that sets up both the sound banks and wave banks
        /// </summary>
        private SoundManager()
        {
            // The engine is created first because every wave bank and sound bank is constructed
            // against it.
            Engine = new AudioEngine("Content\\Audio\\DHISoundProject.xgs");
            Waves = new WaveBank(Engine, "Content\\Audio\\Wave Bank.xwb");
            Sounds = new SoundBank(Engine, "Content\\Audio\\Sound Bank.xsb");

            // Music has its own banks, so music cues are always fetched from MusicSounds and
            // effects from Sounds.
            MusicWaves = new WaveBank(Engine, "Content\\Audio\\Music Bank.xwb");
            MusicSounds = new SoundBank(Engine, "Content\\Audio\\Music Bank.xsb");
            Songs = new List<SongData>();
            RandomSongs = new List<RandomSongData>();
            SoundCues = new Dictionary<string, Cue>();
            Randomizer = new Random();
        }

       
        /// <summary>
        /// Returns a singleton class that is referenced by all other files wanting a sound manager class
        /// </summary>
        public static SoundManager Get()
        {
            // The first call loads every audio file; later calls return the same instance.
            if (Self == null)
            {
                Self = new SoundManager();
            }
            return Self;
        }

        /// <summary>
        /// Must be called once per update cycle in order to update cues that are playing
        /// </summary>
        public void Update(GameTime time)
        {
            // While SoundEnabled is false, neither the engine nor the music state advances; cue
            // selection resumes on the first Update after it is true again.
            if (DataCollector.Get().GetBool("SoundEnabled"))
            {
                Engine.Update();
                if (CurrentSong != null)
                {
                    // A new cue starts only after the previous one has stopped, so each cue plays
                    // to its end. A null cue counts as stopped, so the next Update moves on to the
                    // following index.
                    if (CurrentMusicCue == null || CurrentMusicCue.IsStopped)
                    {
                        // Progress is incremented before the lookup, so the cue at index 0 that
                        // PlayMusic started is followed by index 1.
                        CurrentSong.Progress++;
                        // Wraps to the loop point. For example, with 4 cues and LoopIndex 1,
                        // Progress goes from 3 to 4 and is reset to 1, so cue 0 plays once and
                        // cues 1 to 3 repeat.
                        if (CurrentSong.Progress >= CurrentSong.Cues.Count)
                        {
                            CurrentSong.Progress = CurrentSong.LoopIndex;
                        }
                        CurrentMusicCue = MusicSounds.GetCue(CurrentSong.Cues[CurrentSong.Progress]);
                        if (CurrentMusicCue != null)
                        {
                            CurrentMusicCue.Play();
                        }
                    }
                }
                else if (RandomSong != null)
                {
                    // Random songs step through a small state machine. CurrentIndex -1 means not
                    // yet started, and Transitioning is true when the last cue was an intro or a
                    // transition, so a section's main cue comes next.
                    if (CurrentMusicCue == null || CurrentMusicCue.IsStopped)
                    {
                        if (!RandomSong.Transitioning && RandomSong.CurrentIndex != -1)
                        {
                            // After a main cue ends, a random next section is chosen, which may be
                            // the same one, and the cue first_into_second is played. For example,
                            // with sections "A" and "B", current 0 and next 1, the cue is
                            // "A_into_B".
                            string first = RandomSong.SectionNames[RandomSong.CurrentIndex];
                            RandomSong.NextIndex = Randomizer.Next(0, RandomSong.SectionNames.Count);
                            string second = RandomSong.SectionNames[RandomSong.NextIndex];
                            string cueName = first + "_into_" + second;
                            CurrentMusicCue = MusicSounds.GetCue(cueName);
                            if (CurrentMusicCue != null)
                            {
                                CurrentMusicCue.Play();
                            }
                            RandomSong.Transitioning = true;
                        }
                        else
                        {
                            if (RandomSong.CurrentIndex != -1)
                            {
                                // After an intro or a transition, the section chosen earlier
                                // becomes current and its "_main" cue plays.
                                RandomSong.CurrentIndex = RandomSong.NextIndex;
                                string cueName = RandomSong.SectionNames[RandomSong.CurrentIndex];
                                cueName += "_main";
                                CurrentMusicCue = MusicSounds.GetCue(cueName);
                                if (CurrentMusicCue != null)
                                {
                                    CurrentMusicCue.Play();
                                }
                                RandomSong.Transitioning = false;
                            }
                            else
                            {
                                // On the first start, a random section is chosen and its "_intro"
                                // cue plays. Transitioning is set to true so that the same
                                // section's main cue follows.
                                RandomSong.NextIndex = Randomizer.Next(0, RandomSong.SectionNames.Count);
                                RandomSong.CurrentIndex = RandomSong.NextIndex;
                                string cueName = RandomSong.SectionNames[RandomSong.NextIndex];
                                cueName += "_intro";
                                CurrentMusicCue = MusicSounds.GetCue(cueName);
                                if (CurrentMusicCue != null)
                                {
                                    CurrentMusicCue.Play();
                                }
                                RandomSong.Transitioning = true;
                            }
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Plays a sound at the current volume
        /// </summary>
        /// <param name="sound">The string path to the sound effect</param>
        public void PlaySound(string sound)
        {
            if (DataCollector.Get().GetBool("SoundEnabled"))
            {
                // Each call fetches a new cue and stores it under its name, replacing any earlier
                // entry, so StopSound reaches only the most recent cue played under that name.
                Cue cue = Sounds.GetCue(sound);
                cue.Play();
                SoundCues[sound] = cue;
            }
        }

        public void StopSound(string sound)
        {
            Cue cue;
            // Unknown names do nothing. A stopped cue is disposed and removed, so a second
            // StopSound with the same name also does nothing.
            if (SoundCues.TryGetValue(sound, out cue))
            {
                cue.Stop(AudioStopOptions.AsAuthored);
                cue.Dispose();
                SoundCues.Remove(sound);
            }
        }

        public void PlayMusic(string songName)
        {
            // The request is dropped, not remembered, so turning sound on later does not start
            // this song.
            if (!DataCollector.Get().GetBool("SoundEnabled"))
            {
                return;
            }
            // Fixed songs are searched before random songs and the loop returns on the first
            // match, so a fixed song wins over a random song with the same name. Its first cue
            // starts at once instead of waiting for Update.
            foreach (SongData data in Songs)
            {
                if (data.Name == songName)
                {
                    if (CurrentMusicCue != null)
                    {
                        CurrentMusicCue.Stop(AudioStopOptions.AsAuthored);
                    }
                    // RandomSong is not cleared here, but Update checks CurrentSong first, so the
                    // fixed song takes over.
                    CurrentSong = data;
                    CurrentSong.Progress = 0;
                    CurrentMusicCue = MusicSounds.GetCue(data.Cues[CurrentSong.Progress]);
                    if (CurrentMusicCue != null)
                    {
                        CurrentMusicCue.Play();
                    }                   
                    return;
                }
            }
            // There is no return in this loop, so if several random songs share the name, the last
            // match is used.
            foreach (RandomSongData data in RandomSongs)
            {
                if (data.Name == songName)
                {
                    // Nothing plays at once. StopMusic clears the fixed song, and a later Update
                    // starts the random song after the stopped cue reports IsStopped.
                    StopMusic();
                    RandomSong = data;
                }
            }
        }

        public void StopMusic()
        {
            // CurrentMusicCue is stopped but kept, so Update sees it as stopped and can start the
            // next selected song.
            if (CurrentMusicCue != null)
            {
                CurrentMusicCue.Stop(AudioStopOptions.AsAuthored);
            }
            CurrentSong = null;
            if (RandomSong != null)
            {
                // Resetting CurrentIndex to -1 makes this random song begin again from an intro
                // the next time it is selected.
                RandomSong.CurrentIndex = -1;
            }
            RandomSong = null;
        }

        /// <summary>
        /// Elements are read in document order. LoopStart, Section and RandomSegment attach to the
        /// most recently read Song or RandomSong, not to their parent element. Each call appends to
        /// the lists, so loading a file twice adds duplicate songs.
        /// </summary>
        public void LoadMusic(string filename)
        {
            XmlTextReader reader = new XmlTextReader(filename);
            // With no resolver, the reader does not fetch external resources such as DTDs.
            reader.XmlResolver = null;
            SongData currentSong = null;
            RandomSongData currentRandomSong = null;
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    if (reader.Name == "Song")
                    {
                        currentSong = new SongData();
                        currentSong.Cues = new List<string>();
                        while (reader.MoveToNextAttribute())
                        {
                            if (reader.Name == "Name")
                            {
                                currentSong.Name = reader.Value;
                            }
                        }
                        Songs.Add(currentSong);
                    }
                    else if (reader.Name == "LoopStart" && currentSong !=null)
                    {
                        // Records the number of cues seen so far, so the next Section becomes the
                        // loop target. For example, after two Sections, LoopIndex is 2.
                        currentSong.LoopIndex = currentSong.Cues.Count;
                    }
                    else if (reader.Name == "Section" && currentSong != null)
                    {
                        // Only the Cue attribute is used, so a Section without one adds nothing.
                        while (reader.MoveToNextAttribute())
                        {
                            if (reader.Name == "Cue")
                            {
                                currentSong.Cues.Add(reader.Value);
                            }
                        }
                    }
                    else if(reader.Name == "RandomSong")
                    {
                        currentRandomSong = new RandomSongData();
                        currentRandomSong.SectionNames = new List<string>();
                        while (reader.MoveToNextAttribute())
                        {
                            if (reader.Name == "Name")
                            {
                                currentRandomSong.Name = reader.Value;
                            }
                        }
                        RandomSongs.Add(currentRandomSong);
                    }
                    else if (reader.Name == "RandomSegment" && currentRandomSong != null)
                    {
                        // Each RandomSegment's Name is the base for its "_intro", "_main" and
                        // "_into_" cue names in Update.
                        while (reader.MoveToNextAttribute())
                        {
                            if (reader.Name == "Name")
                            {
                                currentRandomSong.SectionNames.Add(reader.Value);
                            }
                        }
                    }
                }
            }
            reader.Close();
        }
    }
}
