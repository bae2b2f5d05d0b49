/*
 * Holds the shared constants for the game hotkey editor: folder paths, property-file key names
 * with their default values, virtual key codes, mouse button codes, numeric ranges, status flags,
 * localized message strings and the enums for direction keys and toolbox buttons. The class has no
 * methods; other code only reads these members. Most members are mutable public static fields
 * rather than const, so any code can reassign them at run time. All static initializers, including
 * the folder paths built from Constants and every PropertiesValue.getMessage lookup, run together
 * when the type is first initialized, in the order the fields appear in the file. Only the image
 * folder path ends with a directory separator.
 */
using System.Drawing;

namespace EvlaZo.Common
{
    /// <summary>
    /// 快捷键常量类
    /// </summary>
    public class GameHotkeyConstant
    {
        /// <summary>
        /// 按键脚本的存储路径
        /// </summary>
        public static string GAME_HOTKEY_PARENT_FOLDER = Constants.TG_TEMP_PATH + System.IO.Path.DirectorySeparatorChar + "resource" + System.IO.Path.DirectorySeparatorChar + "game";
        /// <summary>
        /// 官方脚本存储路径
        /// </summary>
        public static string GAME_SYSTEM_HOTKEY_SAVED_FOLDER = GAME_HOTKEY_PARENT_FOLDER + System.IO.Path.DirectorySeparatorChar + "official";
        /// <summary>
        /// 图集存储路径
        /// </summary>
        public static string GAME_SYSTEM_IMAGES_SAVED_FOLDER = GAME_HOTKEY_PARENT_FOLDER + System.IO.Path.DirectorySeparatorChar + "smartkey" + System.IO.Path.DirectorySeparatorChar;
        /// <summary>
        /// 官方脚本存储路径
        /// </summary>
        public static string GAME_SYSTEM_HOTKEY_SAVED_FOLDER_OLD = GAME_HOTKEY_PARENT_FOLDER + System.IO.Path.DirectorySeparatorChar + "system";
        /// <summary>
        /// 自定义脚本存储路径
        /// </summary>
        public static string GAME_CUSTOM_HOTKEY_SAVED_FOLDER = GAME_HOTKEY_PARENT_FOLDER + System.IO.Path.DirectorySeparatorChar + "user";
        /// <summary>
        /// 按键脚本后缀
        /// </summary>
        public static string HOTKEY_FILE_SUFFIX = ".properties";

        /// <summary>标签之间的间隔大小</summary>
        public static int INTERVAL = 5;
        /// <summary>最小化后窗体的宽度为350</summary>
        public static int WINDOW_LIMIT_WIDTH = 350;
        /// <summary>冲突颜色</summary>
        public static Color CONFLICT_COLOR = System.Drawing.Color.Red;
        /// <summary>选中的按键的border颜色为白色</summary>
        public static Color SELECTED_BORDER = System.Drawing.Color.White;
        /// <summary>DELETE颜色</summary>
        public static Color DELETE_BORDER = Color.Red;
        /// <summary>按键图片的缓存目录名称</summary>
        public static string TG_IMAGES_PATH = Constants.TG_IMAGES_NAME + System.IO.Path.DirectorySeparatorChar;

        // 【config.properties】字段名列表

        public static string APPKEYSCRIPTVERSION = "appKeyScriptVersion";
        /// <summary>
        /// Each of these names a field in config.properties; where a _DEFAULT field follows, it
        /// holds the bool value paired with the key above it.
        /// </summary>
        public static string ORIENTATION_FIELD = "ORIENTATION";
        public static string HOTKEY_PANEL_SIZE = "HOTKEY_PANEL_SIZE";
        public static string RESOLUTION = "RESOLUTION";
        public static string MOUSEAIM_BACK_MODE = "MOUSEAIM_BACK_MODE";
        public static string MOUSEAIM_KEYBOARD_RESET = "MOUSEAIM_KEYBOARD_RESET";
        /// <summary>
        /// The default is true, so the keyboard reset stays on unless the stored setting turns it
        /// off.
        /// </summary>
        public static bool MOUSEAIM_KEYBOARD_RESET_DEFAULT = true;
        public static string AIM_STATIC_RESETAIM = "AIM_STATIC_RESETAIM";
        public static bool AIM_STATIC_RESETAIM_DEFAULT = true;

        //以下是从autogenScript.js中抽出来的常量
        public static string SEPARATOR = "&";
        /// <summary>
        /// This is the same '&amp;' as SEPARATOR, typed as a char so it can be passed where a char
        /// is needed, as in string.Split(char). If one of the two changes, the other must change
        /// with it.
        /// </summary>
        public static char SEPARATOR_CHAR = '&';
        /// <summary>
        /// The "_TEMP" suffix is kept as a bare string; it must be combined with a script key by
        /// the caller.
        /// </summary>
        public static string TEMPKEY = "_TEMP";
        /// <summary>
        /// FLAGFORAIM and FLAGFORFIRE are distinct strings, so the code can tell an aim marker from
        /// a fire marker by exact comparison.
        /// </summary>
        public static string FLAGFORAIM = "SIGMA_AIM";
        public static string FLAGFORFIRE = "SIGMA_FIRE";

        /// <summary>
        /// The four movement directions use the letters of the usual W/A/S/D layout: W up, A left,
        /// S down, D right.
        /// </summary>
        public static string DIRECTION_LEFT = "A";
        public static string DIRECTION_RIGHT = "D";
        public static string DIRECTION_TOP = "W";
        public static string DIRECTION_BOTTOM = "S";
        /// <summary>
        /// The key label is "X", which differs from all four direction letters.
        /// </summary>
        public static string RIGHT_MOUSE_WLAK_STOP = "X";

