// Stand-in for XNA 3.1's Microsoft.Xna.Framework.GamerServices.AvatarExpression: the neutral face, with
// no members.
namespace Microsoft.Xna.Framework.GamerServices
{
    public struct AvatarExpression
    {
    }
}
