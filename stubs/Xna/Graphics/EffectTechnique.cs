// Stand-in for XNA 3.1's Microsoft.Xna.Framework.Graphics.EffectTechnique, EffectTechniqueCollection,
// EffectPass and EffectPassCollection: each technique has one pass, whose Begin and End do nothing.
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Graphics
{
    public sealed class EffectTechnique
    {
        private readonly string m_Name;
        private readonly EffectPassCollection m_Passes;

        internal EffectTechnique(string name)
        {
            m_Name = name;
            // Every technique gets exactly one pass, named P0, here; in XNA the passes and their
            // names come from the compiled effect.
            m_Passes = new EffectPassCollection(new List<EffectPass> { new EffectPass("P0") });
        }

        public string Name { get { return m_Name; } }

        public EffectPassCollection Passes { get { return m_Passes; } }
    }

    public sealed class EffectTechniqueCollection : IEnumerable<EffectTechnique>
    {
        private readonly List<EffectTechnique> m_Techniques;

        internal EffectTechniqueCollection(List<EffectTechnique> techniques)
        {
            m_Techniques = techniques;
        }

        public int Count { get { return m_Techniques.Count; } }

        public EffectTechnique this[int index] { get { return m_Techniques[index]; } }

        /// <summary>Null when the effect has no technique of that name.</summary>
        public EffectTechnique this[string name]
        {
            get { return m_Techniques.Find(t => t.Name == name); }
        }

        public IEnumerator<EffectTechnique> GetEnumerator() { return m_Techniques.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return m_Techniques.GetEnumerator(); }
    }

    public sealed class EffectPass
    {
        private readonly string m_Name;

        internal EffectPass(string name)
        {
            m_Name = name;
        }

        public string Name { get { return m_Name; } }

        /// <summary>
        /// Begin and End do nothing here; in XNA, Begin applies the pass's shaders and states to
        /// the device.
        /// </summary>
        public void Begin()
        {
        }

        public void End()
        {
        }
    }

    public sealed class EffectPassCollection : IEnumerable<EffectPass>
    {
        private readonly List<EffectPass> m_Passes;

        internal EffectPassCollection(List<EffectPass> passes)
        {
            m_Passes = passes;
        }

        public int Count { get { return m_Passes.Count; } }

        public EffectPass this[int index] { get { return m_Passes[index]; } }

        public EffectPass this[string name]
        {
            get { return m_Passes.Find(p => p.Name == name); }
        }

        public IEnumerator<EffectPass> GetEnumerator() { return m_Passes.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return m_Passes.GetEnumerator(); }
    }
}
