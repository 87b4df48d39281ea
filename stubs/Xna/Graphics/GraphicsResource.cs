// Stand-in for XNA 3.1's Microsoft.Xna.Framework.Graphics.GraphicsResource: holds no native resource, so it
// may be created and disposed from any thread or finalizer, and disposed more than once.
using System;

namespace Microsoft.Xna.Framework.Graphics
{
    public abstract class GraphicsResource : IDisposable
    {
        private GraphicsDevice m_GraphicsDevice;
        private volatile bool m_IsDisposed;

        internal GraphicsResource(GraphicsDevice graphicsDevice)
        {
            m_GraphicsDevice = graphicsDevice;
        }

        public GraphicsDevice GraphicsDevice { get { return m_GraphicsDevice; } }

        public bool IsDisposed { get { return m_IsDisposed; } }

        /// <summary>The asset name, for resources loaded by a ContentManager.</summary>
        public string Name { get; set; }

        public object Tag { get; set; }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            m_IsDisposed = true;
        }
    }
}
