// Stand-in for XNA 3.1's Microsoft.Xna.Framework.Graphics.BasicEffect and BasicDirectionalLight: no shader;
// the matrices, lights, colour and texture settings the game sets, kept as set.
namespace Microsoft.Xna.Framework.Graphics
{
    public class BasicEffect : Effect
    {
        private readonly BasicDirectionalLight m_DirectionalLight0 = new BasicDirectionalLight();
        private readonly BasicDirectionalLight m_DirectionalLight1 = new BasicDirectionalLight();
        private readonly BasicDirectionalLight m_DirectionalLight2 = new BasicDirectionalLight();
        private Matrix m_World = Matrix.Identity;
        private Matrix m_View = Matrix.Identity;
        private Matrix m_Projection = Matrix.Identity;
        private float m_Alpha = 1.0f;
        private bool m_LightingEnabled;
        private bool m_VertexColorEnabled;
        private bool m_TextureEnabled;
        private Texture2D m_Texture;

        /// <summary>
        /// The effectPool argument is ignored, and Parameters stays empty, whereas XNA's
        /// BasicEffect exposes its shader's parameters there.
        /// </summary>
        public BasicEffect(GraphicsDevice device, EffectPool effectPool)
            : base(device, new string[] { "BasicEffect" }, new string[0])
        {
        }

        public Matrix World { get { return m_World; } set { m_World = value; } }
        public Matrix View { get { return m_View; } set { m_View = value; } }
        public Matrix Projection { get { return m_Projection; } set { m_Projection = value; } }
        public float Alpha { get { return m_Alpha; } set { m_Alpha = value; } }
        public bool LightingEnabled { get { return m_LightingEnabled; } set { m_LightingEnabled = value; } }
        public bool VertexColorEnabled { get { return m_VertexColorEnabled; } set { m_VertexColorEnabled = value; } }
        public bool TextureEnabled { get { return m_TextureEnabled; } set { m_TextureEnabled = value; } }
        public Texture2D Texture { get { return m_Texture; } set { m_Texture = value; } }

        public BasicDirectionalLight DirectionalLight0 { get { return m_DirectionalLight0; } }
        public BasicDirectionalLight DirectionalLight1 { get { return m_DirectionalLight1; } }
        public BasicDirectionalLight DirectionalLight2 { get { return m_DirectionalLight2; } }

        /// <summary>
        /// Turns lighting on with three lights (directions as in XNA's standard rig).
        /// </summary>
        public void EnableDefaultLighting()
        {
            // Only the lighting flag, the three directions and their Enabled flags are set; XNA's
            // version also sets the ambient light and each light's diffuse and specular colours,
            // which this stub has no members for.
            m_LightingEnabled = true;
            m_DirectionalLight0.Direction = new Vector3(-0.5265408f, -0.5735765f, -0.6275069f);
            m_DirectionalLight0.Enabled = true;
            m_DirectionalLight1.Direction = new Vector3(0.7198464f, 0.3420201f, 0.6040227f);
            m_DirectionalLight1.Enabled = true;
            m_DirectionalLight2.Direction = new Vector3(0.4545195f, -0.7660444f, 0.4545195f);
            m_DirectionalLight2.Enabled = true;
        }
    }

    public sealed class BasicDirectionalLight
    {
        private Vector3 m_Direction;
        private bool m_Enabled;

        internal BasicDirectionalLight()
        {
        }

        public Vector3 Direction { get { return m_Direction; } set { m_Direction = value; } }
        public bool Enabled { get { return m_Enabled; } set { m_Enabled = value; } }
    }
}
