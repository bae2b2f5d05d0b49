using System;
using System.Windows.Forms;
using EvlaZo.Common;
using EvlaZo.GameHotKey.Control;

namespace EvlaZo.Setting
{
    /// <summary>
    /// The input tab of the settings window: the shortcut that locks the mouse inside the window,
    /// saved as three settings (Ctrl part, Alt part, key). Default: Ctrl+Alt+F9.
    /// </summary>
    public class SettingForShortcut
    {
        private static string FUNC_KEY_CTRL = "Ctrl";
        private static string FUNC_KEY_ALT = "Alt";
        private static string FUNC_KEY_DEFAULT = "F9";

        private Form_Setting formSetting;

        public SettingForShortcut(Form_Setting formSetting)
        {
            this.formSetting = formSetting;

            LoadEvents();
        }

        public void LoadInputSetText()
        {
            formSetting.hotkeyLabel.Text = PropertiesValue.getMessage("tg.setting.item.shortcut.title");
            formSetting.lockMouseLabel.Text = PropertiesValue.getMessage("tg.setting.item.shortcut.mouse.lock.in.window");
            formSetting.lockMouseTip.Text = PropertiesValue.getMessage("tg.setting.item.shortcut.tip");
            formSetting.resetHotkeyBtn.Text = PropertiesValue.getMessage("tg.setting.dialog.reset");

            //当前快捷键
            formSetting.lockMouseTextBox1.Text = getMouseLockInWinFuncKeyCtrlStr();
            formSetting.lockMouseTextBox2.Text = getMouseLockInWinFuncKeyAltStr();
            formSetting.lockMouseTextBox3.Text = getMouseLockInWinFuncKeyStr();
        }

        private void LoadEvents()
        {
            formSetting.lockMouseTextBox1.KeyDown += new KeyEventHandler(LockMouseTextBox_KeyDown);
            formSetting.lockMouseTextBox2.KeyDown += new KeyEventHandler(LockMouseTextBox_KeyDown);
            formSetting.lockMouseTextBox3.KeyDown += new KeyEventHandler(LockMouseTextBox_KeyDown);
            formSetting.resetHotkeyBtn.Click += new EventHandler(ResetHotkeyBtn_Click);
        }

        /// <summary>
        /// A key pressed in any of the three boxes becomes the new shortcut, with the Ctrl and Alt
        /// held together with it. Shift, Ctrl and Alt alone, and keys without a label (Esc,
        /// Backspace...), change nothing.
        /// </summary>
        private void LockMouseTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            int code = (int)e.KeyCode;
            if (code == (int)Keys.ShiftKey || code == (int)Keys.ControlKey || code == (int)Keys.Menu || KeyCodeMap.isShieldKeyCode(code))
            {
                return;
            }
            saveMouseLockInWinFuncKey(e.Control ? FUNC_KEY_CTRL : "", e.Alt ? FUNC_KEY_ALT : "", KeyCodeMap.getKey(code));
            LoadInputSetText();
            formSetting.hotkeyLabel.Focus();
        }

        private void ResetHotkeyBtn_Click(object sender, EventArgs e)
        {
            saveMouseLockInWinFuncKey(FUNC_KEY_CTRL, FUNC_KEY_ALT, FUNC_KEY_DEFAULT);
            LoadInputSetText();
        }

        private static void saveMouseLockInWinFuncKey(string ctrl, string alt, string key)
        {
            SettingValue.getInstance().saveSettingValue(SettingConstant.MOUSE_LOCK_IN_WIN_FUNC_KEY_CTRL, ctrl);
            SettingValue.getInstance().saveSettingValue(SettingConstant.MOUSE_LOCK_IN_WIN_FUNC_KEY_ALT, alt);
            SettingValue.getInstance().saveSettingValue(SettingConstant.MOUSE_LOCK_IN_WIN_FUNC_KEY, key);
            Log.SystemInfo("saveMouseLockInWinFuncKey - " + ctrl + "+" + alt + "+" + key);
        }

        /// <summary>
        /// A saved empty part stays empty (that modifier is not used); a missing key gives the
        /// default.
        /// </summary>
        private static string getFuncKeyValue(string key, string defValue)
        {
            if (SettingValue.getInstance().isExistKey(key))
            {
                return SettingValue.getInstance().getSettingValue(key);
            }
            return defValue;
        }

        public static string getMouseLockInWinFuncKeyCtrlStr()
        {
            return getFuncKeyValue(SettingConstant.MOUSE_LOCK_IN_WIN_FUNC_KEY_CTRL, FUNC_KEY_CTRL);
        }

        public static string getMouseLockInWinFuncKeyAltStr()
        {
            return getFuncKeyValue(SettingConstant.MOUSE_LOCK_IN_WIN_FUNC_KEY_ALT, FUNC_KEY_ALT);
        }

        public static string getMouseLockInWinFuncKeyStr()
        {
            return getFuncKeyValue(SettingConstant.MOUSE_LOCK_IN_WIN_FUNC_KEY, FUNC_KEY_DEFAULT);
        }

        /// <summary>
        /// Locks the cursor inside the phone panel, or releases it when it is locked. The engine
        /// turns the right panel's lock icon and shows GameMouseLockInWinSuccess (with the unlock
        /// shortcut when locked). Does nothing while no phone is connected.
        /// </summary>
        public static void doMouseLockHandler(Form_Control mainForm)
        {
            GameControlMode controlMode = mainForm.getGameControlMode();
            if (!mainForm.IsDeviceConnected())
            {
                return;
            }
            bool isLocked = !controlMode.IsManualOpenMouseLock();
            Log.UserInfo("doMouseLockHandler - mouse locked in window: " + isLocked);
            if (isLocked)
            {
                controlMode.mouseLockInWin(true);
            }
            else
            {
                controlMode.mouseUnLockInWin(true);
            }
        }
    }
}
