// Stand-in for XNA 3.1's Microsoft.Xna.Framework.Media: three files of the game import the namespace and
// call nothing in it, so it holds only this empty class.
namespace Microsoft.Xna.Framework.Media
{
    public static class MediaPlayer
    {
    }
}
