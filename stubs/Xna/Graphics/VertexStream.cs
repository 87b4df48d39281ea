// Stand-in for XNA 3.1's Microsoft.Xna.Framework.Graphics.VertexStream and VertexStreamCollection
// (GraphicsDevice.Vertices): each stream keeps the source set on it.
namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// SetSource only stores the three values here; XNA's also binds the buffer to the graphics
    /// device's stream.
    /// </summary>
    public class VertexStreamCollection
    {
        private readonly VertexStream[] m_Streams = new VertexStream[16];

        internal VertexStreamCollection()
        {
            for (int i = 0; i < m_Streams.Length; i++)
            {
                m_Streams[i] = new VertexStream();
            }
        }

        public VertexStream this[int index] { get { return m_Streams[index]; } }
    }

    public class VertexStream
    {
        private VertexBuffer m_VertexBuffer;
        private int m_OffsetInBytes;
        private int m_VertexStride;

        internal VertexStream()
        {
        }

        public VertexBuffer VertexBuffer { get { return m_VertexBuffer; } }
        public int OffsetInBytes { get { return m_OffsetInBytes; } }
        public int VertexStride { get { return m_VertexStride; } }

        public void SetSource(VertexBuffer vb, int offsetInBytes, int vertexStride)
        {
            m_VertexBuffer = vb;
            m_OffsetInBytes = offsetInBytes;
            m_VertexStride = vertexStride;
        }
    }
}