        /// <summary>
        /// These arrow labels are non-ASCII characters, so the source file has to be saved in an
        /// encoding that keeps them, such as UTF-8, or the labels change.
        /// </summary>
        public static string SIDE_PERSPECTIVE_LEFT = "←";
        public static string SIDE_PERSPECTIVE_RIGHT = "→";
        public static string SIDE_PERSPECTIVE_UP = "↑";
        public static string SIDE_PERSPECTIVE_DOWN = "↓";

        /// <summary>
        /// The default is false, so returning the pointer at the boundary starts switched off; it
        /// matches the BOUNDARYPOINTERBACK entry of ToolboxType.
        /// </summary>
        public static bool BOUNDARYPOINTERBACK_DEFAULT = false;

        /// <summary>
        /// From here to the end of the group, each setting key is a string equal to its own field
        /// name, followed by a bool default with the same name plus _DEFAULT.
        /// </summary>
        public static string MOUSEAIM_CUT_IN_OUT = "MOUSEAIM_CUT_IN_OUT";
        public static bool MOUSEAIM_CUT_IN_OUT_DEFAULT = true;
        public static string MOUSEAIM_CUT_IN_OUT_M = "MOUSEAIM_CUT_IN_OUT_M";
        public static bool MOUSEAIM_CUT_IN_OUT_M_DEFAULT = true;
        public static string MOUSEAIM_CUT_IN_OUT_TAB = "MOUSEAIM_CUT_IN_OUT_TAB";
        public static bool MOUSEAIM_CUT_IN_OUT_TAB_DEFAULT = true;
        /// <summary>
        /// Unlike most defaults in this group, the special-device stuck-point setting defaults to
        /// false.
        /// </summary>
        public static string SPECIAL_DEVICE_STUCK_POINT = "SPECIAL_DEVICE_STUCK_POINT";
        public static bool SPECIAL_DEVICE_STUCK_POINT_DEFAULT = false;
        public static string SMART_KEY_STATE = "SMART_KEY_STATE";
        public static bool SMART_KEY_STATE_DEFAULT = true;
        public static string MOUSEAIM_DPAD_RESET = "MOUSEAIM_DPAD_RESET";
        public static bool MOUSEAIM_DPAD_RESET_DEFAULT = true;
        public static string SINGLE_POINT_FIREAIM = "SINGLE_POINT_FIREAIM";
        /// <summary>
        /// Single-point fire-aim defaults to false; its key is SINGLE_POINT_FIREAIM.
        /// </summary>
        public static bool SINGLE_POINT_FIREAIM_DEFAULT = false;
        public static string DIRECTION_MODE = "DIRECTION_MODE";
        /// <summary>
        /// DIRECTION_MODE_DEFAULT is true, while the Shift binding just below defaults to false, so
        /// a fresh config has direction mode on and the Shift binding off.
        /// </summary>
        public static bool DIRECTION_MODE_DEFAULT = true;
        public static string DIRECTION_ROCK_MODE_BIND_SHIFT = "DIRECTION_ROCK_MODE_BIND_SHIFT";
        public static bool DIRECTION_ROCK_MODE_BIND_SHIFT_DEFAULT = false;

        //以下是用来抽出key config脚本中的SCRIPT_DESCRIPTION字段
        public static string SCRIPT_ID = "ID";
        /// <summary>
        /// SCRIPT_ID is just "ID", so a lookup of this key matches only a field named exactly ID.
        /// </summary>
        public static string SCRIPT_DESCRIPTION = "SCRIPT_DESCRIPTION";
        /// <summary>
        /// SCRIPT_EXPLAIN is a separate key from SCRIPT_DESCRIPTION, so a script can carry both
        /// fields.
        /// </summary>
        public static string SCRIPT_EXPLAIN = "SCRIPT_EXPLAIN"; // 官方脚本的说明字段
        /// <summary>当前有效脚本的后缀为成为后缀</summary>
        public static string SCRIPT_CURRENT_USE_SUFFIX = "";
        /// <summary>新建脚本的后缀为"_newsg"</summary>
        public static string SCRIPT_NEW_SUFFIX = "_newsg";
        /// <summary>官方热键文件的后缀</summary>
        public static string SCRIPT_OFFICIAL_SUFFIX = "";
        /// <summary>官方热键文件名采用的是组分隔符"_officialhb_"+"脚本ID"</summary>
        public static string SCRIPT_OFFICIAL_GROUP_SEPARATOR = "_officialhb_";
        /// <summary>
        /// The two "active" suffixes differ only in their middle word, official or private.
        /// </summary>
        public static string SCRIPT_OFFICIAL_ACTIVE = "_official_active";
        /// <summary>
        /// Both the official and private suffixes end in "_active"; telling them apart needs the
        /// whole suffix, not just its ending.
        /// </summary>
        public static string SCRIPT_PRIVATE_ACTIVE = "_private_active";


        /// <summary>
        /// The F and G point-list keys differ only in that letter.
        /// </summary>
        public static string SMART_F_POINTS = "SMART_F_POINTS";
        public static string SMART_G_POINTS = "SMART_G_POINTS";

