// Stand-in for XNA 3.1's Microsoft.Xna.Framework.GameTime: the loop steps it by a fixed 1/60 s, and real
// time follows game time.
using System;

namespace Microsoft.Xna.Framework
{
    public class GameTime
    {
        private TimeSpan m_TotalRealTime;
        private TimeSpan m_ElapsedRealTime;
        private TimeSpan m_TotalGameTime;
        private TimeSpan m_ElapsedGameTime;
        private bool m_IsRunningSlowly;

        public GameTime()
        {
        }

        public GameTime(TimeSpan totalRealTime, TimeSpan elapsedRealTime, TimeSpan totalGameTime, TimeSpan elapsedGameTime)
            : this(totalRealTime, elapsedRealTime, totalGameTime, elapsedGameTime, false)
        {
        }

        public GameTime(TimeSpan totalRealTime, TimeSpan elapsedRealTime, TimeSpan totalGameTime, TimeSpan elapsedGameTime, bool isRunningSlowly)
        {
            m_TotalRealTime = totalRealTime;
            m_ElapsedRealTime = elapsedRealTime;
            m_TotalGameTime = totalGameTime;
            m_ElapsedGameTime = elapsedGameTime;
            m_IsRunningSlowly = isRunningSlowly;
        }

        public TimeSpan TotalRealTime { get { return m_TotalRealTime; } }
        public TimeSpan ElapsedRealTime { get { return m_ElapsedRealTime; } }
        public TimeSpan TotalGameTime { get { return m_TotalGameTime; } }
        public TimeSpan ElapsedGameTime { get { return m_ElapsedGameTime; } }
        public bool IsRunningSlowly { get { return m_IsRunningSlowly; } }

        /// <summary>
        /// Moves game and real time on by one step (called by Game once per frame).
        /// </summary>
        internal void Advance(TimeSpan step)
        {
            m_ElapsedGameTime = step;
            m_TotalGameTime += step;
            m_ElapsedRealTime = step;
            m_TotalRealTime += step;
        }
    }
}
