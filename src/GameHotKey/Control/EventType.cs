namespace EvlaZo.GameHotKey.Control
{
    /// <summary>
    /// Touch event kind sent to the phone in XYPoint.EventType: 0 move, 1 release, 2 press.
    /// </summary>
    public enum EventType
    {
        MOVE = 0,
        END = 1,
        BEGIN = 2
    }
}