        /// <summary>
        /// The wheel-down and wheel-up point keys are property names, not the negative mouse codes
        /// defined further down.
        /// </summary>
        public static string MOUSE_WHEEL_DOWN_POINTS = "MOUSE_WHEEL_DOWN_POINTS";
        public static string MOUSE_WHEEL_UP_POINTS = "MOUSE_WHEEL_UP_POINTS";


        
        /// <summary>
        /// Valid numeric flags run from FLAG_FOR_NUMBER (0) to FLAG_FOR_NUMBER_MAX (9), ten values
        /// in all. FLAG_FOR_NUMBER_INVALID is -1, below that range, so it cannot be mistaken for a
        /// valid flag.
        /// </summary>
        public static int FLAG_FOR_NUMBER = 0;
        public static int FLAG_FOR_NUMBER_MAX = 9;
        /// <summary>
        /// -1 is below the 0..9 range, so it reads as "no flag".
        /// </summary>
        public static int FLAG_FOR_NUMBER_INVALID = -1;
        /// <summary>
        /// All virtual codes begin with '#'. Some codes are prefixes of others: "#direction" is a
        /// prefix of "#directiontwo" and "#slide" is a prefix of "#slideperspective". A StartsWith
        /// or Contains test would therefore match the longer code as well, so only an exact string
        /// match keeps the codes apart.
        /// </summary>
        public static string VIRTUAL_CODE_DEFAULT = "#default";
        public static string VIRTUAL_CODE_CONTINUOUS_CLICK = "#contclick";
        public static string VIRTUAL_CODE_STUCK_POINT = "#stuck";
        public static string VIRTUAL_CODE_SMART_POINT = "#smart";
        public static string VIRTUAL_CODE_DIRECTION = "#direction";
        /// <summary>
        /// This string begins with VIRTUAL_CODE_DIRECTION, so compare whole strings to tell the two
        /// direction codes apart.
        /// </summary>
        public static string VIRTUAL_CODE_DIRECTION_TWO = "#directiontwo";//2.8.2增加了一种虚拟键
        public static string VIRTUAL_CODE_SLIDE = "#slide";
        public static string VIRTUAL_CODE_FIRE = "#fire";
        /// <summary>
        /// The two shot codes differ only in their suffix, "one" versus "two".
        /// </summary>
        public static string VIRTUAL_CODE_SHOT_ONE = "#shotone";
        public static string VIRTUAL_CODE_SHOT_TWO = "#shottwo";
        /// <summary>
        /// "#slideperspective" begins with "#slide" (VIRTUAL_CODE_SLIDE), which also needs an exact
        /// comparison.
        /// </summary>
        public static string VIRTUAL_CODE_SLIDE_PERSPECTIVEL = "#slideperspective";
        public static string VIRTUAL_CODE_WHEEL = "#wheel";
        public static string VIRTUAL_CODE_SMART_CASTING = "#casting";
        /// <summary>
        /// The click-move code "#clickmove" shares no prefix with the continuous-click code
        /// "#contclick".
        /// </summary>
        public static string VIRTUAL_CODE_MOUSE_CLICK_MOVE = "#clickmove";

        //======================4.9增加按键功能：持续点击================
        /// <summary>瞄准返回模式，默认值为0（直接返回中心点）</summary>
        public const int MOUSEAIM_BACK_MODE_0 = 0;
        /// <summary>瞄准返回模式，1（反向返回中心点）</summary>
        public const int MOUSEAIM_BACK_MODE_1 = 1;
        /// <summary>瞄准返回模式，2（最短路径返回中心点）</summary>
        public const int MOUSEAIM_BACK_MODE_2 = 2;
        /// <summary>瞄准返回模式，3（中点精细调控返回中心点）</summary>
        public const int MOUSEAIM_BACK_MODE_3 = 3;
        /// <summary>瞄准返回模式，以前版本的返回模式（不返回中心点）</summary>
        public const int MOUSEAIM_BACK_MODE_99 = 99;
        /// <summary>瞄准返回模式，默认值为0（直接返回中心点）</summary>
        public static int MOUSEAIM_BACK_MODE_DEFAULT = 0;
        /// <summary>连点的延迟时间为10。从按键脚本中取出</summary>
        public static int HOTKEY_SEND_DELAY = 10; //固定值，热键脚本中存在
        /// <summary>鼠标接近游戏窗口边界松指和越界松指回中mouseaim所留余量。默认值为50像素，取值请参考AimActivity中的WALK_XXXX相关的内容。这是最开始设置的。后来进行了修改，值可以修改。MOUSE_LIMIT_MOVE_PADDING=50</summary>
        public static int MOUSE_LIMIT_MOVE_PADDING = 50;
        /// <summary>X轴移动的最大的间隔，默认值为30</summary>
        public static int MOUSE_MOVE_INTERVAL_X_MAX = 30;
        /// <summary>X轴移动的最小间隔，默认值为1</summary>
        public static int MOUSE_MOVE_INTERVAL_X_MIN = 1;
        /// <summary>Y轴移动的最大的间隔，默认值为30</summary>
        public static int MOUSE_MOVE_INTERVAL_Y_MAX = 30;
        /// <summary>Y轴移动的最小间隔，默认值为1</summary>
        public static int MOUSE_MOVE_INTERVAL_Y_MIN = 1;
        /// <summary>X轴移动的最大的间隔，默认值为27</summary>
        public static int MOUSE_MOVE_INTERVAL_X = 27;
        /// <summary>Y轴移动的最大的间隔，默认值为27</summary>
        public static int MOUSE_MOVE_INTERVAL_Y = 27;
        /// <summary>子功能持续点击的最大速度10</summary>
        public static int HOTKEY_CONTINUOUS_CLICK_SPEED_MAX = 10;
        /// <summary>子功能持续点击的最小速度1</summary>
        public static int HOTKEY_CONTINUOUS_CLICK_SPEED_MIN = 1;
        /// <summary>子功能持续点击的默认速度5</summary>
        public static int HOTKEY_CONTINUOUS_CLICK_SPEED = HOTKEY_CONTINUOUS_CLICK_SPEED_MIN + (HOTKEY_CONTINUOUS_CLICK_SPEED_MAX - HOTKEY_CONTINUOUS_CLICK_SPEED_MIN) / 2;
        //===========================================================


        //============================3.1_start======================
        //智能施放中点击元素的相对坐标高和宽，用以定义施放范围，这个值根据移动屏幕分辨率的比例，自动调整——在CalculateUtil类中定义
        public static int SMART_CASTING_RANGE_VAL_DEFAULT = 350;
        //智能施放中点击元素的相对坐标高和宽的最小值
        public static int SMART_CASTING_RANGE_VAL_MIN = 200;
        //智能施放中点击元素的相对坐标高和宽的最大值
        public static int SMART_CASTING_RANGE_VAL_MAX = 540;

