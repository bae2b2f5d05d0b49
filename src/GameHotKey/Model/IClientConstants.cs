/*
 * Integer codes for input events: the event kind (1 for mouse, 2 for key), mouse key states, a
 * click code, and key codes for mobile buttons and navigation keys. Many of them are marked as
 * reserved. The class has no access modifier, so it is internal to the assembly.
 */
namespace EvlaZo.GameHotKey.Model
{
    class IClientConstants
    {
        // 操作类型 鼠标 按键 
        public const int MRCP_KEY_EVENT_VALUE = 2;
        public const int MRCP_MOUSE_EVENT_VALUE = 1;

        //保留
        public const int MRCP_MOUSE_KEYSTATE_MOVE = 0;

        //保留
        public const int MRCP_MOUSE_KEYSTATE_UP = 1;

        //保留
        public const int MRCP_MOUSE_KEYSTATE_DOWN = 2;

        /// <summary>
        /// This continues the mouse state numbering, which runs from 0 to 2, with the value 3.
        /// </summary>
        public const int MRCP_KEY_CLICK = 3;

        //保留
        public const int MOBILE_KEY_POWER = 65479;
        //保留 
        public const int MOBILE_KEY_HOME = 65360;
        //保留 
        public const int MOBILE_KEY_MENU = 65470;
        //保留 

        public const int MOBILE_KEY_BACK = 65307;

        //保留 
        public const int MOBILE_KEY_SEARCH = 65507;

        /// <summary>
        /// Tab, Backspace, Space and Enter use their ASCII character codes, while the other mobile
        /// key codes are above 65000.
        /// </summary>
        public const int MOBILE_KEY_TAB = 9;

        public const int MOBILE_KEY_BACKSPACE = 8;

        public const int MOBILE_KEY_SPACE = 32;

        public const int MOBILE_KEY_ENTER = 13;

        public const int MOBILE_EKY_UP = 65362;//保留
        public const int MOBILE_EKY_DOWN = 65364;//保留
        public const int MOBILE_EKY_LEFT = 65361;//保留
        public const int MOBILE_KEY_RIGHT = 65363;//保留
        public const int MOBILE_KEY_RECEN_APP = 65440;
    }
}
