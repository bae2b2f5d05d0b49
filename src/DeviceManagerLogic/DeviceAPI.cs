/*
 * Declares the native DeviceManager.dll functions that read one device by its handle. Each uses
 * the cdecl convention and takes a uint handle as its only argument. Text getters return an IntPtr
 * into native memory, which a caller turns into a string with Marshal.PtrToStringAnsi. Number
 * getters return the value itself. The three bool functions use default bool marshaling, a 4-byte
 * Win32 BOOL, so any nonzero native result reads as true.
 */
using System;
using System.Runtime.InteropServices;

namespace EvlaZo.DeviceInterface
{
    /// <summary>
    /// Reads one device of the native device manager by its 32-bit handle. The strings are ANSI
    /// texts owned by the native side (read them, never free them); DeviceGetPorts points to six
    /// 16-bit ports: control, native screen, push data, java control, screen, audio.
    /// </summary>
    public static class DeviceAPI
    {
        /// <summary>
        /// If a text getter returns IntPtr.Zero, Marshal.PtrToStringAnsi gives null rather than a
        /// string, so callers should check for it before using the text.
        /// </summary>
        [DllImport("DeviceManager.dll", CallingConvention = CallingConvention.Cdecl)]
        public extern static IntPtr DeviceGetADBSerial(uint device);

        [DllImport("DeviceManager.dll", CallingConvention = CallingConvention.Cdecl)]
        public extern static IntPtr DeviceGetUSBSerial(uint device);

        [DllImport("DeviceManager.dll", CallingConvention = CallingConvention.Cdecl)]
        public extern static IntPtr DeviceGetUSBVendor(uint device);

        [DllImport("DeviceManager.dll", CallingConvention = CallingConvention.Cdecl)]
        public extern static IntPtr DeviceGetUSBProduct(uint device);

        [DllImport("DeviceManager.dll", CallingConvention = CallingConvention.Cdecl)]
        public extern static IntPtr DeviceGetProductModel(uint device);

        [DllImport("DeviceManager.dll", CallingConvention = CallingConvention.Cdecl)]
        public extern static IntPtr DeviceGetProductManufacturer(uint device);

        [DllImport("DeviceManager.dll", CallingConvention = CallingConvention.Cdecl)]
        public extern static IntPtr DeviceGetProductBrand(uint device);

        [DllImport("DeviceManager.dll", CallingConvention = CallingConvention.Cdecl)]
        public extern static IntPtr DeviceGetSDKVersion(uint device);

        [DllImport("DeviceManager.dll", CallingConvention = CallingConvention.Cdecl)]
        public extern static IntPtr DeviceGetConnectionTypeString(uint device);

        /// <summary>
        /// The i-th port sits 2*i bytes past the pointer, so the screen port (fifth in order) is at
        /// byte 8 and audio at byte 10. Read each with Marshal.ReadInt16 and cast to ushort so
        /// ports above 32767 do not come out negative.
        /// </summary>
        [DllImport("DeviceManager.dll", CallingConvention = CallingConvention.Cdecl)]
        public extern static IntPtr DeviceGetPorts(uint device);

        /// <summary>
        /// StartActive expects the vendor as four hex digits, which vid.ToString("X4") gives:
        /// 0x18D1 becomes "18D1".
        /// </summary>
        [DllImport("DeviceManager.dll", CallingConvention = CallingConvention.Cdecl)]
        public extern static uint DeviceGetVid(uint device);

        [DllImport("DeviceManager.dll", CallingConvention = CallingConvention.Cdecl)]
        public extern static uint DeviceGetPid(uint device);

        [DllImport("DeviceManager.dll", CallingConvention = CallingConvention.Cdecl)]
        public extern static uint DeviceGetFlags(uint device);

        [DllImport("DeviceManager.dll", CallingConvention = CallingConvention.Cdecl)]
        public extern static int DeviceGetError(uint device);

        [DllImport("DeviceManager.dll", CallingConvention = CallingConvention.Cdecl)]
        public extern static bool DeviceIsInterfaceEnabled(uint device);

        [DllImport("DeviceManager.dll", CallingConvention = CallingConvention.Cdecl)]
        public extern static bool DeviceIsDriverInstalled(uint device);

        [DllImport("DeviceManager.dll", CallingConvention = CallingConvention.Cdecl)]
        public extern static bool DeviceIsDriverStarted(uint device);
    }
}