        //各个地方帮助文档的url
        public static string TG_HELP_URL = "http://www.product-site.example/evlazo/help/index.php";
        /// <summary>
        /// Each help link has an _EN counterpart on the next line, pointing to the same page under
        /// an English path. When one link changes, its pair should change with it.
        /// </summary>
        public static string TG_HELP_URL_EN = "http://www.product-site.example/en/evlazo/help/index.php";

        /// <summary>
        /// This pair, like the two pairs below it, follows the same pattern: the first field is the
        /// default-language page and the _EN field is the English page.
        /// </summary>
        public static string MODIFYMOUSERATERETURN_URL = "http://www.product-site.example/evlazo/qa/";
        public static string MODIFYMOUSERATERETURN_URL_EN = "http://www.product-site.example/en/evlazo/qa/";

        /// <summary>
        /// The macro course pair and the smart key course pair both select their pages with a query
        /// parameter.
        /// </summary>
        public static string MACRO_COURSE_URL = "http://www.product-site.example/evlazo/help/?u=09";
        public static string MACRO_COURSE_URL_EN = "http://www.product-site.example/en/evlazo/help/?u=09";

        /// <summary>
        /// Only the u parameter tells the smart key course page from the macro course page above.
        /// </summary>
        public static string SMART_KEY_COURSE_URL = "http://www.product-site.example/evlazo/help/index.php?u=10";
        public static string SMART_KEY_COURSE_URL_EN = "http://www.product-site.example/en/evlazo/help/index.php?u=10";

        /// <summary>宏开关宏提示的功能屏蔽显示值</summary>
        public static string MACRO_SHOW_OR_HIDE_COMMAND_TEXT = "MACRO_SHOW_OR_HIDE_COMMAND_TEXT";
        /// <summary>
        /// The default is true; the field name keeps its spelling DEFUALT, so references must use
        /// that spelling.
        /// </summary>
        public static bool MACRO_SHOW_OR_HIDE_COMMAND_TEXT_DEFUALT = true;

        /// <summary>是否进入按键脚本第一次的提示引导</summary>
        public static string IS_GAMEHOTKEY_HELP_TIP = "IS_GAMEHOTKEY_HELP_TIP";
        /// <summary>游戏按键设置界面内透明度保存的key</summary>
        public static string DIALOG_GAMEHOTKEY_ALPHA = "DIALOG_GAMEHOTKEY_ALPHA";
        /// <summary>游戏按键设置界面的默认的透明度60%</summary>
        public static int GAME_ALPHA_DEFAULT = 40;
        //===========================================================


        //============================5.6====敏感度=========================
        public static string DIRECTION_ROCK_MODE_VAL = "DIRECTION_ROCK_MODE_VAL";
        /// <summary>
        /// Rock-mode sensitivity runs from 1 to 10. The default is computed as MIN + (MAX - MIN) /
        /// 2 with integer division: 1 + 9 / 2 = 1 + 4 = 5.
        /// </summary>
        public static int DIRECTION_ROCK_MODE_VAL_MAX = 10;
        public static int DIRECTION_ROCK_MODE_VAL_MIN = 1;
        /// <summary>
        /// This relies on MIN and MAX being initialized above it. Static initializers run in the
        /// order they appear, so if this line moved above them it would read zeros and compute 0.
        /// </summary>
        public static int DIRECTION_ROCK_MODE_DEFAULT = DIRECTION_ROCK_MODE_VAL_MIN + (DIRECTION_ROCK_MODE_VAL_MAX - DIRECTION_ROCK_MODE_VAL_MIN) / 2;

        /// <summary>
        /// The side-perspective key name keeps its spelling PERSPECTIVEL, while the range fields
        /// below use PERSPECTIVE.
        /// </summary>
        public static string SIDE_PERSPECTIVEL_SENSITIVITY = "SIDE_PERSPECTIVEL_SENSITIVITY";
        public static int SIDE_PERSPECTIVE_VAL_MAX = 30;
        public static int SIDE_PERSPECTIVE_VAL_MIN = 1;
        /// <summary>
        /// The default of 5 is set directly, not taken as the midpoint of 1..30; the midpoint
        /// formula would give 1 + 29 / 2 = 15.
        /// </summary>
        public static int SIDE_PERSPECTIVE_DEFAULT = 5;

        //===========================================================

        //============================5.9====智能施放面积=========================
        public static int SMART_CASTING_RANGE_VAL_SCALE_MAX = 11;
        /// <summary>
        /// The casting-range scale runs from 1 to 11, and the default of 1 is the minimum.
        /// </summary>
        public static int SMART_CASTING_RANGE_VAL_SCALE_MIN = 1;
        public static int SMART_CASTING_RANGE_VAL_SCALE_DEFAULT = 1;

        //===========================================================

        //============================5.9.2====智能施放显示方法=========================
        public static bool SMART_CASTING_RANGE_SWITCH_DEFAULT = false; //默认false为直接显示 true为搜索识别

        //===========================================================


