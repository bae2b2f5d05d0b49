using System;
using System.IO;
using EvlaZo.Common;

namespace EvlaZo.Setting
{
    /// <summary>
    /// 设置项常量。Each settings key string equals its field name.
    /// </summary>
    public static class SettingConstant
    {
        /// <summary>鼠标校准模式的设置键</summary>
        public static string SHOW_MODE_CHECK_MODE = "SHOW_MODE_CHECK_MODE";
        /// <summary>校准模式取值（数字字符串，传给 ctr_set_mouse_calibration_model）：普通</summary>
        public static string SHOW_MODE_CHECK_MODE1 = "1";
        /// <summary>校准模式取值：异形</summary>
        public static string SHOW_MODE_CHECK_MODE2 = "2";

        /// <summary>按键锁定</summary>
        public static string HOTKEY_LOCK_CURRENT_STATE = "HOTKEY_LOCK_CURRENT_STATE";
        /// <summary>
        /// HOTKEY_LOCK_CURRENT_APP_PACK and HOTKEY_LOCK_CURRENT_APP_NAME are keys like
        /// HOTKEY_LOCK_CURRENT_STATE; each string equals its field name.
        /// </summary>
        public static string HOTKEY_LOCK_CURRENT_APP_PACK = "HOTKEY_LOCK_CURRENT_APP_PACK";
        public static string HOTKEY_LOCK_CURRENT_APP_NAME = "HOTKEY_LOCK_CURRENT_APP_NAME";

        /// <summary>
        /// 鼠标锁定在窗口内的快捷键. The two modifier parts hold "Ctrl" and "Alt", or "" when that
        /// modifier is not used; the key part holds its KeyCodeMap label, e.g. "F9".
        /// </summary>
        public static string MOUSE_LOCK_IN_WIN_FUNC_KEY_CTRL = "MOUSE_LOCK_IN_WIN_FUNC_KEY_CTRL";
        /// <summary>
        /// These three keys make up one shortcut. With both modifier parts "", the shortcut is the
        /// bare key, e.g. "F9".
        /// </summary>
        public static string MOUSE_LOCK_IN_WIN_FUNC_KEY_ALT = "MOUSE_LOCK_IN_WIN_FUNC_KEY_ALT";
        public static string MOUSE_LOCK_IN_WIN_FUNC_KEY = "MOUSE_LOCK_IN_WIN_FUNC_KEY";

        /// <summary>截图设置</summary>
        public static string SCREEN_SHOT_SAVE_TYPE = "SCREEN_SHOT_SAVE_TYPE";
        /// <summary>
        /// Per the SCREEN_SHOT_OBJECT summary, stored values are its member names, e.g.
        /// "IMAGE_FORMAT_PNG", not the JPG/PNG/BMP labels below.
        /// </summary>
        public static string SCREEN_SHOT_IMAGE_FORMAT = "SCREEN_SHOT_IMAGE_FORMAT";
        public static string SCREEN_SHOT_IMAGE_QUALITY = "SCREEN_SHOT_IMAGE_QUALITY";
        /// <summary>
        /// Key for the chosen folder; SCREEN_SHOT_SAVED_FOLDER below is the default path.
        /// </summary>
        public static string SETTING_SCREEN_SHOT_AND_RECORD_PATH = "SETTING_SCREEN_SHOT_AND_RECORD_PATH";

        /// <summary>截图、录屏的默认保存目录（无结尾分隔符）</summary>
        public static string SCREEN_SHOT_SAVED_FOLDER = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures) + Path.DirectorySeparatorChar + "EvlaZo";

        /// <summary>截图格式选项的文字</summary>
        public static string ITEM_SCREEN_SHOT_SAVE_TO_FILE_IMAGE_JPG = "JPG";
        /// <summary>
        /// These are display labels only; the SCREEN_SHOT_OBJECT names are what gets stored.
        /// </summary>
        public static string ITEM_SCREEN_SHOT_SAVE_TO_FILE_IMAGE_PNG = "PNG";
        public static string ITEM_SCREEN_SHOT_SAVE_TO_FILE_IMAGE_BMP = "BMP";

        /// <summary>语言选项（"中文" 以 \u 转义写出，显示前经 StringHelper.UnicodeToString）</summary>
        public static string DIALOG_ITEM_LANGUAGE_SET_ZH = "\\u4e2d\\u6587";
        /// <summary>
        /// Unlike the ZH entry, these are plain text and need no unescaping.
        /// </summary>
        public static string DIALOG_ITEM_LANGUAGE_SET_EN = "English";
        public static string DIALOG_ITEM_LANGUAGE_SET_AUTO = "Auto";

        /// <summary>
        /// 截图保存方式和图片格式。The names (ToString) are what the settings file stores.
        /// </summary>
        public enum SCREEN_SHOT_OBJECT
        {
            /// <summary>
            /// The settings file keeps these names, so renaming a member makes older saved values
            /// unreadable; reordering only shifts the underlying int values 0–4.
            /// </summary>
            SAVE_TYPE_FILE,
            SAVE_TYPE_CLIPBOARD,
            IMAGE_FORMAT_JPG,
            IMAGE_FORMAT_PNG,
            IMAGE_FORMAT_BMP
        }

        /// <summary>图片质量说明，后接数值</summary>
        public static string DESC_COMPRESSION_QUALITY
        {
            // These are properties, not fields, so the lookup runs on every access rather than
            // once at type initialisation. A key missing from the language files yields "", not
            // null.
            get { return PropertiesValue.getMessage("tg.setting.item.screen.shot.compression.quality"); }
        }

        public static string ITEM_SCREEN_SHOT_SAVE_TYPE
        {
            get { return PropertiesValue.getMessage("tg.setting.item.screen.shot.save.type"); }
        }

        public static string ITEM_SCREEN_SHOT_SAVE_TO_FILE
        {
            get { return PropertiesValue.getMessage("tg.setting.item.screen.shot.save.to.file"); }
        }

        public static string ITEM_SCREEN_SHOT_SAVE_TO_CLIPBOARD
        {
            get { return PropertiesValue.getMessage("tg.setting.item.screen.shot.save.to.clipboard"); }
        }

        /// <summary>USB 模拟点击提示</summary>
        public static string TIP_USB_MOCK_CLICK_REMIND
        {
            get { return PropertiesValue.getMessage("tg.setting.item.tip.usb.mock.click"); }
        }

        public static string TIP_USB_MOCK_CLICK_WARN
        {
            get { return PropertiesValue.getMessage("tg.setting.item.warn.usb.mock.click"); }
        }
    }
}
