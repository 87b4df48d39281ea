// Stand-in for XNA 3.1's Microsoft.Xna.Framework.Graphics.VertexDeclaration and VertexElement: the vertex
// layout, kept as given.
namespace Microsoft.Xna.Framework.Graphics
{
    public class VertexDeclaration : GraphicsResource
    {
        private readonly VertexElement[] m_Elements;

        public VertexDeclaration(GraphicsDevice graphicsDevice, VertexElement[] elements)
            : base(graphicsDevice)
        {
            m_Elements = (VertexElement[])elements.Clone();
        }

        public VertexElement[] GetVertexElements()
        {
            return (VertexElement[])m_Elements.Clone();
        }
    }

    public struct VertexElement
    {
        private short m_Stream;
        private short m_Offset;
        private VertexElementFormat m_VertexElementFormat;
        private VertexElementMethod m_VertexElementMethod;
        private VertexElementUsage m_VertexElementUsage;
        private byte m_UsageIndex;

        public VertexElement(short stream, short offset, VertexElementFormat elementFormat, VertexElementMethod elementMethod, VertexElementUsage elementUsage, byte usageIndex)
        {
            m_Stream = stream;
            m_Offset = offset;
            m_VertexElementFormat = elementFormat;
            m_VertexElementMethod = elementMethod;
            m_VertexElementUsage = elementUsage;
            m_UsageIndex = usageIndex;
        }

        public short Stream { get { return m_Stream; } set { m_Stream = value; } }
        public short Offset { get { return m_Offset; } set { m_Offset = value; } }
        public VertexElementFormat VertexElementFormat { get { return m_VertexElementFormat; } set { m_VertexElementFormat = value; } }
        public VertexElementMethod VertexElementMethod { get { return m_VertexElementMethod; } set { m_VertexElementMethod = value; } }
        public VertexElementUsage VertexElementUsage { get { return m_VertexElementUsage; } set { m_VertexElementUsage = value; } }
        public byte UsageIndex { get { return m_UsageIndex; } set { m_UsageIndex = value; } }
    }
}
