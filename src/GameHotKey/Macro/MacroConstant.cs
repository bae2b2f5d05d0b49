/*
 * Holds the macro command vocabulary: a COMMAND enum that gives each instruction a numeric code,
 * paired Chinese and English command names, argument separators, and two regexes that split a
 * macro line into a command word and its arguments. The description strings are read from the
 * message resources once, when the class is first used. checkValidCmd tries the Chinese pattern
 * first and then the English one. It returns the first Match that succeeds, with the command word
 * in group 1 and the optional rest of the line in group 2, or null when neither pattern fits.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using EvlaZo.Common;

namespace EvlaZo.GameHotKey.Macro
{
    public class MacroConstant
    {
        //二进制文件中的宏命令指令
        public enum COMMAND
        {
            /// <summary>
            /// The values run from 0 to 16 with no gaps. The number, not the member name, is what a
            /// stored code maps to, so changing a value changes which instruction an existing code
            /// means.
            /// </summary>
            SIZE = 0,
            MOVE = 1,
            KEY = 2,
            SLIDE = 3,
            CLICK = 4,
            PRESS = 5,
            RELEASE = 6,
            LOOP = 7,
            ENTERSHOTMODE = 8,
            EXITSHOTMODE = 9,
            DELAY = 10,
            AIMRESET = 11,
            DIRECTIONRESET = 12,
            SHOTMODESWITCH = 13,
            LONGPRESS = 14,
            FINDIMAGE = 15,
            SMARTKEY = 16,
        }

        //新版宏命令可用指令名称 中文
        public const string MACRO_COMMAND_SIZE_CN = "分辨率";
        /// <summary>
        /// Each command has a _CN and an _EN name. The English names are plain letters, which
        /// regExeEN accepts, and the Chinese names are CJK characters, which regExeCN accepts.
        /// </summary>
        public const string MACRO_COMMAND_SIZE_EN = "Size";

        public const string MACRO_COMMAND_MOVE_CN = "移动";
        public const string MACRO_COMMAND_MOVE_EN = "Move";

        public const string MACRO_COMMAND_CLICK_CN = "点击";
        public const string MACRO_COMMAND_CLICK_EN = "Click";

        public const string MACRO_COMMAND_SLIDE_CN = "滑动";
        public const string MACRO_COMMAND_SLIDE_EN = "Slide";

        public const string MACRO_COMMAND_PRESS_CN = "按下键盘按键";
        public const string MACRO_COMMAND_PRESS_EN = "PressKeyboard";

        public const string MACRO_COMMAND_RELEASE_CN = "松开键盘按键";
        public const string MACRO_COMMAND_RELEASE_EN = "ReleaseKeyboard";

        public const string MACRO_COMMAND_LONGPRESS_CN = "长按";
        public const string MACRO_COMMAND_LONGPRESS_EN = "LongPress";

        public const string MACRO_COMMAND_LOOP_CN = "循环";
        public const string MACRO_COMMAND_LOOP_EN = "Loop";

        public const string MACRO_COMMAND_KEY_CN = "按已配置按键";
        public const string MACRO_COMMAND_KEY_EN = "Key";

        public const string MACRO_COMMAND_ENTERSHOTMODE_CN = "进入射击模式";
        public const string MACRO_COMMAND_ENTERSHOTMODE_EN = "EnterShotMode";

        public const string MACRO_COMMAND_EXITSHOTMODE_CN = "退出射击模式";
        public const string MACRO_COMMAND_EXITSHOTMODE_EN = "ExitShotMode";

        public const string MACRO_COMMAND_DELAY_CN = "延时";
        public const string MACRO_COMMAND_DELAY_EN = "Delay";
        
        public const string MACRO_COMMAND_AIMRESET_CN = "准心重置";
        public const string MACRO_COMMAND_AIMRESET_EN = "Aimreset";

        public const string MACRO_COMMAND_DIRECTION_CN = "方向键重置";
        public const string MACRO_COMMAND_DIRECTION_EN = "DirectionReset";

        public const string MACRO_COMMAND_SHOT_MODE_SWITCH_CN = "射击模式开关";
        public const string MACRO_COMMAND_SHOT_MODE_SWITCH_EN = "ShotModeSwitch";

        public const string MACRO_COMMAND_FIND_IMAGE_CN = "找图";
        public const string MACRO_COMMAND_FIND_IMAGE_EN = "FindImage";

        public const string MACRO_COMMAND_SMART_KEY_CN = "智能按键";
        public const string MACRO_COMMAND_SMART_KEY_EN = "SmartKey";

        /// <summary>
        /// SEPARATOR is a regex pattern that matches any run of whitespace between arguments, while
        /// SEPARATOR_SPACE is a single literal space.
        /// </summary>
        public static string MACRO_COMMAND_SEPARATOR = "\\s+";
        public static string MACRO_COMMAND_SEPARATOR_SPACE = " ";
        public static string MACRO_COMMAND_LINE_BREAK = "\n";

        /// <summary>
        /// The pattern is optional leading whitespace, then letters as group 1, then a word
        /// boundary, then the rest of the line as group 2 with its leading space kept. For example,
        /// "Click 100 200" gives group 1 "Click" and group 2 " 100 200".
        /// </summary>
        public static string regExeEN = "^\\s*([a-zA-Z]+)\\b(.+)?$";
        /// <summary>
        /// This has the same shape as regExeEN, but group 1 takes characters in the CJK range, so a
        /// line such as "点击 100 200" gives group 1 "点击".
        /// </summary>
        public static string regExeCN = "^\\s*([\\u4e00-\\u9fa5]+)\\b(.+)?$";


        /// <summary>
        /// Both are evaluated on an empty string during type initialisation. Each pattern needs at
        /// least one letter, so both start as unsuccessful Match objects, and checkValidCmd does
        /// not use them.
        /// </summary>
        public static Match matcherCN = Regex.Match("", MacroConstant.regExeCN);
        public static Match matcherEN = Regex.Match("", MacroConstant.regExeEN);

        public static long MACRO_COMMAND_DIRECTION_EXE_DELAY = 50;

        //显示在图标列表上的操作说明
        public static string MACRO_COMMAND_PRESS_DESC = PropertiesValue.getMessage("tg.hotkey.setting.macro.command.press.desc");
        public static string MACRO_COMMAND_RELEASE_DESC = PropertiesValue.getMessage("tg.hotkey.setting.macro.command.release.desc");
        public static string MACRO_COMMAND_SLIDE_DESC = PropertiesValue.getMessage("tg.hotkey.setting.macro.command.slide.desc");
        public static string MACRO_COMMAND_ENTERSHOTMODE_DESC = PropertiesValue.getMessage("tg.hotkey.setting.macro.command.entershotmode.desc");
        public static string MACRO_COMMAND_EXITSHOTMODE_DESC = PropertiesValue.getMessage("tg.hotkey.setting.macro.command.exitshotmode.desc");
        public static string MACRO_COMMAND_DELAY_DESC = PropertiesValue.getMessage("tg.hotkey.setting.macro.command.delay.desc");
        public static string MACRO_COMMAND_LONGPRESS_DESC = PropertiesValue.getMessage("tg.hotkey.setting.macro.command.longpress.desc");
        public static string MACRO_COMMAND_LOOP_DESC = PropertiesValue.getMessage("tg.hotkey.setting.macro.command.loop.desc");
        public static string MACRO_COMMAND_KEY_DESC = PropertiesValue.getMessage("tg.hotkey.setting.macro.command.key.desc");
        public static string MACRO_COMMAND_CLICK_DESC = PropertiesValue.getMessage("tg.hotkey.setting.macro.command.click.desc");
        public static string MACRO_COMMAND_CLICK_DESC_REMARK = PropertiesValue.getMessage("tg.hotkey.setting.macro.command.click.remark.desc");
        public static string MACRO_COMMAND_MOVE_DESC = PropertiesValue.getMessage("tg.hotkey.setting.macro.command.move.desc");

        /// <summary>
        /// Returns the Chinese match if the line starts with CJK characters, otherwise the English
        /// match, otherwise null, so callers must check for null. For example, "  Delay 100" fails
        /// the Chinese pattern and yields group 1 "Delay" and group 2 " 100". "Delay100" fails
        /// both, because \b finds no boundary between a letter and a digit. A null line makes
        /// Regex.Match throw ArgumentNullException.
        /// </summary>
        public static Match checkValidCmd(string line)
        {

            if (Regex.Match(line, regExeCN).Success && !(Regex.Match(line, regExeCN).Groups.Count < 1))
            {
                return Regex.Match(line, regExeCN);
            }
            else if (Regex.Match(line, regExeEN).Success && !(Regex.Match(line, regExeEN).Groups.Count < 1))
            {
                return Regex.Match(line, regExeEN);
            }
         
            // Reached for empty or whitespace-only lines and for lines that begin with a digit or
            // a symbol.
            return null;

        }

    }


}
