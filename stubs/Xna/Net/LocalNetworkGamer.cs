// Stand-in for XNA 3.1's Microsoft.Xna.Framework.Net.LocalNetworkGamer: packets sent go to the other
// gamers of the session in this process; voice does nothing.
using System.Collections.Generic;
using Microsoft.Xna.Framework.GamerServices;

namespace Microsoft.Xna.Framework.Net
{
    public sealed class LocalNetworkGamer : NetworkGamer
    {
        private readonly Queue<ReceivedPacket> m_Inbox = new Queue<ReceivedPacket>();

        internal LocalNetworkGamer(NetworkSession session, SignedInGamer gamer)
            : base(session, gamer.Gamertag)
        {
            Origin = this;
        }

        internal bool Ready;

        public new bool IsReady
        {
            get { lock (SharedSession.Lock) { return Ready; } }
            set { lock (SharedSession.Lock) { Ready = value; } }
        }

        public bool IsDataAvailable { get { lock (SharedSession.Lock) { return m_Inbox.Count > 0; } } }

        /// <summary>
        /// Delivers the packet to every other gamer of the session and empties the writer.
        /// </summary>
        public void SendData(PacketWriter data, SendDataOptions options)
        {
            byte[] bytes = data.TakeBytes();
            lock (SharedSession.Lock)
            {
                foreach (NetworkSession peer in Session.Shared.Peers)
                {
                    foreach (LocalNetworkGamer gamer in peer.LocalGamers)
                    {
                        if (gamer != this)
                        {
                            gamer.m_Inbox.Enqueue(new ReceivedPacket(bytes, this));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads the oldest packet into data and gives its sender as seen from this gamer's view
        /// (null when the sender has left). Returns the packet's length, 0 when none is waiting.
        /// </summary>
        public int ReceiveData(PacketReader data, out NetworkGamer sender)
        {
            ReceivedPacket packet;
            lock (SharedSession.Lock)
            {
                if (m_Inbox.Count == 0)
                {
                    sender = null;
                    return 0;
                }
                packet = m_Inbox.Dequeue();
                sender = Session.ViewOf(packet.Sender);
            }
            data.Fill(packet.Data);
            return packet.Data.Length;
        }

        public void EnableSendVoice(NetworkGamer remoteGamer, bool enable)
        {
        }

        private sealed class ReceivedPacket
        {
            internal readonly byte[] Data;
            internal readonly LocalNetworkGamer Sender;

            internal ReceivedPacket(byte[] data, LocalNetworkGamer sender)
            {
                Data = data;
                Sender = sender;
            }
        }
    }
}
