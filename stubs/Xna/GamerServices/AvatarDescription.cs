// Stand-in for XNA 3.1's Microsoft.Xna.Framework.GamerServices.AvatarDescription: a valid description with
// no avatar data behind it.
namespace Microsoft.Xna.Framework.GamerServices
{
    public class AvatarDescription
    {
        private AvatarDescription()
        {
        }

        public static AvatarDescription CreateRandom()
        {
            return new AvatarDescription();
        }

        public bool IsValid { get { return true; } }
    }
}
