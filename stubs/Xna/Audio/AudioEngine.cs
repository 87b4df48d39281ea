// Stand-in for XNA 3.1's Microsoft.Xna.Framework.Audio.AudioEngine: checks that the settings file exists
// and does nothing else.
using System;

namespace Microsoft.Xna.Framework.Audio
{
    public class AudioEngine : IDisposable
    {
        public AudioEngine(string settingsFile)
        {
            AudioFile.Check(settingsFile);
        }

        public void Update()
        {
        }

        public void Dispose()
        {
        }
    }
}
