// Stand-in for XNA 3.1's Xbox 360 platform extension Thread.SetProcessorAffinity: it exists only on the Xbox,
// so here it does nothing. In namespace Microsoft.Xna.Framework so that callers importing it find it.
using System.Threading;

namespace Microsoft.Xna.Framework
{
    public static class ThreadExtensions
    {
        public static void SetProcessorAffinity(this Thread thread, params int[] hardwareThreads)
        {
        }
    }
}
