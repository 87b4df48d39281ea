// Stand-in for XNA 3.1's Microsoft.Xna.Framework.Audio.WaveBank: checks that the bank file exists and
// holds no waves.
using System;

namespace Microsoft.Xna.Framework.Audio
{
    public class WaveBank : IDisposable
    {
        public WaveBank(AudioEngine audioEngine, string nonStreamingWaveBankFilename)
        {
            if (audioEngine == null)
            {
                throw new ArgumentNullException("audioEngine");
            }
            AudioFile.Check(nonStreamingWaveBankFilename);
        }

        public void Dispose()
        {
        }
    }
}
