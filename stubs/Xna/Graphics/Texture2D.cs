// Stand-in for XNA 3.1's Microsoft.Xna.Framework.Graphics.Texture2D: a size and a name, no pixels. A texture
// loaded by a ContentManager is named after its asset; one got from RenderTarget2D.GetTexture() stands for
// that target's items on the screen.
namespace Microsoft.Xna.Framework.Graphics
{
    public class Texture2D : Texture
    {
        private readonly int m_Width;
        private readonly int m_Height;
        private readonly RenderTarget2D m_RenderTarget;

        public Texture2D(GraphicsDevice graphicsDevice, int width, int height)
            : this(graphicsDevice, width, height, null)
        {
        }

        internal Texture2D(GraphicsDevice graphicsDevice, int width, int height, RenderTarget2D renderTarget)
            : base(graphicsDevice)
        {
            m_Width = width;
            m_Height = height;
            m_RenderTarget = renderTarget;
        }

        public int Width { get { return m_Width; } }
        public int Height { get { return m_Height; } }

        /// <summary>The render target this texture was got from, or null.</summary>
        internal RenderTarget2D RenderTarget { get { return m_RenderTarget; } }
    }
}
