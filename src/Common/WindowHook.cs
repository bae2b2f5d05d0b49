using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace EvlaZo.Common
{
    /// <summary>
    /// 查找并激活已运行的实例
    /// </summary>
    public static class WindowHook
    {
        private const int SW_RESTORE = 9;

        [DllImport("user32.dll")]
        private static extern bool ShowWindowAsync(IntPtr hWnd, int cmdShow);

        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        /// <summary>
        /// The other process started from the same program file, or null.
        /// </summary>
        public static Process RunningInstance()
        {
            Process current = Process.GetCurrentProcess();
            foreach (Process process in Process.GetProcessesByName(current.ProcessName))
            {
                if (process.Id != current.Id
                    && string.Equals(process.MainModule.FileName, current.MainModule.FileName, StringComparison.OrdinalIgnoreCase))
                {
                    return process;
                }
            }
            return null;
        }

        /// <summary>
        /// Restores the instance's main window and brings it to the front.
        /// </summary>
        public static void HandleRunningInstance(Process instance)
        {
            ShowWindowAsync(instance.MainWindowHandle, SW_RESTORE);
            SetForegroundWindow(instance.MainWindowHandle);
        }
    }
}
