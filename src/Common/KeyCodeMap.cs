using System.Collections.Generic;

namespace EvlaZo.Common
{
    /// <summary>
    /// Key code to label and back. Keyboard keys use Windows virtual-key codes (left and right
    /// Shift, Ctrl and Alt are folded into 16, 17 and 18 by the callers). Mouse buttons, the wheel
    /// and side buttons use the negative codes of GameHotkeyConstant. A code without a label here
    /// cannot be mapped (isShieldKeyCode).
    /// </summary>
    public static class KeyCodeMap
    {
        private static Dictionary<int, string> codeToKey = new Dictionary<int, string>();
        private static Dictionary<string, int> keyToCode = new Dictionary<string, int>();

        static KeyCodeMap()
        {
            put(9, "Tab");
            put(13, "Enter");
            put(16, "Shift");
            put(17, "Ctrl");
            put(18, "Alt");
            put(20, "CapsLock");
            put(32, "Space");
            put(33, "PgUp");
            put(34, "PgDn");
            put(35, "End");
            put(36, "Home");
            put(37, "←");
            put(38, "↑");
            put(39, "→");
            put(40, "↓");
            put(45, "Insert");
            put(46, "Delete");
            for (int i = 0; i <= 9; i++)
            {
                put(48 + i, i.ToString());          // 0-9
                put(96 + i, "Num" + i);             // 小键盘 0-9
            }
            for (int i = 0; i < 26; i++)
            {
                put(65 + i, ((char)('A' + i)).ToString());
            }
            put(106, "Num*");
            put(107, "Num+");
            put(109, "Num-");
            put(110, "Num.");
            for (int i = 1; i <= 12; i++)
            {
                put(111 + i, "F" + i);              // F1-F12 = 112-123
            }
            put(186, ";");
            put(187, "=");
            put(188, ",");
            put(189, "-");
            put(190, ".");
            put(191, "/");
            put(192, "`");
            put(219, "[");
            put(220, "\\");
            put(221, "]");
            put(222, "'");

            // 鼠标
            put(GameHotkeyConstant.CUSTOM_MOUSE_CODE_LEFT, GameHotkeyConstant.MOUSE_LEFT_LABEL);
            put(GameHotkeyConstant.CUSTOM_MOUSE_CODE_MIDDLE, GameHotkeyConstant.MOUSE_MIDDLE_LABEL);
            put(GameHotkeyConstant.CUSTOM_MOUSE_CODE_RIGHT, GameHotkeyConstant.MOUSE_RIGHT_LABEL);
            put(GameHotkeyConstant.CUSTOM_MOUSE_CODE_WHEEL_UP, GameHotkeyConstant.MOUSE_WHEEL_UP);
            put(GameHotkeyConstant.CUSTOM_MOUSE_CODE_WHEEL_DOWN, GameHotkeyConstant.MOUSE_WHEEL_DOWN);
            put(GameHotkeyConstant.CUSTOM_MOUSE_SIDE_CODE_4, GameHotkeyConstant.MOUSE_SIDE_CODE_4_LABEL);
            put(GameHotkeyConstant.CUSTOM_MOUSE_SIDE_CODE_5, GameHotkeyConstant.MOUSE_SIDE_CODE_5_LABEL);
            put(GameHotkeyConstant.CUSTOM_MOUSE_SIDE_CODE_6, GameHotkeyConstant.MOUSE_SIDE_CODE_6_LABEL);
            put(GameHotkeyConstant.CUSTOM_MOUSE_SIDE_CODE_7, GameHotkeyConstant.MOUSE_SIDE_CODE_7_LABEL);
            put(GameHotkeyConstant.CUSTOM_MOUSE_SIDE_CODE_8, GameHotkeyConstant.MOUSE_SIDE_CODE_8_LABEL);
            put(GameHotkeyConstant.CUSTOM_MOUSE_SIDE_CODE_9, GameHotkeyConstant.MOUSE_SIDE_CODE_9_LABEL);
            put(GameHotkeyConstant.CUSTOM_MOUSE_SIDE_CODE_10, GameHotkeyConstant.MOUSE_SIDE_CODE_10_LABEL);
            put(GameHotkeyConstant.CUSTOM_MOUSE_SIDE_CODE_11, GameHotkeyConstant.MOUSE_SIDE_CODE_11_LABEL);
            put(GameHotkeyConstant.CUSTOM_MOUSE_SIDE_CODE_12, GameHotkeyConstant.MOUSE_SIDE_CODE_12_LABEL);
            put(GameHotkeyConstant.CUSTOM_MOUSE_SIDE_CODE_13, GameHotkeyConstant.MOUSE_SIDE_CODE_13_LABEL);
            put(GameHotkeyConstant.CUSTOM_MOUSE_SIDE_CODE_14, GameHotkeyConstant.MOUSE_SIDE_CODE_14_LABEL);
            put(GameHotkeyConstant.CUSTOM_MOUSE_SIDE_CODE_15, GameHotkeyConstant.MOUSE_SIDE_CODE_15_LABEL);
        }

        /// <summary>
        /// An empty label (a text missing from the language file) is kept for the code but is
        /// not looked up backwards.
        /// </summary>
        private static void put(int code, string key)
        {
            codeToKey[code] = key;
            if (!string.IsNullOrEmpty(key) && !keyToCode.ContainsKey(key))
            {
                keyToCode.Add(key, code);
            }
        }

        /// <summary>
        /// 键值 -> 显示文字. An unknown code gives "".
        /// </summary>
        public static string getKey(int code)
        {
            string key;
            if (codeToKey.TryGetValue(code, out key) && key != null)
            {
                return key;
            }
            return "";
        }

        /// <summary>
        /// 显示文字 -> 键值. An unknown or empty label gives 0, which getKey turns back into "".
        /// </summary>
        public static int getKeyCode(string key)
        {
            int code;
            if (key != null && keyToCode.TryGetValue(key, out code))
            {
                return code;
            }
            return 0;
        }

        public static bool isValidInteger(object value)
        {
            int result;
            return value != null && int.TryParse(value.ToString().Trim(), out result);
        }

        /// <summary>
        /// 屏蔽的键: every code without a label (Esc, Backspace, the Windows keys, a 0 from an
        /// unmapped key...).
        /// </summary>
        public static bool isShieldKeyCode(int code)
        {
            return !codeToKey.ContainsKey(code);
        }
    }
}
