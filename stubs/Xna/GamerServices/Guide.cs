// Stand-in for XNA 3.1's Microsoft.Xna.Framework.GamerServices.Guide: no Guide is drawn. Messages go to
// standard output, the game stays unpaid (trial) and the asynchronous dialogs complete on the next
// GamerServicesComponent.Update, as if the player took the default choice.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Storage;

namespace Microsoft.Xna.Framework.GamerServices
{
    public static class Guide
    {
        private static readonly object s_Lock = new object();
        private static readonly List<GuideAsyncResult> s_Pending = new List<GuideAsyncResult>();
        private static volatile bool s_SimulateTrialMode = true;

        /// <summary>
        /// True: the game is unpaid. Only a test's own call sets it to false.
        /// </summary>
        public static bool SimulateTrialMode
        {
            get { return s_SimulateTrialMode; }
            set { s_SimulateTrialMode = value; }
        }

        public static bool IsTrialMode { get { return s_SimulateTrialMode; } }

        /// <summary>
        /// The stand-in never shows the Guide.
        /// </summary>
        public static bool IsVisible { get { return false; } }

        public static void ShowMarketplace(PlayerIndex player)
        {
            Console.WriteLine("marketplace: " + player);
        }

        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
            Console.WriteLine("sign-in: " + paneCount);
        }

        public static IAsyncResult BeginShowMessageBox(string title, string text, IEnumerable<string> buttons,
            int focusButton, MessageBoxIcon icon, AsyncCallback callback, object state)
        {
            List<string> labels = new List<string>();
            foreach (string button in buttons)
            {
                labels.Add("[" + button + "]");
            }
            Console.WriteLine("message box: " + title + ": " + text + " " + string.Join(" ", labels));
            return Begin(focusButton, callback, state);
        }

        public static IAsyncResult BeginShowMessageBox(PlayerIndex player, string title, string text,
            IEnumerable<string> buttons, int focusButton, MessageBoxIcon icon, AsyncCallback callback, object state)
        {
            return BeginShowMessageBox(title, text, buttons, focusButton, icon, callback, state);
        }

        /// <summary>
        /// The chosen button: the focused one. Waits until the box has completed.
        /// </summary>
        public static int? EndShowMessageBox(IAsyncResult result)
        {
            return (int?)End(result);
        }

        public static IAsyncResult BeginShowStorageDeviceSelector(PlayerIndex player, AsyncCallback callback, object state)
        {
            return Begin(new StorageDevice(), callback, state);
        }

        public static StorageDevice EndShowStorageDeviceSelector(IAsyncResult result)
        {
            return (StorageDevice)End(result);
        }

        private static IAsyncResult Begin(object value, AsyncCallback callback, object state)
        {
            GuideAsyncResult result = new GuideAsyncResult(value, callback, state);
            lock (s_Lock)
            {
                s_Pending.Add(result);
            }
            return result;
        }

        private static object End(IAsyncResult result)
        {
            GuideAsyncResult guideresult = result as GuideAsyncResult;
            if (guideresult == null)
            {
                throw new ArgumentException("The result did not come from the Guide.", "result");
            }
            guideresult.AsyncWaitHandle.WaitOne();
            return guideresult.Value;
        }

        /// <summary>
        /// Completes the operations begun before this call, and runs their callbacks; called by
        /// GamerServicesComponent.Update once a frame. Operations begun by a callback wait for the
        /// next call.
        /// </summary>
        internal static void CompletePending()
        {
            GuideAsyncResult[] due;
            lock (s_Lock)
            {
                due = s_Pending.ToArray();
                s_Pending.Clear();
            }
            foreach (GuideAsyncResult result in due)
            {
                result.Complete();
            }
        }
    }
}
