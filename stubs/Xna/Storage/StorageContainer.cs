// Stand-in for XNA 3.1's Microsoft.Xna.Framework.Storage.StorageContainer: a real folder,
// $XDG_DATA_HOME/SavedGames/<title> (~/.local/share/SavedGames/<title> when XDG_DATA_HOME is unset).
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Storage
{
    public sealed class StorageContainer : IDisposable
    {
        private readonly string m_Path;

        internal StorageContainer(string titleName)
        {
            if (string.IsNullOrEmpty(titleName))
            {
                throw new ArgumentNullException("titleName");
            }
            string datahome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            if (string.IsNullOrEmpty(datahome))
            {
                datahome = System.IO.Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share");
            }
            m_Path = System.IO.Path.Combine(datahome, "SavedGames", titleName);
            Directory.CreateDirectory(m_Path);
        }

        public string Path { get { return m_Path; } }

        /// <summary>
        /// Nothing is held open, so it may be called any number of times.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