        //============================6.0====鼠标滚轮=========================
        public static int CUSTOM_MOUSE_CODE_WHEEL_UP = -123;
        /// <summary>
        /// Custom mouse codes are negative integers, each distinct from the others. The wheel codes
        /// are -123 (up) and -234 (down). The main buttons are -111 (left), -222 (middle) and -333
        /// (right).
        /// </summary>
        public static int CUSTOM_MOUSE_CODE_WHEEL_DOWN = -234;
        public static int CUSTOM_MOUSE_CODE_LEFT = -111;
        public static int CUSTOM_MOUSE_CODE_MIDDLE = -222;
        public static int CUSTOM_MOUSE_CODE_RIGHT = -333;
        /// <summary>
        /// Side-button codes run one below the previous, from -334 for button 4 down to -345 for
        /// button 15. So button n has code -330 - n; for example, button 9 gives -330 - 9 = -339.
        /// </summary>
        public static int CUSTOM_MOUSE_SIDE_CODE_4 = -334;
        public static int CUSTOM_MOUSE_SIDE_CODE_5 = -335;
        public static int CUSTOM_MOUSE_SIDE_CODE_6 = -336;
        public static int CUSTOM_MOUSE_SIDE_CODE_7 = -337;
        public static int CUSTOM_MOUSE_SIDE_CODE_8 = -338;
        public static int CUSTOM_MOUSE_SIDE_CODE_9 = -339;
        public static int CUSTOM_MOUSE_SIDE_CODE_10 = -340;
        /// <summary>
        /// The pattern -330 - n holds for every side code: button 11 gives -341 and button 15 gives
        /// -345.
        /// </summary>
        public static int CUSTOM_MOUSE_SIDE_CODE_11 = -341;
        public static int CUSTOM_MOUSE_SIDE_CODE_12 = -342;
        public static int CUSTOM_MOUSE_SIDE_CODE_13 = -343;
        public static int CUSTOM_MOUSE_SIDE_CODE_14 = -344;
        public static int CUSTOM_MOUSE_SIDE_CODE_15 = -345;

        /// <summary>
        /// Unlike the negative custom codes, these XButton values are small positive numbers that
        /// rise by one: XButton3 is 5 and XButton12 is 14, so XButtonN equals N + 2.
        /// </summary>
        public static int XButton3 = 5;
        public static int XButton4 = 6;
        public static int XButton5 = 7;
        public static int XButton6 = 8;
        public static int XButton7 = 9;
        public static int XButton8 = 10;
        public static int XButton9 = 11;
        public static int XButton10 = 12;
        public static int XButton11 = 13;
        /// <summary>
        /// XButton12 = 14 fits the N + 2 rule (12 + 2).
        /// </summary>
        public static int XButton12 = 14;

        //============================6.1====快捷操作关闭状态=========================

        public static bool OPEN_SMART_FUNC_DEFAULT = false; //默认关闭状态，true打开 false 关闭
        /// <summary>
        /// Unlike the keys above, this stored key name "OPEN_SMART_FUNC" does not match its field
        /// name. It pairs with OPEN_SMART_FUNC_DEFAULT, which is false.
        /// </summary>
        public static string OPEN_SMART_FUNC_SAVE_VALUE = "OPEN_SMART_FUNC";
        //===========================================================
        //============================按键脚本使用的文字=========================
        public static string MOUSE_WHEEL_UP = PropertiesValue.getMessage("tg.game.control.mouse.wheel.up");
        /// <summary>
        /// These labels are looked up once through PropertiesValue.getMessage during type
        /// initialization and then kept as plain strings. Reading them later returns the stored
        /// text without a new lookup. If a lookup throws, the whole class fails to initialize and
        /// every member becomes unusable.
        /// </summary>
        public static string MOUSE_WHEEL_DOWN = PropertiesValue.getMessage("tg.game.control.mouse.wheel.down");
        public static string MOUSE_LEFT_LABEL = PropertiesValue.getMessage("tg.game.control.mouse.left");
        public static string MOUSE_MIDDLE_LABEL = PropertiesValue.getMessage("tg.game.control.mouse.middle");
        public static string MOUSE_RIGHT_LABEL = PropertiesValue.getMessage("tg.game.control.mouse.right");
        /// <summary>
        /// The side-button labels are fixed English strings, not localized. Their numbers sit three
        /// below the code index, so side code 4 is "Side1" and side code 15 is "Side12".
        /// </summary>
        public static string MOUSE_SIDE_CODE_4_LABEL = "Side1";
        public static string MOUSE_SIDE_CODE_5_LABEL = "Side2";
        public static string MOUSE_SIDE_CODE_6_LABEL = "Side3";
        public static string MOUSE_SIDE_CODE_7_LABEL = "Side4";
        public static string MOUSE_SIDE_CODE_8_LABEL = "Side5";
        public static string MOUSE_SIDE_CODE_9_LABEL = "Side6";
        public static string MOUSE_SIDE_CODE_10_LABEL = "Side7";
        public static string MOUSE_SIDE_CODE_11_LABEL = "Side8";
        public static string MOUSE_SIDE_CODE_12_LABEL = "Side9";
        public static string MOUSE_SIDE_CODE_13_LABEL = "Side10";
        public static string MOUSE_SIDE_CODE_14_LABEL = "Side11";
        /// <summary>
        /// Side code 15 gets label "Side12" (15 - 3).
        /// </summary>
        public static string MOUSE_SIDE_CODE_15_LABEL = "Side12";

        //==========================增加一键瞄准开炮的默认鼠标右键==================
        public static int AIM_HOTKEY_DEFAULT_CODE = CUSTOM_MOUSE_CODE_RIGHT;


        //2.9.12介绍视频引导
        /// <summary>T脚本引导状态的key</summary>
        public static string GAME_HOTKEY_DOWNLOAD_SUCCESS_GUIDE_STATE = "GAME_HOTKEY_DOWNLOAD_SUCCESS_GUIDE_STATE";
        // 热键的提示指示，textview的大量分布在异步只能前后台的各个角落，现在统一定义在此类(GameHotkeyConstant)中
        // 操作：删除、禁用、启用、修改、上传、下载一组云热键
        public const int HOTKEY_SINGLE_UPDATE = 0;
        /// <summary>
        /// These status values are const, so they can be used as case labels in a switch, which the
        /// static int fields cannot. The four values 0, 1003, 1001 and 1002 are all different, so
        /// each outcome can be identified.
        /// </summary>
        public const int HOTKEY_SINGLE_NO_UPDATE = 1003;
        public const int HOTKEY_MULTI_UPDATE = 1001;
        /// <summary>
        /// Multi-update is 1001 and multi-no-update is 1002, while single-no-update is 1003; the
        /// numbers do not follow the order of the names.
        /// </summary>
        public const int HOTKEY_MULTI_NO_UPDATE = 1002;

