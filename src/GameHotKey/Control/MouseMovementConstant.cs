namespace EvlaZo.GameHotKey.Control
{
    /// <summary>
    /// Touch states sent to the phone in XYPoint.EventType, under the names the mouse code uses.
    /// </summary>
    public class MouseMovementConstant
    {
        /// <summary>
        /// Same numbers as IClientConstants.MRCP_MOUSE_KEYSTATE_*: 0 move, 1 up, 2 down.
        /// </summary>
        public enum ButtonMask
        {
            MouseMove = 0,
            MouseUpNotMove = 1,
            MouseDownNotMove = 2
        }
    }
}
