// Stand-in for XNA 3.1's Microsoft.Xna.Framework.Audio.Cue: no sound, one line on standard output for
// each play (`audio: play <cue>`) and stop (`audio: stop <cue>`).
using System;

namespace Microsoft.Xna.Framework.Audio
{
    public class Cue : IDisposable
    {
        private readonly string m_Name;
        private readonly object m_Lock = new object();
        private bool m_Playing;
        private bool m_Stopped;

        internal Cue(string name)
        {
            m_Name = name;
        }

        public string Name { get { return m_Name; } }

        /// <summary>
        /// True from Play until Stop.
        /// </summary>
        public bool IsPlaying { get { lock (m_Lock) { return m_Playing; } } }

        /// <summary>
        /// True once a played cue has been stopped.
        /// </summary>
        public bool IsStopped { get { lock (m_Lock) { return m_Stopped; } } }

        public void Play()
        {
            lock (m_Lock)
            {
                m_Playing = true;
                m_Stopped = false;
            }
            Console.WriteLine("audio: play " + m_Name);
        }

        public void Stop(AudioStopOptions options)
        {
            lock (m_Lock)
            {
                if (!m_Playing)
                {
                    return;
                }
                m_Playing = false;
                m_Stopped = true;
            }
            Console.WriteLine("audio: stop " + m_Name);
        }

        /// <summary>
        /// Disposing a playing cue stops it, as XNA does.
        /// </summary>
        public void Dispose()
        {
            Stop(AudioStopOptions.Immediate);
        }
    }
}
