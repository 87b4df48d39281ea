// Stand-in for XNA 3.1's Microsoft.Xna.Framework.Net.NetworkSessionProperties: the game passes null, so it
// holds nothing.
namespace Microsoft.Xna.Framework.Net
{
    public class NetworkSessionProperties
    {
    }
}
