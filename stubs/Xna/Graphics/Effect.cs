// Stand-in for XNA 3.1's Microsoft.Xna.Framework.Graphics.Effect and EffectPool: no shader; the techniques
// and parameters it is made with (for a loaded effect, those its placeholder entry names). An unknown name
// gives null, as in XNA; parameters keep the value set; Begin and End do nothing.
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Graphics
{
    public class Effect : GraphicsResource
    {
        private readonly EffectTechniqueCollection m_Techniques;
        private readonly EffectParameterCollection m_Parameters;
        private EffectTechnique m_CurrentTechnique;

        internal Effect(GraphicsDevice graphicsDevice, IEnumerable<string> techniqueNames, IEnumerable<string> parameterNames)
            : base(graphicsDevice)
        {
            List<EffectTechnique> techniques = new List<EffectTechnique>();
            foreach (string name in techniqueNames)
            {
                techniques.Add(new EffectTechnique(name));
            }
            List<EffectParameter> parameters = new List<EffectParameter>();
            foreach (string name in parameterNames)
            {
                parameters.Add(new EffectParameter(name));
            }
            m_Techniques = new EffectTechniqueCollection(techniques);
            m_Parameters = new EffectParameterCollection(parameters);
            m_CurrentTechnique = techniques.Count > 0 ? techniques[0] : null;
        }

        public EffectTechnique CurrentTechnique
        {
            get { return m_CurrentTechnique; }
            set { m_CurrentTechnique = value; }
        }

        public EffectTechniqueCollection Techniques { get { return m_Techniques; } }

        public EffectParameterCollection Parameters { get { return m_Parameters; } }

        public void Begin()
        {
        }

        public void End()
        {
        }
    }

    public class EffectPool
    {
    }
}