        //===================订阅状态标志位自定义 Start===================
        public const int HOTKEY_MODIFY_PRIVATE_TITLE_REPEAT = -2200; //删除、修改自建脚本的名字重复 -2200
        /// <summary>
        /// HOTKEY_ADVANCE_OUT is a mutable static int, unlike the const status value above it, so
        /// it cannot serve as a switch case label.
        /// </summary>
        public static int HOTKEY_ADVANCE_OUT = 20;
        //===================订阅状态标志位自定义 End===================


        /// <summary>
        /// 官方脚本的标志位：有数据
        /// </summary>
        public const int HOTKEY_TYPE_OFFICIAL = 1;
        /// <summary>
        /// 官方脚本的标志位：没有数据
        /// </summary>
        public const int HOTKEY_TYPE_OFFICIAL_NO_DATA = 11;
        /// <summary>
        /// 本地脚本的标志位：有数据
        /// </summary>
        public const int HOTKEY_TYPE_LOCAL = 2;
        /// <summary>
        /// 本地脚本的标志位：没有数据
        /// </summary>
        public const int HOTKEY_TYPE_LOCAL_NO_DATA = 22;
        /// <summary>
        /// 私有脚本的标志位：有数据
        /// </summary>
        public const int HOTKEY_TYPE_PRIVATE = 3;
        /// <summary>
        /// 私有脚本的标志位：没有数据
        /// </summary>
        public const int HOTKEY_TYPE_PRIVATE_NO_DATA = 33;
        /// <summary>
        /// 私有脚本的标志位：没有登录
        /// </summary>
        public const int HOTKEY_TYPE_PRIVATE_NO_LOGIN = 333;
        /// <summary>
        /// 私有脚本的标志位：登录了但是非vip
        /// </summary>
        public const int HOTKEY_TYPE_PRIVATE_NO_VIP = 3333;
        /// <summary>
        /// 进入提示的标志位、网络不好的时候的提示文字
        /// 此时没有任何东西，就一张图片和文字
        /// </summary>
        public const int HOTKEY_TYPE_NO_NETWORK = -99;
        /// <summary>
        /// 进入提示的标志位、loading的时候是没有任何东西的，因此用此标志位
        /// 此时没有任何东西，就一张图片和文字
        /// </summary>
        public const int HOTKEY_TYPE_LOADING = -999;

        /// <summary>KeyPressed事件</summary>
        public static int NATIVE_KEY_PRESSED = 256;
        /// <summary>KeyReleased事件</summary>
        public static int NATIVE_KEY_RELEASED = 257;
        /// <summary>special按键KeyPressed事件</summary>
        public static int NATIVE_KEY_SPECIAL_PRESSED = 260;
        /// <summary>special按键KeyReleased事件</summary>
        public static int NATIVE_KEY_SPECIAL_RELEASED = 261;
        /// <summary>斜杠号</summary>
        public static int NATIVE_KEY_SPECIAL_VK_DIVIDE = 191;
        /// <summary>
        /// The main-keyboard slash uses 47, separate from the 191 in NATIVE_KEY_SPECIAL_VK_DIVIDE,
        /// so a check that covers both keys has to test both values.
        /// </summary>
        public static int NATIVE_KEY_SPECIAL_MAIN_VK_DIVIDE = 47; //主键盘
        /// <summary>
        /// Only Alt and Windows among these key codes are const and can serve as switch case
        /// labels; Insert, Delete and Enter are mutable static ints.
        /// </summary>
        public const int NATIVE_KEY_SPECIAL_VK_LALT = 18;
        public static int NATIVE_KEY_SPECIAL_VK_INSERT = 45;
        public static int NATIVE_KEY_SPECIAL_VK_DELETE = 46;
        public const int NATIVE_KEY_SPECIAL_VK_WINDOWS = 91;
        /// <summary>
        /// Enter is 13, the smallest of these key codes.
        /// </summary>
        public static int NATIVE_KEY_SPECIAL_VK_ENTER = 13;

