// Stand-in for XNA 3.1's Microsoft.Xna.Framework.GamerServices.SignedInGamer: player One is always signed
// in, with the machine's user name as gamertag; nobody signs out.
using System;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.GamerServices
{
    public sealed class SignedInGamer : Gamer
    {
        private static readonly SignedInGamerCollection s_SignedInGamers = new SignedInGamerCollection(
            new List<SignedInGamer> { new SignedInGamer(Environment.UserName, PlayerIndex.One) });

        private readonly PlayerIndex m_PlayerIndex;

        private SignedInGamer(string gamertag, PlayerIndex playerIndex)
            : base(gamertag)
        {
            m_PlayerIndex = playerIndex;
        }

        public static SignedInGamerCollection SignedInGamers { get { return s_SignedInGamers; } }

        /// <summary>
        /// Never raised by the stand-in.
        /// </summary>
#pragma warning disable 0067
        public static event EventHandler<SignedOutEventArgs> SignedOut;
#pragma warning restore 0067

        public PlayerIndex PlayerIndex { get { return m_PlayerIndex; } }
    }
}
