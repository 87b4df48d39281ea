// Stand-in for XNA 3.1's Microsoft.Xna.Framework.Content.ContentManager: makes each asset from its entry in
// the placeholder list (Content/placeholders.json, see PlaceholderList) instead of reading .xnb files.
// Load throws ContentLoadException for a name with no entry, gives the same object for the same name until
// Unload, and may be called from several threads at once.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework.Content
{
    public class ContentManager : IDisposable
    {
        private readonly IServiceProvider m_ServiceProvider;
        private readonly Dictionary<string, object> m_LoadedAssets = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        private string m_RootDirectory = String.Empty;

        public ContentManager(IServiceProvider serviceProvider)
            : this(serviceProvider, String.Empty)
        {
        }

        public ContentManager(IServiceProvider serviceProvider, string rootDirectory)
        {
            if (serviceProvider == null) { throw new ArgumentNullException("serviceProvider"); }
            if (rootDirectory == null) { throw new ArgumentNullException("rootDirectory"); }
            m_ServiceProvider = serviceProvider;
            m_RootDirectory = rootDirectory;
        }

        public IServiceProvider ServiceProvider { get { return m_ServiceProvider; } }

        public string RootDirectory
        {
            get { return m_RootDirectory; }
            set
            {
                if (value == null) { throw new ArgumentNullException("value"); }
                m_RootDirectory = value;
            }
        }

        public virtual T Load<T>(string assetName)
        {
            if (String.IsNullOrEmpty(assetName)) { throw new ArgumentNullException("assetName"); }
            string name = assetName.Replace('\\', '/');
            // Root and name are joined with slashes, so "Image\Black01" under root "Content" is
            // looked up as "Content/Image/Black01" in the placeholder list; XNA would instead read
            // "Content/Image/Black01.xnb" from disk.
            string path = m_RootDirectory.Length > 0 ? m_RootDirectory.Replace('\\', '/').TrimEnd('/') + "/" + name : name;
            lock (m_LoadedAssets)
            {
                object asset;
                if (!m_LoadedAssets.TryGetValue(path, out asset))
                {
                    asset = ReadAsset(path, name, typeof(T));
                    if (!(asset is T))
                    {
                        throw new ContentLoadException("Error loading \"" + assetName + "\". Its placeholder is not a " + typeof(T).Name + ".");
                    }
                    m_LoadedAssets.Add(path, asset);
                }
                else if (!(asset is T))
                {
                    throw new ContentLoadException("Error loading \"" + assetName + "\". Asset already loaded as a different type.");
                }
                return (T)asset;
            }
        }

        /// <summary>
        /// Disposes every asset loaded by this manager and forgets them.
        /// </summary>
        public virtual void Unload()
        {
            lock (m_LoadedAssets)
            {
                foreach (object asset in m_LoadedAssets.Values)
                {
                    IDisposable disposable = asset as IDisposable;
                    if (disposable != null) { disposable.Dispose(); }
                }
                m_LoadedAssets.Clear();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                Unload();
            }
        }

        private object ReadAsset(string path, string name, Type type)
        {
            PlaceholderEntry entry = PlaceholderList.Find(path);
            if (entry == null)
            {
                throw new ContentLoadException("Error loading \"" + name + "\". File not found (no placeholder entry for " + path + ").");
            }
            try
            {
                return MakeAsset(entry, name, type);
            }
            catch (Exception e)
            {
                if (e is ContentLoadException) { throw; }
                throw new ContentLoadException("Error loading \"" + name + "\". " + e.Message, e);
            }
        }

        private object MakeAsset(PlaceholderEntry entry, string name, Type type)
        {
            GraphicsDevice device = FindGraphicsDevice();
            switch (entry.Type)
            {
                case "Texture2D":
                    // If the entry gives no size, the texture defaults to 64 by 64, and no image
                    // data is read, whereas XNA loads the texture's pixels from its .xnb file.
                    Texture2D texture = new Texture2D(device, entry.Width ?? 64, entry.Height ?? 64);
                    texture.Name = name;
                    return texture;
                case "SpriteFont":
                    // The font is built from nothing, whereas XNA builds it from the glyph data in
                    // its .xnb file.
                    return new SpriteFont();
                case "Effect":
                    Effect effect = new Effect(device, entry.Techniques ?? new string[0], entry.Parameters ?? new string[0]);
                    effect.Name = name;
                    return effect;
                case "Model":
                    return MakeModel(entry, name, device);
                default:
                    if (entry.Value == null)
                    {
                        throw new ContentLoadException("Error loading \"" + name + "\". Its placeholder has no type and no value.");
                    }
                    // Any other type is produced by deserializing the entry's JSON value into the
                    // requested type with the list's options, where XNA would use the type reader
                    // recorded in the .xnb file.
                    return JsonSerializer.Deserialize(entry.Value.Value.GetRawText(), type, PlaceholderList.Options);
            }
        }

        /// <summary>
        /// Bones as listed (identity transforms), one blank mesh named after the asset's last path part on bone 0,
        /// with one mesh part of one vertex drawn by the entry's effect (else a BasicEffect), and the Tag
        /// deserialized into tagType.
        /// </summary>
        private static Model MakeModel(PlaceholderEntry entry, string name, GraphicsDevice device)
        {
            PlaceholderBone[] boneEntries = entry.Bones ?? new PlaceholderBone[0];
            List<ModelBone> bones = new List<ModelBone>();
            for (int i = 0; i < boneEntries.Length; i++)
            {
                bones.Add(new ModelBone(boneEntries[i].Name, i));
            }
            for (int i = 0; i < boneEntries.Length; i++)
            {
                if (boneEntries[i].Parent >= 0)
                {
                    bones[i].Parent = bones[boneEntries[i].Parent];
                }
            }
            List<ModelMesh> meshes = new List<ModelMesh>();
            Model model = new Model(name, bones, meshes);
            Effect effect = entry.Techniques == null && entry.Parameters == null ? new BasicEffect(device, null)
                : new Effect(device, entry.Techniques ?? new string[0], entry.Parameters ?? new string[0]);
            ModelMeshPart part = new ModelMeshPart();
            part.NumVertices = 1;
            part.Effect = effect;
            meshes.Add(new ModelMesh(model, device, name.Substring(name.LastIndexOf('/') + 1), bones[0],
                new List<Effect> { effect }, new List<ModelMeshPart> { part }));
            if (entry.TagType != null && entry.Tag != null)
            {
                model.Tag = JsonSerializer.Deserialize(entry.Tag.Value.GetRawText(), ResolveType(entry.TagType), PlaceholderList.Options);
            }
            return model;
        }

        /// <summary>
        /// An assembly-qualified type name, resolved against the assemblies already loaded.
        /// </summary>
        private static Type ResolveType(string typeName)
        {
            return Type.GetType(typeName, FindLoadedAssembly, FindType, true);
        }

        private static Assembly FindLoadedAssembly(AssemblyName assemblyName)
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (String.Equals(assembly.GetName().Name, assemblyName.Name, StringComparison.OrdinalIgnoreCase))
                {
                    return assembly;
                }
            }
            return null;
        }

        private static Type FindType(Assembly assembly, string typeName, bool ignoreCase)
        {
            if (assembly != null)
            {
                return assembly.GetType(typeName, false, ignoreCase);
            }
            foreach (Assembly loaded in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type type = loaded.GetType(typeName, false, ignoreCase);
                if (type != null) { return type; }
            }
            return null;
        }

        private GraphicsDevice FindGraphicsDevice()
        {
            IGraphicsDeviceService service = m_ServiceProvider.GetService(typeof(IGraphicsDeviceService)) as IGraphicsDeviceService;
            return service != null ? service.GraphicsDevice : null;
        }
    }
}
