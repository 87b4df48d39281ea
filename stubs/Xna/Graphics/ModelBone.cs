// Stand-in for XNA 3.1's Microsoft.Xna.Framework.Graphics.ModelBone and ModelBoneCollection: named bones
// with a parent and a transform (identity for a placeholder), found by index or by name.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Microsoft.Xna.Framework.Graphics
{
    public sealed class ModelBone
    {
        private readonly string m_Name;
        private readonly int m_Index;

        internal ModelBone(string name, int index)
        {
            m_Name = name;
            m_Index = index;
            Transform = Matrix.Identity;
        }

        public string Name { get { return m_Name; } }

        public int Index { get { return m_Index; } }

        public ModelBone Parent { get; internal set; }

        public Matrix Transform { get; set; }
    }

    public sealed class ModelBoneCollection : ReadOnlyCollection<ModelBone>
    {
        internal ModelBoneCollection(IList<ModelBone> bones)
            : base(bones)
        {
        }

        /// <summary>Throws KeyNotFoundException for a name the model has no bone of, as in XNA.</summary>
        public ModelBone this[string boneName]
        {
            get
            {
                foreach (ModelBone bone in this)
                {
                    if (bone.Name == boneName) { return bone; }
                }
                throw new KeyNotFoundException("The model has no bone named " + boneName + ".");
            }
        }
    }
}
