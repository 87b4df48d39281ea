// Stand-in for XNA 3.1's Microsoft.Xna.Framework.Graphics.ModelMesh, ModelMeshPart and their collections.
// A placeholder model has one blank mesh; its Draw shows the model's asset name on the screen.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Microsoft.Xna.Framework.Graphics
{
    public sealed class ModelMesh
    {
        private readonly Model m_Model;
        private readonly GraphicsDevice m_GraphicsDevice;
        private readonly string m_Name;
        private readonly ModelBone m_ParentBone;
        private readonly ModelEffectCollection m_Effects;
        private readonly ModelMeshPartCollection m_MeshParts;

        internal ModelMesh(Model model, GraphicsDevice graphicsDevice, string name, ModelBone parentBone, List<Effect> effects, List<ModelMeshPart> meshParts)
        {
            m_Model = model;
            m_GraphicsDevice = graphicsDevice;
            m_Name = name;
            m_ParentBone = parentBone;
            m_Effects = new ModelEffectCollection(effects);
            m_MeshParts = new ModelMeshPartCollection(meshParts);
        }

        public string Name { get { return m_Name; } }

        public ModelBone ParentBone { get { return m_ParentBone; } }

        public ModelEffectCollection Effects { get { return m_Effects; } }

        public ModelMeshPartCollection MeshParts { get { return m_MeshParts; } }

        public IndexBuffer IndexBuffer { get; internal set; }

        public VertexBuffer VertexBuffer { get; internal set; }

        public object Tag { get; set; }

        public void Draw()
        {
            // XNA draws each mesh part with its effect. This stub adds only the model's asset name
            // to the bound target's item list and ignores effects, buffers and bone transforms.
            m_GraphicsDevice.AddItem(m_Model.Name);
        }
    }

    public sealed class ModelMeshPart
    {
        internal ModelMeshPart()
        {
        }

        public int BaseVertex { get; internal set; }
        public int NumVertices { get; internal set; }
        public int PrimitiveCount { get; internal set; }
        public int StartIndex { get; internal set; }
        public int StreamOffset { get; internal set; }
        public int VertexStride { get; internal set; }
        public VertexDeclaration VertexDeclaration { get; internal set; }
        public Effect Effect { get; set; }
        public object Tag { get; set; }
    }

    public sealed class ModelMeshCollection : ReadOnlyCollection<ModelMesh>
    {
        internal ModelMeshCollection(IList<ModelMesh> meshes)
            : base(meshes)
        {
        }

        public ModelMesh this[string meshName]
        {
            get
            {
                foreach (ModelMesh mesh in this)
                {
                    if (mesh.Name == meshName) { return mesh; }
                }
                throw new KeyNotFoundException("The model has no mesh named " + meshName + ".");
            }
        }
    }

    public sealed class ModelMeshPartCollection : ReadOnlyCollection<ModelMeshPart>
    {
        internal ModelMeshPartCollection(IList<ModelMeshPart> parts)
            : base(parts)
        {
        }
    }

    public sealed class ModelEffectCollection : ReadOnlyCollection<Effect>
    {
        internal ModelEffectCollection(IList<Effect> effects)
            : base(effects)
        {
        }
    }
}
