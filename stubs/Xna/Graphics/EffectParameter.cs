// Stand-in for XNA 3.1's Microsoft.Xna.Framework.Graphics.EffectParameter and EffectParameterCollection: a
// parameter keeps the last value set on it; an unknown name gives null, as in XNA.
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Graphics
{
    public sealed class EffectParameter
    {
        private readonly string m_Name;
        private object m_Value;

        internal EffectParameter(string name)
        {
            m_Name = name;
        }

        public string Name { get { return m_Name; } }

        public void SetValue(float value) { m_Value = value; }
        public void SetValue(Vector2 value) { m_Value = value; }
        public void SetValue(Vector3 value) { m_Value = value; }
        public void SetValue(Matrix value) { m_Value = value; }
        public void SetValue(Matrix[] value) { m_Value = value != null ? (Matrix[])value.Clone() : null; }
        public void SetValue(Texture value) { m_Value = value; }

        /// <summary>
        /// Reading a parameter that was never set, or was set with a value of another type, throws
        /// here because the stored object is cast; XNA reads the value held by the effect itself.
        /// </summary>
        public float GetValueSingle() { return (float)m_Value; }
        public Vector2 GetValueVector2() { return (Vector2)m_Value; }
        public Vector3 GetValueVector3() { return (Vector3)m_Value; }
        public Matrix GetValueMatrix() { return (Matrix)m_Value; }
        public Matrix[] GetValueMatrixArray(int count)
        {
            Matrix[] values = new Matrix[count];
            System.Array.Copy((Matrix[])m_Value, values, count);
            return values;
        }
        public Texture2D GetValueTexture2D() { return m_Value as Texture2D; }
    }

    public sealed class EffectParameterCollection : IEnumerable<EffectParameter>
    {
        private readonly List<EffectParameter> m_Parameters;

        internal EffectParameterCollection(List<EffectParameter> parameters)
        {
            m_Parameters = parameters;
        }

        public int Count { get { return m_Parameters.Count; } }

        public EffectParameter this[int index] { get { return m_Parameters[index]; } }

        /// <summary>Null when the effect has no parameter of that name.</summary>
        public EffectParameter this[string name]
        {
            get { return m_Parameters.Find(p => p.Name == name); }
        }

        public IEnumerator<EffectParameter> GetEnumerator() { return m_Parameters.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return m_Parameters.GetEnumerator(); }
    }
}
