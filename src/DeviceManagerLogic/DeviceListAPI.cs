using System.Runtime.InteropServices;

namespace EvlaZo.DeviceListInterface
{
    /// <summary>
    /// Reads a device list of the native device manager (the lParam of ADB_DEVICE_CHANGED). A
    /// negative length means the list could not be read; the items are DeviceAPI handles.
    /// </summary>
    public static class DeviceListAPI
    {
        [DllImport("DeviceManager.dll", CallingConvention = CallingConvention.Cdecl)]
        public extern static int DeviceListLength(uint list);

        [DllImport("DeviceManager.dll", CallingConvention = CallingConvention.Cdecl)]
        public extern static uint DeviceListGetByIndex(uint list, int index);
    }
}
