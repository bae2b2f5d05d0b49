namespace EvlaZo
{
    /// <summary>
    /// Results of the ConnectAPI wrappers. Failures are negative (callers test ret &lt; 0);
    /// -1 and -2 are already taken by CreateDevice and ConnectDevice.
    /// </summary>
    public enum ConnectStatus
    {
        ENUM_D_ERR_OK = 0,
        ENUM_D_ERR_NO_BUFFER = -3
    }
}
