// Stand-in for XNA 3.1's Microsoft.Xna.Framework.Graphics.GraphicsDevice: draws no pixels. It keeps what is
// set on it (render targets, viewport, render state, vertex sources) and the screen model: the items drawn
// into the back buffer and into each render target. After each frame the back buffer's items are the frame,
// written as `frame N: item item ...` to standard output when they differ from the last line written.
using System;
using System.Collections.Generic;
using System.Text;

namespace Microsoft.Xna.Framework.Graphics
{
    public class GraphicsDevice : IDisposable
    {
        private readonly int m_BackBufferWidth;
        private readonly int m_BackBufferHeight;
        private readonly List<string> m_BackBufferItems = new List<string>();
        private readonly RenderTarget[] m_RenderTargets = new RenderTarget[4];
        private readonly RenderState m_RenderState = new RenderState();
        private readonly VertexStreamCollection m_Vertices = new VertexStreamCollection();
        private Viewport m_Viewport;
        private VertexDeclaration m_VertexDeclaration;
        private IndexBuffer m_Indices;
        private string m_LastFrame;
        private volatile bool m_IsDisposed;

        internal GraphicsDevice(int backBufferWidth, int backBufferHeight)
        {
            m_BackBufferWidth = backBufferWidth;
            m_BackBufferHeight = backBufferHeight;
            m_Viewport = FullViewport(backBufferWidth, backBufferHeight);
        }

        public bool IsDisposed { get { return m_IsDisposed; } }

        public Viewport Viewport
        {
            get { return m_Viewport; }
            set { m_Viewport = value; }
        }

        public RenderState RenderState { get { return m_RenderState; } }

        public VertexStreamCollection Vertices { get { return m_Vertices; } }

        public VertexDeclaration VertexDeclaration
        {
            get { return m_VertexDeclaration; }
            set { m_VertexDeclaration = value; }
        }

        public IndexBuffer Indices
        {
            get { return m_Indices; }
            set { m_Indices = value; }
        }

        /// <summary>
        /// Binds a render target (null: the back buffer); the viewport becomes the whole of it, as in XNA.
        /// </summary>
        public void SetRenderTarget(int renderTargetIndex, RenderTarget2D renderTarget)
        {
            lock (m_BackBufferItems)
            {
                m_RenderTargets[renderTargetIndex] = renderTarget;
            }
            if (renderTargetIndex == 0)
            {
                m_Viewport = renderTarget != null
                    ? FullViewport(renderTarget.Width, renderTarget.Height)
                    : FullViewport(m_BackBufferWidth, m_BackBufferHeight);
            }
        }

        public RenderTarget GetRenderTarget(int renderTargetIndex)
        {
            lock (m_BackBufferItems)
            {
                return m_RenderTargets[renderTargetIndex];
            }
        }

        /// <summary>
        /// Clears the items of the bound target.
        /// </summary>
        public void Clear(Color color)
        {
            lock (m_BackBufferItems)
            {
                CurrentItems().Clear();
            }
        }

        public void DrawPrimitives(PrimitiveType primitiveType, int startVertex, int primitiveCount)
        {
        }

        public void DrawIndexedPrimitives(PrimitiveType primitiveType, int baseVertex, int minVertexIndex, int numVertices, int startIndex, int primitiveCount)
        {
        }

        public void Dispose()
        {
            m_IsDisposed = true;
        }

        /// <summary>
        /// Adds an item to the bound target's list (SpriteBatch, ModelMesh).
        /// </summary>
        internal void AddItem(string item)
        {
            lock (m_BackBufferItems)
            {
                CurrentItems().Add(item);
            }
        }

        /// <summary>
        /// Adds, in place of a render target's texture, a copy of the items that target now holds.
        /// </summary>
        internal void AddItemsOf(RenderTarget renderTarget)
        {
            lock (m_BackBufferItems)
            {
                CurrentItems().AddRange(renderTarget.Items.ToArray());
            }
        }

        /// <summary>
        /// Start of a frame: the back buffer shows nothing yet.
        /// </summary>
        internal void BeginFrame()
        {
            lock (m_BackBufferItems)
            {
                m_BackBufferItems.Clear();
            }
        }

        /// <summary>
        /// End of a frame: writes the frame line when what the back buffer shows has changed.
        /// </summary>
        internal void Present(int frameNumber)
        {
            StringBuilder shown = new StringBuilder();
            lock (m_BackBufferItems)
            {
                foreach (string item in m_BackBufferItems)
                {
                    shown.Append(' ').Append(item);
                }
            }
            string frame = shown.ToString();
            if (frame != m_LastFrame)
            {
                m_LastFrame = frame;
                Console.Out.WriteLine("frame " + frameNumber + ":" + frame);
            }
        }

        private List<string> CurrentItems()
        {
            RenderTarget target = m_RenderTargets[0];
            return target != null ? target.Items : m_BackBufferItems;
        }

        private static Viewport FullViewport(int width, int height)
        {
            Viewport viewport = new Viewport();
            viewport.Width = width;
            viewport.Height = height;
            viewport.MaxDepth = 1.0f;
            return viewport;
        }
    }
}