        // 提示信息
        public static string WARN_HOTKEY_CONFLICT = PropertiesValue.getMessage("tg.hotkey.warn.conflict");
        /// <summary>
        /// Like the mouse labels, every message below is resolved once during type initialization
        /// and stored.
        /// </summary>
        public static string WARN_HOTKEY_NAMEREPEAT = PropertiesValue.getMessage("tg.hotkey.warn.namerepeat");
        public static string WARN_SAVED_MODIFIED = PropertiesValue.getMessage("tg.hotkey.warn.saved.modified");
        public static string WARN_CLEAR_MODIFIED = PropertiesValue.getMessage("tg.hotkey.warn.clear.modified");
        public static string WARN_SET_HOTKEY = PropertiesValue.getMessage("tg.hotkey.warn.set.hotkey");
        public static string WARN_RESET_DEFAULT = PropertiesValue.getMessage("tg.hotkey.warn.reset.default");
        public static string MSG_MOUSE_TIP = PropertiesValue.getMessage("tg.hotkey.msg.mouse.tip");
        public static string MSG_INPUT_TIP = PropertiesValue.getMessage("tg.hotkey.msg.input.tip");
        public static string MSG_HOTKEY_EXIST_TIP = PropertiesValue.getMessage("tg.hotkey.msg.hotkey.exist.tip");
        public static string BTN_TIP_1 = PropertiesValue.getMessage("tg.hotkey.btn.tip.1");
        public static string BTN_TIP_2 = PropertiesValue.getMessage("tg.hotkey.btn.tip.2");
        public static string BTN_TIP_3 = PropertiesValue.getMessage("tg.hotkey.btn.tip.3");
        public static string BTN_TIP_4 = PropertiesValue.getMessage("tg.hotkey.btn.tip.4");
        /// <summary>
        /// BTN_TIP_4_1 reads key "tg.hotkey.btn.tip.4.1", an extra entry placed between tips 4 and
        /// 5.
        /// </summary>
        public static string BTN_TIP_4_1 = PropertiesValue.getMessage("tg.hotkey.btn.tip.4.1");
        public static string BTN_TIP_5 = PropertiesValue.getMessage("tg.hotkey.btn.tip.5");
        public static string BTN_TIP_6 = PropertiesValue.getMessage("tg.hotkey.btn.tip.6");
        public static string BTN_TIP_7 = PropertiesValue.getMessage("tg.hotkey.btn.tip.7");
        public static string BTN_TIP_8 = PropertiesValue.getMessage("tg.hotkey.btn.tip.8");
        public static string BTN_TIP_9 = PropertiesValue.getMessage("tg.hotkey.btn.tip.9");
        public static string BTN_TIP_10 = PropertiesValue.getMessage("tg.hotkey.btn.tip.10");
        public static string BTN_TIP_11 = PropertiesValue.getMessage("tg.hotkey.btn.tip.11");
        public static string BTN_TIP_12 = PropertiesValue.getMessage("tg.hotkey.btn.tip.12");
        public static string BTN_TIP_13 = PropertiesValue.getMessage("tg.hotkey.btn.tip.13");
        public static string BTN_TIP_14 = PropertiesValue.getMessage("tg.hotkey.btn.tip.14");
        /// <summary>
        /// Up to BTN_TIP_15, each field number matches the number at the end of its key.
        /// </summary>
        public static string BTN_TIP_15 = PropertiesValue.getMessage("tg.hotkey.btn.tip.15");
        /// <summary>
        /// From here on, field numbers and key numbers no longer match. BTN_TIP_16 reads
        /// "tg.target.tip.text", while key "tg.hotkey.btn.tip.16" is read by BTN_UPLOAD_TIP on the
        /// next line.
        /// </summary>
        public static string BTN_TIP_16 = PropertiesValue.getMessage("tg.target.tip.text"); //为了避免修改冲突的情况时出现问题，此处添加一条新的字段
        public static string BTN_UPLOAD_TIP = PropertiesValue.getMessage("tg.hotkey.btn.tip.16");
        /// <summary>
        /// The download tip reads key "tip.17", following on from the upload tip's "tip.16".
        /// </summary>
        public static string BTN_DOWNLOAD_TIP = PropertiesValue.getMessage("tg.hotkey.btn.tip.17");
        /// <summary>
        /// The rock-mode Shift binding has two texts: a tip and a tool tip, each read from its own
        /// key.
        /// </summary>
        public static string DIRECTION_ROCK_MODE_BIND_SHIFT_TIP = PropertiesValue.getMessage("tg.hotkey.direction.rock.mode.bind.tip");
        public static string DIRECTION_ROCK_MODE_BIND_SHIFT_TOOL_TIP = PropertiesValue.getMessage("tg.hotkey.direction.rock.mode.bind.tool.tip");
        /// <summary>
        /// The direction rock tip reads key "tip.18", which continues the numbering used by the
        /// upload and download tips.
        /// </summary>
        public static string BTN_DIRECTION_ROCK_TIP = PropertiesValue.getMessage("tg.hotkey.btn.tip.18");

