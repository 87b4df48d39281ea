// Stand-in for XNA 3.1's Microsoft.Xna.Framework.Graphics.RenderTarget and RenderTarget2D: no pixels; a
// target keeps the list of items drawn into it (see GraphicsDevice), and its texture stands for them.
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Graphics
{
    public abstract class RenderTarget : GraphicsResource
    {
        private readonly int m_Width;
        private readonly int m_Height;
        private readonly List<string> m_Items = new List<string>();

        internal RenderTarget(GraphicsDevice graphicsDevice, int width, int height)
            : base(graphicsDevice)
        {
            m_Width = width;
            m_Height = height;
        }

        public int Width { get { return m_Width; } }
        public int Height { get { return m_Height; } }

        /// <summary>The items drawn into this target since it was last cleared (guarded by its device).</summary>
        internal List<string> Items { get { return m_Items; } }
    }

    public class RenderTarget2D : RenderTarget
    {
        private readonly Texture2D m_Texture;

        public RenderTarget2D(GraphicsDevice graphicsDevice, int width, int height, int numberLevels, SurfaceFormat format)
            : this(graphicsDevice, width, height, numberLevels, format, RenderTargetUsage.DiscardContents)
        {
        }

        public RenderTarget2D(GraphicsDevice graphicsDevice, int width, int height, int numberLevels, SurfaceFormat format, RenderTargetUsage usage)
            : base(graphicsDevice, width, height)
        {
            m_Texture = new Texture2D(graphicsDevice, width, height, this);
        }

        public Texture2D GetTexture()
        {
            return m_Texture;
        }
    }
}
