// Stand-in for XNA 3.1's Microsoft.Xna.Framework.Graphics.Texture: the base of the texture types, with no
// pixels.
namespace Microsoft.Xna.Framework.Graphics
{
    public abstract class Texture : GraphicsResource
    {
        internal Texture(GraphicsDevice graphicsDevice)
            : base(graphicsDevice)
        {
        }
    }
}
