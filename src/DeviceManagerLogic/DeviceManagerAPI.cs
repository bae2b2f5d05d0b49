using System;
using System.Runtime.InteropServices;

namespace EvlaZo.DeviceManagerInterface
{
    /// <summary>
    /// The native device manager (DeviceManager.dll): it runs ADB, prepares the phone (daemon, APK,
    /// port forwards) and reports every step through the callback given to Start, on its own
    /// thread. Device and list handles in the callback are 32-bit; read them with DeviceAPI and
    /// DeviceListAPI.
    /// </summary>
    public class DeviceManagerAPI
    {
        /// <summary>
        /// The native side holds this through a raw pointer: the caller keeps the delegate
        /// referenced while the manager runs.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int DeviceManagerCallback(IntPtr handle, uint message, uint wParam, uint lParam);

        [DllImport("DeviceManager.dll", CallingConvention = CallingConvention.Cdecl)]
        public extern static void DeviceManagerSetLogFilePath(string path);

        [DllImport("DeviceManager.dll", CallingConvention = CallingConvention.Cdecl)]
        private extern static void DeviceManagerSetDaemonStartCmdline(string cmdline);

        [DllImport("DeviceManager.dll", CallingConvention = CallingConvention.Cdecl)]
        private extern static void DeviceManagerSetADBPath(string path);

        [DllImport("DeviceManager.dll", CallingConvention = CallingConvention.Cdecl)]
        private extern static void DeviceManagerSetDaemonLocalDir(string dir);

        [DllImport("DeviceManager.dll", CallingConvention = CallingConvention.Cdecl)]
        private extern static void DeviceManagerSetServiceLocalDir(string dir);

        [DllImport("DeviceManager.dll", CallingConvention = CallingConvention.Cdecl)]
        private extern static void DeviceManagerStart(
            [MarshalAs(UnmanagedType.FunctionPtr)] DeviceManagerCallback callback, IntPtr notifyWnd, IntPtr ownerWnd);

        [DllImport("DeviceManager.dll", CallingConvention = CallingConvention.Cdecl)]
        private extern static void DeviceManagerStartActive(string vid);

        [DllImport("DeviceManager.dll", CallingConvention = CallingConvention.Cdecl)]
        private extern static void DeviceManagerScan();

        public void SetDaemonStartCmdline(string cmdline)
        {
            DeviceManagerSetDaemonStartCmdline(cmdline);
        }

        public void SetADBPath(string path)
        {
            DeviceManagerSetADBPath(path);
        }

        public void SetDaemonLocalDir(string dir)
        {
            DeviceManagerSetDaemonLocalDir(dir);
        }

        public void SetServiceLocalDir(string dir)
        {
            DeviceManagerSetServiceLocalDir(dir);
        }

        /// <summary>
        /// Callbacks begin at once, on the manager's thread.
        /// </summary>
        public void Start(DeviceManagerCallback callback, IntPtr notifyWnd, IntPtr ownerWnd)
        {
            DeviceManagerStart(callback, notifyWnd, ownerWnd);
        }

        /// <summary>
        /// Device activation for the USB vendor given as 4-digit hex ("18D1").
        /// </summary>
        public void StartActive(string vid)
        {
            DeviceManagerStartActive(vid);
        }

        public void Scan()
        {
            DeviceManagerScan();
        }
    }
}
