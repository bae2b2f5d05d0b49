namespace EvlaZo.Common
{
    /// <summary>
    /// Connection kind passed (as int) to Connection.StartConnect; same numbers as the device's
    /// connect mode: 0 WiFi, 1 USB.
    /// </summary>
    public enum ConnectionType
    {
        Wifi = 0,
        Usb = 1
    }
}
