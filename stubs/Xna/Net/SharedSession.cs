// Stand-in for XNA 3.1's Microsoft.Xna.Framework.Net sessions: what the views of one in-process session
// share (no server holds it).
using System;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Net
{
    internal sealed class SharedSession
    {
        /// <summary>
        /// Guards every session of the process, their gamers and their packets.
        /// </summary>
        internal static readonly object Lock = new object();

        /// <summary>
        /// The sessions that Find can see: created and not yet ended by their host.
        /// </summary>
        internal static readonly List<SharedSession> Open = new List<SharedSession>();

        internal readonly NetworkSessionType Type;
        internal readonly int MaxGamers;
        internal readonly int PrivateGamerSlots;
        internal readonly List<NetworkSession> Peers = new List<NetworkSession>();
        internal NetworkSessionState State = NetworkSessionState.Lobby;

        internal SharedSession(NetworkSessionType type, int maxGamers, int privateGamerSlots)
        {
            Type = type;
            MaxGamers = maxGamers;
            PrivateGamerSlots = privateGamerSlots;
        }

        /// <summary>
        /// The creator's gamers fill the private slots first; the public slots take the rest.
        /// </summary>
        internal int OpenPublicGamerSlots
        {
            get
            {
                int count = 0;
                foreach (NetworkSession peer in Peers)
                {
                    count += peer.LocalGamers.Count;
                }
                return Math.Max(0, Math.Min(MaxGamers - PrivateGamerSlots, MaxGamers - count));
            }
        }
    }
}
