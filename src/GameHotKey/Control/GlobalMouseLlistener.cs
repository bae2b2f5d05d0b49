using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace EvlaZo.GameHotKey.Control
{
    /// <summary>
    /// The mouse while aiming (Windows): the cursor kept inside a screen rectangle, and the raw
    /// movement of the mouse, which goes on at the rectangle's edge.
    /// </summary>
    public static class GlobalMouseLlistener
    {
        private const int WM_INPUT = 0x00FF;
        private const uint RID_INPUT = 0x10000003;
        private const int RIM_TYPEMOUSE = 0;
        private const uint RIDEV_REMOVE = 0x00000001;
        private const uint RIDEV_INPUTSINK = 0x00000100;
        private const int MOUSE_MOVE_ABSOLUTE = 0x01;

        [StructLayout(LayoutKind.Sequential)]
        private struct RAWINPUTDEVICE
        {
            public ushort usUsagePage;
            public ushort usUsage;
            public uint dwFlags;
            public IntPtr hwndTarget;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct RAWINPUTHEADER
        {
            public uint dwType;
            public uint dwSize;
            public IntPtr hDevice;
            public IntPtr wParam;
        }

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool RegisterRawInputDevices(RAWINPUTDEVICE[] pRawInputDevices, uint uiNumDevices, uint cbSize);

        [DllImport("user32.dll")]
        private static extern uint GetRawInputData(IntPtr hRawInput, uint uiCommand, IntPtr pData, ref uint pcbSize, uint cbSizeHeader);

        private static RawMouseFilter rawMouseFilter = null;

        /// <summary>
        /// Keeps the cursor inside the rectangle (screen pixels).
        /// </summary>
        public static void startMouseMoveRange(Rectangle screenRect)
        {
            Cursor.Clip = screenRect;
        }

        /// <summary>
        /// Lets the cursor go; winLoc is the window's place when the lock ends.
        /// </summary>
        public static void stoopMouseMoveRange(Point winLoc)
        {
            Cursor.Clip = Rectangle.Empty;
        }

        /// <summary>
        /// Every raw mouse movement (dx, dy) goes to onMove until stopMouseMoveListener. Call on the
        /// thread of the window's message loop, which the movements arrive through.
        /// </summary>
        public static void startMouseMoveListener(IntPtr hWnd, Action<int, int> onMove)
        {
            stopMouseMoveListener();
            if (registerMouse(RIDEV_INPUTSINK, hWnd))
            {
                rawMouseFilter = new RawMouseFilter(onMove);
                Application.AddMessageFilter(rawMouseFilter);
            }
            else
            {
                Log.UserErr("startMouseMoveListener - register the raw mouse failed. error = { " + Marshal.GetLastWin32Error() + " }.");
            }
        }

        public static void stopMouseMoveListener()
        {
            if (rawMouseFilter != null)
            {
                Application.RemoveMessageFilter(rawMouseFilter);
                rawMouseFilter = null;
                registerMouse(RIDEV_REMOVE, IntPtr.Zero);
            }
        }

        private static bool registerMouse(uint flags, IntPtr hWnd)
        {
            RAWINPUTDEVICE[] devices = new RAWINPUTDEVICE[1];
            devices[0].usUsagePage = 0x01;
            devices[0].usUsage = 0x02;
            devices[0].dwFlags = flags;
            devices[0].hwndTarget = hWnd;
            return RegisterRawInputDevices(devices, 1, (uint)Marshal.SizeOf(typeof(RAWINPUTDEVICE)));
        }

        private class RawMouseFilter : IMessageFilter
        {
            private Action<int, int> onMove;

            public RawMouseFilter(Action<int, int> onMove)
            {
                this.onMove = onMove;
            }

            /// <summary>
            /// Reads the RAWMOUSE after the header: usFlags (2 bytes and 2 of padding), ulButtons,
            /// ulRawButtons, then lLastX and lLastY. The message goes on to the window.
            /// </summary>
            public bool PreFilterMessage(ref Message m)
            {
                if (m.Msg == WM_INPUT)
                {
                    uint headerSize = (uint)Marshal.SizeOf(typeof(RAWINPUTHEADER));
                    uint size = 0;
                    GetRawInputData(m.LParam, RID_INPUT, IntPtr.Zero, ref size, headerSize);
                    IntPtr buffer = Marshal.AllocHGlobal((int)size);
                    try
                    {
                        if (GetRawInputData(m.LParam, RID_INPUT, buffer, ref size, headerSize) == size
                            && Marshal.ReadInt32(buffer) == RIM_TYPEMOUSE)
                        {
                            int flags = Marshal.ReadInt16(buffer, (int)headerSize);
                            int dx = Marshal.ReadInt32(buffer, (int)headerSize + 12);
                            int dy = Marshal.ReadInt32(buffer, (int)headerSize + 16);
                            if ((flags & MOUSE_MOVE_ABSOLUTE) == 0 && (dx != 0 || dy != 0))
                            {
                                onMove(dx, dy);
                            }
                        }
                    }
                    finally
                    {
                        Marshal.FreeHGlobal(buffer);
                    }
                }
                return false;
            }
        }
    }
}
