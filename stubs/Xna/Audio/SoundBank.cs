// Stand-in for XNA 3.1's Microsoft.Xna.Framework.Audio.SoundBank: checks that the bank file exists; every
// cue name is found and gives a silent Cue.
using System;

namespace Microsoft.Xna.Framework.Audio
{
    public class SoundBank : IDisposable
    {
        public SoundBank(AudioEngine audioEngine, string filename)
        {
            if (audioEngine == null)
            {
                throw new ArgumentNullException("audioEngine");
            }
            AudioFile.Check(filename);
        }

        public Cue GetCue(string name)
        {
            return new Cue(name);
        }

        /// <summary>
        /// Plays a cue that the caller cannot stop.
        /// </summary>
        public void PlayCue(string name)
        {
            new Cue(name).Play();
        }

        public void Dispose()
        {
        }
    }
}
