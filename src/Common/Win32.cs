/*
 * Reads the mouse cursor's screen position through user32 into a POINT laid out like the native
 * structure.
 */
using System.Runtime.InteropServices;

namespace EvlaZo.Common
{
    /// <summary>
    /// user32 调用
    /// </summary>
    public static class Win32
    {
        /// <summary>
        /// Sequential layout keeps X before Y, as the native POINT has them.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct POINT
        {
            public int X;
            public int Y;
        }

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool GetCursorPos(ref POINT pt);
    }
}
