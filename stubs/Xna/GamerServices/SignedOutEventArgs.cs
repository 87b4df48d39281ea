// Stand-in for XNA 3.1's Microsoft.Xna.Framework.GamerServices.SignedOutEventArgs.
using System;

namespace Microsoft.Xna.Framework.GamerServices
{
    public class SignedOutEventArgs : EventArgs
    {
        private readonly SignedInGamer m_Gamer;

        public SignedOutEventArgs(SignedInGamer gamer)
        {
            m_Gamer = gamer;
        }

        public SignedInGamer Gamer { get { return m_Gamer; } }
    }
}
