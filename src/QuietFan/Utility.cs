/*
 * Gathers the static Win32 declarations, DPI helpers, tray-icon helper, WMI call, registry
 * persistence and tracing that the form relies on; all of its state is static and shared by every
 * caller. The quiet-fan status travels as an int: storeFanlessStatusinRegistry writes it under
 * HKCU, and restoreFromRegistry reads it back and passes it through setFuncbyWmiUseInt to every
 * instance of a WMI class in root\wmi. startNotificaitonAlwaysVisiable saves Explorer's
 * EnableAutoTray value in a static field before overriding it, and endNotificaitonAlwaysVisiable
 * puts that saved value back, so the two must be called in that order. A failed WMI call is
 * written to the console and the trace file rather than thrown.
 */
using Microsoft.Win32;
using System;
using System.Drawing;
using System.IO;
using System.Management;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace QuietFan
{
    public static class Utility
    {
        // Win32: low-level mouse hook, cursor, power notifications, window messages
        public delegate IntPtr HookProc(int nCode, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Keeping the hook delegate in a static field keeps it reachable for as long as native
        /// code may call it.
        /// </summary>
        public static HookProc m_MouseHookProc;
        /// <summary>
        /// Starts as IntPtr.Zero, the value meaning no hook handle is held.
        /// </summary>
        public static IntPtr m_HookHandle = IntPtr.Zero;

        public const int WH_MOUSE_LL = 14;
        public const int WM_LBUTTONDOWN = 0x0201;
        public const int WM_POWERBROADCAST = 0x0218;
        public const int PBT_POWERSETTINGCHANGE = 0x8013;

        /// <summary>
        /// RegisterWindowMessage returns the same id for the same string in every process, so
        /// another process can send this message to the running window.
        /// </summary>
        public static readonly int MSG_SHOW = RegisterWindowMessage("QuietFan_MSG_SHOW");

        public static Guid GUID_CONSOLE_DISPLAY_STATE = new Guid("6fe69556-704a-47a0-8f24-c28d936fda47");

        /// <summary>
        /// Pack = 4 keeps the Guid, the length and the first payload byte at the offsets Windows
        /// uses when it passes this block in a WM_POWERBROADCAST lParam.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        public struct POWERBROADCAST_SETTING
        {
            public Guid GuidID;
            public uint DataLength;
            /// <summary>
            /// Only the first byte of the payload is read; DataLength gives the payload's full
            /// size.
            /// </summary>
            public byte Data;
        }

        [DllImport("user32.dll")]
        public static extern IntPtr SetWindowsHookEx(int idHook, HookProc lpfn, IntPtr hInstance, int threadId);

        [DllImport("user32.dll")]
        public static extern IntPtr CallNextHookEx(IntPtr hhk, int nCode, int wParam, IntPtr lParam);

        [DllImport("user32.dll")]
        public static extern bool UnhookWindowsHookEx(IntPtr hhk);

        [DllImport("user32.dll")]
        public static extern bool GetCursorPos(ref Point lpPoint);

        [DllImport("user32.dll")]
        public static extern IntPtr RegisterPowerSettingNotification(IntPtr hRecipient, ref Guid PowerSettingGuid, int Flags);

        [DllImport("user32.dll")]
        public static extern int RegisterWindowMessage(string lpString);

        [DllImport("user32.dll")]
        public static extern bool DestroyIcon(IntPtr hIcon);

        [DllImport("kernel32.dll")]
        public static extern IntPtr LoadLibrary(string lpFileName);

        // DPI and the designer's layout at 96 DPI
        public enum CURRENT_DPI
        {
            DPI_96,
            DPI_120,
            DPI_144,
            DPI_168,
            DPI_192,
            DPI_384
        }

        /// <summary>
        /// These org_ values are the layout at 96 DPI, which gets multiplied by the scaling factor;
        /// the font sizes have no initializer, so they stay 0 until something assigns them.
        /// </summary>
        public static float org_form_width = 372;
        public static float org_form_height = 192;

        public static float org_button_width = 105;
        public static float org_button_height = 65;
        public static float org_button_x = 14;
        public static float org_button_y = 115;
        public static float org_button_fontsize;

        public static float org_modelabel_width = 227;
        public static float org_modelabel_height = 50;
        public static float org_modelabel_x = 129;
        public static float org_modelabel_y = 14;
        public static float org_modelabel_fontsize;

        public static float org_picturebox_width = 60;
        public static float org_picturebox_height = 60;
        public static float org_picturebox_x = 32;
        public static float org_picturebox_y = 32;

        public static float org_contentlabel_width = 226;
        public static float org_contentlabel_height = 100;
        public static float org_contentlabel_x = 132;
        public static float org_contentlabel_y = 76;
        public static float org_contentlabel_fontsize;

        public static float getDPIScalingFactor()
        {
            // Graphics from a null window handle measures the screen itself.
            using (Graphics graphics = Graphics.FromHwnd(IntPtr.Zero))
            {
                // For example, 120 DPI gives 120 / 96 = 1.25 and 144 DPI gives 1.5.
                return graphics.DpiX / 96f;
            }
        }

        public static CURRENT_DPI getCurrentDPI()
        {
            float scale = getDPIScalingFactor();

            // The checks run from largest to smallest, so each scale goes to the highest threshold
            // it reaches: 1.3 gives DPI_120, 3.0 gives DPI_192, and anything below 1.25 gives
            // DPI_96.
            if (scale >= 4.0f)
            {
                return CURRENT_DPI.DPI_384;
            }
            if (scale >= 2.0f)
            {
                return CURRENT_DPI.DPI_192;
            }
            if (scale >= 1.75f)
            {
                return CURRENT_DPI.DPI_168;
            }
            if (scale >= 1.5f)
            {
                return CURRENT_DPI.DPI_144;
            }
            if (scale >= 1.25f)
            {
                return CURRENT_DPI.DPI_120;
            }
            return CURRENT_DPI.DPI_96;
        }

        // The tray icon from a picture: the picture's HICON and the icon it replaces are released
        public static void setNotifyIconbyBitmap(NotifyIcon notifyIcon, Bitmap bitmap)
        {
            Icon oldicon = notifyIcon.Icon;
            // GetHicon creates an unmanaged icon handle that has to be destroyed explicitly.
            IntPtr hicon = bitmap.GetHicon();

            // The new Icon copies the handle's image at the small icon size, which is why the
            // handle can be destroyed right after this line.
            notifyIcon.Icon = new Icon(Icon.FromHandle(hicon), SystemInformation.SmallIconSize);
            DestroyIcon(hicon);
            // The old icon is disposed only after the replacement is assigned, so the tray never
            // holds a disposed icon.
            oldicon?.Dispose();
        }

        // Quiet Fan (fanless) mode: the vendor's WMI method and the status kept in the registry
        public static string fanlessfuncitonname = "SetFanlessMode";
        public static string[] fanlessparam = { "Fanless" };

        private const string fanlessRegistryKey = "Software\\Briveria\\QuietFan";
        private const string fanlessRegistryValue = "FanlessStatus";

        /// <summary>
        /// paramNames and values are parallel arrays: each name gets the value at the same index,
        /// so values must be at least as long as paramNames.
        /// </summary>
        public static void setFuncbyWmiUseInt(string scope, string className, string methodName, string[] paramNames, Int32[] values)
        {
            try
            {
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope, "SELECT * FROM " + className);
                // The method is invoked once for each instance the query returns; if there are
                // none, nothing is sent.
                foreach (ManagementObject instance in searcher.Get())
                {
                    ManagementBaseObject inParams = instance.GetMethodParameters(methodName);
                    for (int i = 0; i < paramNames.Length; i++)
                    {
                        inParams[paramNames[i]] = values[i];
                    }
                    instance.InvokeMethod(methodName, inParams, null);
                }
            }
            catch (Exception e)
            {
                // Any failure is logged and swallowed, so callers get no sign that the call did
                // not go through.
                Console.WriteLine("setFuncbyWmiUseInt fail: " + e.Message);
                traceStatus("setFuncbyWmiUseInt fail: " + e.Message);
            }
        }

        public static void storeFanlessStatusinRegistry(int status)
        {
            // CreateSubKey opens the key, creating it if it is missing.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(fanlessRegistryKey))
            {
                key.SetValue(fanlessRegistryValue, status, RegistryValueKind.DWord);
            }
        }

        public static int getFanlessStatusinRegistry()
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(fanlessRegistryKey))
            {
                // Returns 0 when either the key or the value is missing.
                return key == null ? 0 : (int)key.GetValue(fanlessRegistryValue, 0);
            }
        }

        public static void restoreFromRegistry()
        {
            Int32[] value = { getFanlessStatusinRegistry() };
            // For example, a stored 1 sends SetFanlessMode with Fanless set to 1.
            setFuncbyWmiUseInt("\\root\\wmi", "BriveriaAtkWmi_WMNB", fanlessfuncitonname, fanlessparam, value);
        }

        // Every tray icon stays visible while QuietFan runs
        private const string explorerRegistryKey = "Software\\Microsoft\\Windows\\CurrentVersion\\Explorer";
        /// <summary>
        /// Holds the value found before the override, or null if EnableAutoTray was absent; calling
        /// the start method twice would save the overridden 0 instead.
        /// </summary>
        private static object org_EnableAutoTray;

        public static void startNotificaitonAlwaysVisiable()
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(explorerRegistryKey))
            {
                org_EnableAutoTray = key.GetValue("EnableAutoTray");
                key.SetValue("EnableAutoTray", 0, RegistryValueKind.DWord);
            }
        }

        public static void endNotificaitonAlwaysVisiable()
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(explorerRegistryKey))
            {
                // A value that was absent before is deleted rather than written, and passing false
                // means a missing value raises no error.
                if (org_EnableAutoTray == null)
                {
                    key.DeleteValue("EnableAutoTray", false);
                }
                else
                {
                    key.SetValue("EnableAutoTray", org_EnableAutoTray, RegistryValueKind.DWord);
                }
            }
        }

        // Trace: one timestamped line a call in the user's temp folder
        public static readonly string traceFile = Path.Combine(Path.GetTempPath(), "QuietFan.log");
        private static readonly object traceLock = new object();

        public static void traceStatus(string status)
        {
            // The lock keeps appends from threads in this process from interleaving; every call
            // opens, appends to and closes the file.
            lock (traceLock)
            {
                // Produces lines such as "2024-01-02 03:04:05.678 status".
                File.AppendAllText(traceFile, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + status + Environment.NewLine);
            }
        }
    }
}
