// Stand-in for XNA 3.1's Microsoft.Xna.Framework.Audio (XACT): the path rule shared by the engine and the banks.
// The XACT files are blank placeholders; they only have to exist.
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Audio
{
    internal static class AudioFile
    {
        /// <summary>
        /// Resolves a file named by path against the program's folder and throws
        /// FileNotFoundException when it is missing.
        /// </summary>
        internal static string Check(string path)
        {
            if (path == null)
            {
                throw new ArgumentNullException("path");
            }
            string full = Path.Combine(AppContext.BaseDirectory, path.Replace('\\', '/'));
            if (!File.Exists(full))
            {
                throw new FileNotFoundException("Audio file not found: " + path, full);
            }
            return full;
        }
    }
}
