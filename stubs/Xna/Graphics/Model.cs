// Stand-in for XNA 3.1's Microsoft.Xna.Framework.Graphics.Model: a bone tree with identity transforms, one
// blank mesh for a placeholder, and the Tag its placeholder entry gives.
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Graphics
{
    public sealed class Model
    {
        private readonly ModelBoneCollection m_Bones;
        private readonly ModelMeshCollection m_Meshes;
        private readonly ModelBone m_Root;
        private readonly string m_Name;

        internal Model(string name, List<ModelBone> bones, List<ModelMesh> meshes)
        {
            m_Name = name;
            m_Bones = new ModelBoneCollection(bones);
            m_Meshes = new ModelMeshCollection(meshes);
            m_Root = bones.Find(b => b.Parent == null);
        }

        public ModelBoneCollection Bones { get { return m_Bones; } }

        public ModelMeshCollection Meshes { get { return m_Meshes; } }

        public ModelBone Root { get { return m_Root; } }

        public object Tag { get; set; }

        /// <summary>The asset name, shown on the screen when a mesh is drawn.</summary>
        internal string Name { get { return m_Name; } }

        /// <summary>
        /// Each bone's transform times those of its parents, up to the root.
        /// </summary>
        public void CopyAbsoluteBoneTransformsTo(Matrix[] destinationBoneTransforms)
        {
            for (int i = 0; i < m_Bones.Count; i++)
            {
                Matrix transform = m_Bones[i].Transform;
                for (ModelBone parent = m_Bones[i].Parent; parent != null; parent = parent.Parent)
                {
                    transform = transform * parent.Transform;
                }
                destinationBoneTransforms[i] = transform;
            }
        }
    }
}
