// Stand-in for XNA 3.1's Microsoft.Xna.Framework.Graphics.VertexBuffer and IndexBuffer: no GPU memory; a
// vertex buffer keeps a copy of the data set on it.
using System;

namespace Microsoft.Xna.Framework.Graphics
{
    public class VertexBuffer : GraphicsResource
    {
        private readonly int m_SizeInBytes;
        private readonly BufferUsage m_BufferUsage;
        private Array m_Data;

        public VertexBuffer(GraphicsDevice graphicsDevice, int sizeInBytes, BufferUsage usage)
            : base(graphicsDevice)
        {
            m_SizeInBytes = sizeInBytes;
            m_BufferUsage = usage;
        }

        public int SizeInBytes { get { return m_SizeInBytes; } }

        public BufferUsage BufferUsage { get { return m_BufferUsage; } }

        public void SetData<T>(T[] data) where T : struct
        {
            m_Data = (T[])data.Clone();
        }

        /// <summary>
        /// GetData works here even on a WriteOnly buffer, which XNA refuses, and copies only as
        /// many elements as both arrays hold.
        /// </summary>
        public void GetData<T>(T[] data) where T : struct
        {
            Array.Copy(m_Data, data, Math.Min(m_Data.Length, data.Length));
        }
    }

    public class IndexBuffer : GraphicsResource
    {
        internal IndexBuffer(GraphicsDevice graphicsDevice)
            : base(graphicsDevice)
        {
        }
    }
}
