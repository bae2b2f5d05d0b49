namespace EvlaZo.Common
{
    /// <summary>
    /// The phone's "type_connection" field in its UDP discovery message.
    /// </summary>
    public enum DiscoverDeviceType
    {
        WIFI = 0,
        BROADCAST = 1
    }
}
