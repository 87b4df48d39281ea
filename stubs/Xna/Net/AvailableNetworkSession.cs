// Stand-in for XNA 3.1's Microsoft.Xna.Framework.Net.AvailableNetworkSession: an open session of this
// process, as found by NetworkSession.Find.
using System.Collections.Generic;
using Microsoft.Xna.Framework.GamerServices;

namespace Microsoft.Xna.Framework.Net
{
    public sealed class AvailableNetworkSession
    {
        private readonly SharedSession m_Shared;
        private readonly List<SignedInGamer> m_LocalGamers;

        internal AvailableNetworkSession(SharedSession shared, List<SignedInGamer> localGamers)
        {
            m_Shared = shared;
            m_LocalGamers = localGamers;
        }

        public int OpenPublicGamerSlots
        {
            get { lock (SharedSession.Lock) { return m_Shared.OpenPublicGamerSlots; } }
        }

        internal SharedSession Shared { get { return m_Shared; } }

        /// <summary>
        /// The gamers given to Find, who join with Join.
        /// </summary>
        internal List<SignedInGamer> LocalGamers { get { return m_LocalGamers; } }
    }
}
