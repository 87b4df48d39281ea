// Stand-in for XNA 3.1's Microsoft.Xna.Framework.GamerServices.GamerPrivilegeException: the type the game
// catches; the stand-in never throws it.
using System;

namespace Microsoft.Xna.Framework.GamerServices
{
    public class GamerPrivilegeException : Exception
    {
        public GamerPrivilegeException()
        {
        }

        public GamerPrivilegeException(string message)
            : base(message)
        {
        }
    }
}
