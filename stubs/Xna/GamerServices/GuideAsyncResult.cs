// Stand-in for XNA 3.1's Guide asynchronous results (Microsoft.Xna.Framework.GamerServices): the
// IAsyncResult of a Guide dialog, holding the answer given on completion.
using System;
using System.Threading;

namespace Microsoft.Xna.Framework.GamerServices
{
    internal sealed class GuideAsyncResult : IAsyncResult
    {
        private readonly object m_Value;
        private readonly AsyncCallback m_Callback;
        private readonly object m_State;
        private readonly ManualResetEvent m_Done = new ManualResetEvent(false);

        internal GuideAsyncResult(object value, AsyncCallback callback, object state)
        {
            m_Value = value;
            m_Callback = callback;
            m_State = state;
        }

        internal object Value { get { return m_Value; } }

        public object AsyncState { get { return m_State; } }
        public WaitHandle AsyncWaitHandle { get { return m_Done; } }
        public bool CompletedSynchronously { get { return false; } }
        public bool IsCompleted { get { return m_Done.WaitOne(0); } }

        internal void Complete()
        {
            m_Done.Set();
            if (m_Callback != null)
            {
                m_Callback(this);
            }
        }
    }
}
