// Stand-in for XNA 3.1's Microsoft.Xna.Framework.Net.NetworkSession: sessions live inside this process, with
// no server. Each NetworkSession object is one machine's view of a session: the creator's is the host's,
// Join gives another view of the same session, and packets and ready flags pass between the views.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.GamerServices;

namespace Microsoft.Xna.Framework.Net
{
    public sealed class NetworkSession : IDisposable
    {
        private readonly SharedSession m_Shared;
        private readonly bool m_IsHost;
        private readonly List<NetworkGamer> m_AllList = new List<NetworkGamer>();
        private readonly List<LocalNetworkGamer> m_LocalList = new List<LocalNetworkGamer>();
        private readonly List<NetworkGamer> m_RemoteList = new List<NetworkGamer>();
        private readonly GamerCollection<NetworkGamer> m_AllGamers;
        private readonly GamerCollection<LocalNetworkGamer> m_LocalGamers;
        private readonly GamerCollection<NetworkGamer> m_RemoteGamers;
        // Gamers whose GamerJoined is raised on the next Update.
        private readonly List<NetworkGamer> m_JoinedPending = new List<NetworkGamer>();
        private bool m_EndedPending;
        private bool m_EndRaised;
        private bool m_Disposed;

        private NetworkSession(SharedSession shared, bool isHost, IEnumerable<SignedInGamer> localGamers)
        {
            m_Shared = shared;
            m_IsHost = isHost;
            m_AllGamers = new GamerCollection<NetworkGamer>(m_AllList);
            m_LocalGamers = new GamerCollection<LocalNetworkGamer>(m_LocalList);
            m_RemoteGamers = new GamerCollection<NetworkGamer>(m_RemoteList);

            if (localGamers == null)
            {
                throw new ArgumentNullException("localGamers");
            }
            List<LocalNetworkGamer> locals = new List<LocalNetworkGamer>();
            foreach (SignedInGamer gamer in localGamers)
            {
                if (gamer == null)
                {
                    throw new ArgumentNullException("localGamers");
                }
                locals.Add(new LocalNetworkGamer(this, gamer));
            }

            lock (SharedSession.Lock)
            {
                // Each view sees the others' gamers as remote ones, and its own as local ones.
                foreach (NetworkSession peer in m_Shared.Peers)
                {
                    foreach (LocalNetworkGamer local in locals)
                    {
                        peer.AddGamer(new NetworkGamer(peer, local));
                    }
                    foreach (LocalNetworkGamer remote in peer.m_LocalList)
                    {
                        AddGamer(new NetworkGamer(this, remote));
                    }
                }
                foreach (LocalNetworkGamer local in locals)
                {
                    AddGamer(local);
                }
                m_Shared.Peers.Add(this);
            }
        }

        /// <summary>
        /// Never raised: the stand-in has no invites.
        /// </summary>
#pragma warning disable 0067
        public static event EventHandler<InviteAcceptedEventArgs> InviteAccepted;
#pragma warning restore 0067

        /// <summary>
        /// Only GamerJoined and SessionEnded are declared here; XNA's GamerLeft, GameStarted,
        /// GameEnded and HostChanged events are absent, so a gamer leaving or a state change raises
        /// nothing in this stub.
        /// </summary>
        public event EventHandler<GamerJoinedEventArgs> GamerJoined;
        public event EventHandler<NetworkSessionEndedEventArgs> SessionEnded;

        public GamerCollection<NetworkGamer> AllGamers { get { return m_AllGamers; } }
        public GamerCollection<LocalNetworkGamer> LocalGamers { get { return m_LocalGamers; } }
        public GamerCollection<NetworkGamer> RemoteGamers { get { return m_RemoteGamers; } }

        public bool IsHost { get { return m_IsHost; } }

        public bool IsEveryoneReady
        {
            get
            {
                lock (SharedSession.Lock)
                {
                    foreach (NetworkGamer gamer in m_AllList)
                    {
                        if (!gamer.IsReady)
                        {
                            return false;
                        }
                    }
                    return true;
                }
            }
        }

        public NetworkSessionState SessionState
        {
            get
            {
                lock (SharedSession.Lock)
                {
                    return m_Disposed ? NetworkSessionState.Ended : m_Shared.State;
                }
            }
        }

        /// <summary>
        /// Opens a session in this process, with this view as its host.
        /// </summary>
        public static NetworkSession Create(NetworkSessionType sessionType, IEnumerable<SignedInGamer> localGamers,
            int maxGamers, int privateGamerSlots, NetworkSessionProperties sessionProperties)
        {
            // No argument checks here: XNA throws ArgumentOutOfRangeException when maxGamers is
            // outside 2 to 31 or privateGamerSlots exceeds it, while this stub accepts any values,
            // including more local gamers than maxGamers.
            lock (SharedSession.Lock)
            {
                SharedSession shared = new SharedSession(sessionType, maxGamers, privateGamerSlots);
                NetworkSession session = new NetworkSession(shared, true, localGamers);
                SharedSession.Open.Add(shared);
                return session;
            }
        }

        /// <summary>
        /// The sessions of this process that are open, of the given type.
        /// </summary>
        public static AvailableNetworkSessionCollection Find(NetworkSessionType sessionType,
            IEnumerable<SignedInGamer> localGamers, NetworkSessionProperties searchProperties)
        {
            // searchProperties is ignored, unlike XNA, which keeps only sessions whose properties
            // match; every open session of the type is listed, even one the caller already belongs
            // to.
            List<SignedInGamer> gamers = new List<SignedInGamer>(localGamers);
            List<AvailableNetworkSession> found = new List<AvailableNetworkSession>();
            lock (SharedSession.Lock)
            {
                foreach (SharedSession shared in SharedSession.Open)
                {
                    if (shared.Type == sessionType)
                    {
                        found.Add(new AvailableNetworkSession(shared, gamers));
                    }
                }
            }
            return new AvailableNetworkSessionCollection(found);
        }

