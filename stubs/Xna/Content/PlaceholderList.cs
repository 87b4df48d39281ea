// Stand-in for XNA 3.1's content pipeline output: the art is missing, so the game's Content folder ships one
// list of blank placeholder assets, Content/placeholders.json beside the program, read here once. Keys are
// asset paths under the program folder ("Content/Image/Black01"), matched without regard to case.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace Microsoft.Xna.Framework.Content
{
    internal static class PlaceholderList
    {
        private static readonly object s_Lock = new object();
        private static Dictionary<string, PlaceholderEntry> s_Entries;

        /// <summary>Options for the list and for the values deserialized from it.</summary>
        internal static readonly JsonSerializerOptions Options = new JsonSerializerOptions
        {
            IncludeFields = true,
            PropertyNameCaseInsensitive = true,
        };

        /// <summary>The entry for an asset path, or null when the list has none.</summary>
        internal static PlaceholderEntry Find(string assetPath)
        {
            lock (s_Lock)
            {
                if (s_Entries == null)
                {
                    s_Entries = Read();
                }
                PlaceholderEntry entry;
                s_Entries.TryGetValue(assetPath, out entry);
                return entry;
            }
        }

        private static Dictionary<string, PlaceholderEntry> Read()
        {
            Dictionary<string, PlaceholderEntry> entries = new Dictionary<string, PlaceholderEntry>(StringComparer.OrdinalIgnoreCase);
            string path = Path.Combine(AppContext.BaseDirectory, "Content", "placeholders.json");
            if (File.Exists(path))
            {
                Dictionary<string, PlaceholderEntry> read =
                    JsonSerializer.Deserialize<Dictionary<string, PlaceholderEntry>>(File.ReadAllText(path), Options);
                foreach (KeyValuePair<string, PlaceholderEntry> pair in read)
                {
                    entries[pair.Key] = pair.Value;
                }
            }
            return entries;
        }
    }

    /// <summary>One placeholder asset (see contracts: Texture2D, SpriteFont, Effect, Model, or a value).</summary>
    internal sealed class PlaceholderEntry
    {
        public string Type { get; set; }
        public int? Width { get; set; }
        public int? Height { get; set; }
        public string[] Techniques { get; set; }
        public string[] Parameters { get; set; }
        public PlaceholderBone[] Bones { get; set; }
        public string TagType { get; set; }
        public JsonElement? Tag { get; set; }
        public JsonElement? Value { get; set; }
    }

    internal sealed class PlaceholderBone
    {
        public string Name { get; set; }
        public int Parent { get; set; } = -1;
    }
}
