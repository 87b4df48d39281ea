// Stand-in for XNA 3.1's Microsoft.Xna.Framework.GamerServices.AvatarAnimationPreset: the preset the game
// uses.
namespace Microsoft.Xna.Framework.GamerServices
{
    public enum AvatarAnimationPreset
    {
        Stand0,
    }
}
