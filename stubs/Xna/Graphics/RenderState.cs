// Stand-in for XNA 3.1's Microsoft.Xna.Framework.Graphics.RenderState: the device states the game sets,
// kept as set (XNA's defaults to begin with).
namespace Microsoft.Xna.Framework.Graphics
{
    public class RenderState
    {
        private CullMode m_CullMode = CullMode.CullCounterClockwiseFace;
        private bool m_DepthBufferEnable = true;

        internal RenderState()
        {
        }

        public CullMode CullMode
        {
            get { return m_CullMode; }
            set { m_CullMode = value; }
        }

        public bool DepthBufferEnable
        {
            get { return m_DepthBufferEnable; }
            set { m_DepthBufferEnable = value; }
        }
    }
}
