// Stand-in for XNA 3.1's Microsoft.Xna.Framework.Content.ContentLoadException: thrown by ContentManager.Load
// for an asset with no placeholder entry, or one that cannot be made into the type asked for.
using System;

namespace Microsoft.Xna.Framework.Content
{
    public class ContentLoadException : Exception
    {
        public ContentLoadException()
        {
        }

        public ContentLoadException(string message)
            : base(message)
        {
        }

        public ContentLoadException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