        /// <summary>
        /// BTN_TIP_19 again matches its key number, "tg.hotkey.btn.tip.19".
        /// </summary>
        public static string BTN_TIP_19 = PropertiesValue.getMessage("tg.hotkey.btn.tip.19");
        //按键脚本下载成功
        public static string DOWNLOD_HOTKEY_SUCCESS_1 = PropertiesValue.getMessage("tg.downlod.Hotkey.success_1");
        /// <summary>
        /// The six success messages use keys that end in _1 through _6, matching their field names;
        /// the keys keep the spelling "downlod".
        /// </summary>
        public static string DOWNLOD_HOTKEY_SUCCESS_2 = PropertiesValue.getMessage("tg.downlod.Hotkey.success_2");
        public static string DOWNLOD_HOTKEY_SUCCESS_3 = PropertiesValue.getMessage("tg.downlod.Hotkey.success_3");
        public static string DOWNLOD_HOTKEY_SUCCESS_4 = PropertiesValue.getMessage("tg.downlod.Hotkey.success_4");
        public static string DOWNLOD_HOTKEY_SUCCESS_5 = PropertiesValue.getMessage("tg.downlod.Hotkey.success_5");
        public static string DOWNLOD_HOTKEY_SUCCESS_6 = PropertiesValue.getMessage("tg.downlod.Hotkey.success_6");
        /// <summary>
        /// The failure and retry messages use the same key prefix as the success messages.
        /// </summary>
        public static string DOWNLOD_HOTKEY_FAILED = PropertiesValue.getMessage("tg.downlod.Hotkey.failed");
        public static string DOWNLOD_HOTKEY_AGAIN = PropertiesValue.getMessage("tg.downlod.Hotkey.again");
        /// <summary>
        /// The app-invalid and package-null messages use keys under "tg.gamehotkey.setting", while
        /// the keys below them use "tg.hotkey.setting".
        /// </summary>
        public static string INVALID_APP_OBJECT = PropertiesValue.getMessage("tg.gamehotkey.setting.app.invalid");
        public static string INVALID_APP_PACKAGE_NULL = PropertiesValue.getMessage("tg.gamehotkey.setting.app.null");
        public static string KEYCONFIG_NETWORK_SAVE_LOCAL_TIP = PropertiesValue.getMessage("tg.hotkey.setting.save.tip");
        public static string KEYCONFIG_DELETE_TIP = PropertiesValue.getMessage("tg.hotkey.setting.delete.tip");
        public static string KEYCONFIG_LOCAL_DEFSTR = PropertiesValue.getMessage("tg.hotkey.setting.download.local.defname");
        /// <summary>
        /// KEYCONFIG_UPLOAD_TIP uses a different key from BTN_UPLOAD_TIP above, so the two strings
        /// can differ.
        /// </summary>
        public static string KEYCONFIG_UPLOAD_TIP = PropertiesValue.getMessage("tg.hotkey.setting.upload.tip");
        /// <summary>
        /// Both two-value enums have implicit values 0 and 1: UP and LEFT are 0, DOWN and RIGHT are
        /// 1.
        /// </summary>
        public enum VERTICAL { UP, DOWN };
        public enum HORIZION { LEFT, RIGHT };
        /// <summary>
        /// KEY members take implicit values from 0 in the order written, 25 members in all, so
        /// inserting or reordering a member changes the number of every member after it.
        /// </summary>
        public enum KEY
        {
            /// <summary>
            /// UP is 0, RIGHT 1, DOWN 2, LEFT 3 and CENTER 4.
            /// </summary>
            UP, RIGHT, DOWN, LEFT, CENTER,
            /// <summary>
            /// The four corners follow as 5 to 8: RIGHT_UP 5, RIGHT_DOWN 6, LEFT_UP 7, LEFT_DOWN 8.
            /// </summary>
            RIGHT_UP, RIGHT_DOWN, LEFT_UP, LEFT_DOWN,
            /// <summary>
            /// From here the members come in pairs of consecutive values. LEFT_UP_CENTER_UP is 9
            /// and LEFT_UP_CENTER_DOWN is 10.
            /// </summary>
            LEFT_UP_CENTER_UP, LEFT_UP_CENTER_DOWN,
            LEFT_DOWN_CENTER_UP, LEFT_DOWN_CENTER_DOWN,
            /// <summary>
            /// The _BACK variants of the left side take 13 to 16, after the plain left-side center
            /// members at 9 to 12.
            /// </summary>
            LEFT_UP_CENTER_UP_BACK, LEFT_UP_CENTER_DOWN_BACK,
            LEFT_DOWN_CENTER_UP_BACK, LEFT_DOWN_CENTER_DOWN_BACK,
            /// <summary>
            /// The right side repeats the left-side layout eight values later: RIGHT_UP_CENTER_UP
            /// is 17, which is 9 + 8.
            /// </summary>
            RIGHT_UP_CENTER_UP, RIGHT_UP_CENTER_DOWN,
            RIGHT_DOWN_CENTER_UP, RIGHT_DOWN_CENTER_DOWN,
            RIGHT_UP_CENTER_UP_BACK, RIGHT_UP_CENTER_DOWN_BACK,
            /// <summary>
            /// The last member, RIGHT_DOWN_CENTER_DOWN_BACK, is 24, the highest value in the enum.
            /// </summary>
            RIGHT_DOWN_CENTER_UP_BACK, RIGHT_DOWN_CENTER_DOWN_BACK
        };


        //===========================图标============================
        /// <summary>
        /// 按键图片的地址
        /// </summary>
        public static string ICON_ONE_KEY_DEFUALT = "EvlaZo;component/Resource/tcg/icon_one_key_bg.png";
        /// <summary>
        /// 鼠标右键按键图片的地址
        /// </summary>
        public static string ICON_ONE_KEY_MOUSE_RIGHT = "EvlaZo;component/Resource/tcg/icon_right_mouse_button_bg.png";
        /// <summary>
        /// 鼠标中键按键图片的地址
        /// </summary>
        public static string ICON_ONE_KEY_MOUSE_MIDDLE = "EvlaZo;component/Resource/tcg/icon_middle_mouse_button_bg.png";
        //===========================工具栏============================

        /// <summary>工具栏按钮类型</summary>
        public enum ToolboxType
        {
            /// <summary>自制方向按键</summary>
            DIRECTION,
            /// <summary>自制瞄准按键</summary>
            AIM,
            /// <summary>自制瞄准X轴</summary>
            AIM_X, //瞄准按键X轴灵敏度
            /// <summary>自制瞄准Y轴</summary>
            AIM_Y, //瞄准按键Y轴灵敏度
            /// <summary>自制瞄准边界回指灵敏度</summary>
            BOUNDARYPOINTERBACK, //自制瞄准边界回指灵敏度
            /// <summary>瞄准返回模式</summary>
            MOUSEAIM_BACK_MODE, //瞄准返回模式
            /// <summary>开炮</summary>
            FIRE, //开炮
            /// <summary>滑动</summary>
            SLIDE, //滑屏按键
            /// <summary>侧视</summary>
            SLIDE_PERSPECTIVEL, //侧面按键
            /// <summary>清除</summary>
            CLEAR,
            /// <summary>重置</summary>
            RESET,
            /// <summary>保存</summary>
            SAVE,
            /// <summary>帮助</summary>
            HELP,
            /// <summary>关闭</summary>
            CLOSE,
            /// <summary>默认</summary>
            DEFAULT,
            /// <summary>宏</summary>
            MACRO,
            /// <summary>横竖屏切换</summary>
            ROTATETYPE,
            /// <summary>持续点击</summary>
            CONTINUOUS_CLICK,
            /// <summary>智能施放</summary>
            SMART_CASTING,
            /// <summary>右键滑动</summary>
            CUSTOM_SLIDE,
            /// <summary>右键紧急开炮</summary>
            RIGHT_MOUSE_CLICK_MOVE
        }

    }

}