        /// <summary>
        /// Joins with the gamers that were given to Find.
        /// </summary>
        public static NetworkSession Join(AvailableNetworkSession availableSession)
        {
            if (availableSession == null)
            {
                throw new ArgumentNullException("availableSession");
            }
            lock (SharedSession.Lock)
            {
                SharedSession shared = availableSession.Shared;
                // Both failures throw InvalidOperationException in this stub, where XNA reports a
                // failed join with NetworkSessionJoinException.
                if (!SharedSession.Open.Contains(shared))
                {
                    throw new InvalidOperationException("The session is no longer available.");
                }
                if (shared.OpenPublicGamerSlots < availableSession.LocalGamers.Count)
                {
                    throw new InvalidOperationException("The session is full.");
                }
                return new NetworkSession(shared, false, availableSession.LocalGamers);
            }
        }

        /// <summary>
        /// Always throws: no invite was accepted.
        /// </summary>
        public static NetworkSession JoinInvited(int maxLocalGamers)
        {
            throw new InvalidOperationException("No invite has been accepted.");
        }

        /// <summary>
        /// Raises the events of what happened since the last Update: GamerJoined, then SessionEnded.
        /// </summary>
        public void Update()
        {
            NetworkGamer[] joined;
            bool ended;
            lock (SharedSession.Lock)
            {
                joined = m_JoinedPending.ToArray();
                m_JoinedPending.Clear();
                ended = m_EndedPending;
                m_EndedPending = false;
            }
            foreach (NetworkGamer gamer in joined)
            {
                EventHandler<GamerJoinedEventArgs> handler = GamerJoined;
                if (handler != null)
                {
                    handler(this, new GamerJoinedEventArgs(gamer));
                }
            }
            if (ended)
            {
                RaiseSessionEnded(NetworkSessionEndReason.HostEndedSession);
            }
        }

        /// <summary>
        /// Any view may call this here; in XNA only the host may, and it throws otherwise.
        /// </summary>
        public void ResetReady()
        {
            lock (SharedSession.Lock)
            {
                foreach (NetworkSession peer in m_Shared.Peers)
                {
                    foreach (LocalNetworkGamer gamer in peer.m_LocalList)
                    {
                        gamer.IsReady = false;
                    }
                }
            }
        }

        public void StartGame()
        {
            // Any view may start or end the game here, with no state check and no GameStarted or
            // GameEnded event; in XNA only the host may call StartGame and EndGame.
            lock (SharedSession.Lock)
            {
                m_Shared.State = NetworkSessionState.Playing;
            }
        }

        public void EndGame()
        {
            lock (SharedSession.Lock)
            {
                m_Shared.State = NetworkSessionState.Lobby;
            }
        }

        /// <summary>
        /// Leaves the session and raises SessionEnded on this view, unless it was raised already. When
        /// the host leaves, the session ends for every view, whose SessionEnded comes on its next Update.
        /// </summary>
        public void Dispose()
        {
            NetworkSessionEndReason reason = m_IsHost
                ? NetworkSessionEndReason.HostEndedSession
                : NetworkSessionEndReason.Disconnected;
            lock (SharedSession.Lock)
            {
                if (m_Disposed)
                {
                    return;
                }
                m_Disposed = true;
                if (m_Shared.State == NetworkSessionState.Ended)
                {
                    reason = NetworkSessionEndReason.HostEndedSession;
                }
                m_Shared.Peers.Remove(this);
                foreach (NetworkSession peer in m_Shared.Peers)
                {
                    peer.RemoveGamersOf(this);
                    if (m_IsHost)
                    {
                        peer.m_EndedPending = true;
                    }
                }
                if (m_IsHost)
                {
                    m_Shared.State = NetworkSessionState.Ended;
                    SharedSession.Open.Remove(m_Shared);
                }
            }
            RaiseSessionEnded(reason);
        }

        internal SharedSession Shared { get { return m_Shared; } }

        /// <summary>
        /// This view's gamer for a local gamer of any view, or null when it has left.
        /// </summary>
        internal NetworkGamer ViewOf(LocalNetworkGamer origin)
        {
            foreach (NetworkGamer gamer in m_AllList)
            {
                if (gamer.Origin == origin)
                {
                    return gamer;
                }
            }
            return null;
        }

        private void AddGamer(NetworkGamer gamer)
        {
            m_AllList.Add(gamer);
            if (gamer.IsLocal)
            {
                m_LocalList.Add((LocalNetworkGamer)gamer);
            }
            else
            {
                m_RemoteList.Add(gamer);
            }
            m_JoinedPending.Add(gamer);
        }

        private void RemoveGamersOf(NetworkSession leaving)
        {
            m_AllList.RemoveAll(gamer => leaving.m_LocalList.Contains(gamer.Origin));
            m_RemoteList.RemoveAll(gamer => leaving.m_LocalList.Contains(gamer.Origin));
            m_JoinedPending.RemoveAll(gamer => leaving.m_LocalList.Contains(gamer.Origin));
        }

        /// <summary>
        /// Raises SessionEnded the first time only.
        /// </summary>
        private void RaiseSessionEnded(NetworkSessionEndReason reason)
        {
            lock (SharedSession.Lock)
            {
                if (m_EndRaised)
                {
                    return;
                }
                m_EndRaised = true;
            }
            EventHandler<NetworkSessionEndedEventArgs> handler = SessionEnded;
            if (handler != null)
            {
                handler(this, new NetworkSessionEndedEventArgs(reason));
            }
        }
    }
}
