// Stand-in for XNA 3.1's Microsoft.Xna.Framework.Graphics.IGraphicsDeviceService: how Game and
// ContentManager find the device (GraphicsDeviceManager registers itself as this service).
namespace Microsoft.Xna.Framework.Graphics
{
    public interface IGraphicsDeviceService
    {
        GraphicsDevice GraphicsDevice { get; }
    }
}
