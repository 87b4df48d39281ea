// Stand-in for XNA 3.1's Microsoft.Xna.Framework.Net enums: NetworkSessionType, NetworkSessionState,
// NetworkSessionEndReason and SendDataOptions.
using System;

namespace Microsoft.Xna.Framework.Net
{
    public enum NetworkSessionType
    {
        Local,
        SystemLink,
        PlayerMatch,
        Ranked,
    }

    public enum NetworkSessionState
    {
        Creating,
        Lobby,
        Playing,
        Ended,
    }

    public enum NetworkSessionEndReason
    {
        ClientSignedOut,
        HostEndedSession,
        RemovedByHost,
        Disconnected,
    }

    /// <summary>
    /// This stub's SendData ignores these flags and delivers packets in order.
    /// </summary>
    [Flags]
    public enum SendDataOptions
    {
        None = 0,
        Reliable = 1,
        InOrder = 2,
        ReliableInOrder = Reliable | InOrder,
    }
}
