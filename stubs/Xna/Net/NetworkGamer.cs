// Stand-in for XNA 3.1's Microsoft.Xna.Framework.Net.NetworkGamer: one view's gamer of a session; a remote
// one stands for a local gamer of another view.
using Microsoft.Xna.Framework.GamerServices;

namespace Microsoft.Xna.Framework.Net
{
    public class NetworkGamer : Gamer
    {
        private readonly NetworkSession m_Session;
        private LocalNetworkGamer m_Origin;

        internal NetworkGamer(NetworkSession session, LocalNetworkGamer origin)
            : this(session, origin.Gamertag)
        {
            m_Origin = origin;
        }

        internal NetworkGamer(NetworkSession session, string gamertag)
            : base(gamertag)
        {
            m_Session = session;
        }

        /// <summary>
        /// The local gamer, on its own view, that this gamer stands for.
        /// </summary>
        internal LocalNetworkGamer Origin
        {
            get { return m_Origin; }
            set { m_Origin = value; }
        }

        internal NetworkSession Session { get { return m_Session; } }

        public bool IsLocal { get { return m_Origin == this; } }

        public bool IsReady { get { lock (SharedSession.Lock) { return m_Origin.Ready; } } }

        /// <summary>
        /// No headset: the stand-in has no voice.
        /// </summary>
        public bool HasVoice { get { return false; } }
    }
}
