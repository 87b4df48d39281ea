// Stand-in for XNA 3.1's Microsoft.Xna.Framework.Graphics.Viewport: the drawing rectangle, kept as set.
namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// Only the six values are kept; XNA's Viewport also has AspectRatio, Project and Unproject.
    /// </summary>
    public struct Viewport
    {
        private int m_X;
        private int m_Y;
        private int m_Width;
        private int m_Height;
        private float m_MinDepth;
        private float m_MaxDepth;

        public int X { get { return m_X; } set { m_X = value; } }
        public int Y { get { return m_Y; } set { m_Y = value; } }
        public int Width { get { return m_Width; } set { m_Width = value; } }
        public int Height { get { return m_Height; } set { m_Height = value; } }
        public float MinDepth { get { return m_MinDepth; } set { m_MinDepth = value; } }
        public float MaxDepth { get { return m_MaxDepth; } set { m_MaxDepth = value; } }
    }
}
