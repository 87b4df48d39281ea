// Stand-in for XNA 3.1's Microsoft.Xna.Framework.Net event arguments: GamerJoinedEventArgs,
// NetworkSessionEndedEventArgs and InviteAcceptedEventArgs.
using System;
using Microsoft.Xna.Framework.GamerServices;

namespace Microsoft.Xna.Framework.Net
{
    public class GamerJoinedEventArgs : EventArgs
    {
        private readonly NetworkGamer m_Gamer;

        public GamerJoinedEventArgs(NetworkGamer gamer)
        {
            m_Gamer = gamer;
        }

        public NetworkGamer Gamer { get { return m_Gamer; } }
    }

    public class NetworkSessionEndedEventArgs : EventArgs
    {
        private readonly NetworkSessionEndReason m_EndReason;

        public NetworkSessionEndedEventArgs(NetworkSessionEndReason endReason)
        {
            m_EndReason = endReason;
        }

        public NetworkSessionEndReason EndReason { get { return m_EndReason; } }
    }

    public class InviteAcceptedEventArgs : EventArgs
    {
        private readonly SignedInGamer m_Gamer;

        public InviteAcceptedEventArgs(SignedInGamer gamer)
        {
            m_Gamer = gamer;
        }

        public SignedInGamer Gamer { get { return m_Gamer; } }
    }
}
