/*
 * A named mutex limits QuietFan to one per session: a later launch that finds it taken posts a
 * show message to all top-level windows and exits, and the first holds it until its form closes.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace QuietFan
{
    static class Program
    {
        public const string SingleInstanceMutexName = "Local\\QuietFan_SingleInstance";

        private static readonly IntPtr HWND_BROADCAST = (IntPtr)0xffff;

        [DllImport("user32.dll")]
        private static extern bool PostMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        [STAThread]
        static void Main()
        {
            bool createdNew;
            // The using block keeps the mutex alive through Application.Run, so releasing it
            // earlier would let a second launch start.
            using (Mutex mutex = new Mutex(true, SingleInstanceMutexName, out createdNew))
            {
                if (!createdNew)
                {
                    // one QuietFan a session: the running one shows its popup
                    PostMessage(HWND_BROADCAST, Utility.MSG_SHOW, IntPtr.Zero, IntPtr.Zero);
                    return;
                }

                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(new QuietFanForm());
            }
        }
    }
}
