/*
 * Holds shared settings for image-based smart keys: the OpenCV template-matching mode and default
 * similarity, wheel amounts and timings, function-point tokens, where material images live, and
 * English/Chinese names for in-game items and actions. CCoeffNormed scores run from -1 to 1, with
 * 1 a perfect match, so the 0.75 similarity sits on that scale. Only the three seek codes are
 * const; every other member is a public static field, so it can be reassigned at runtime and all
 * readers see the change. Each new SmartMatcheElement takes its starting similarity from here.
 */
using System.IO;
using OpenCvSharp;
using EvlaZo.Common;

namespace EvlaZo.GameHotKey.Smartkeys
{
    public class SmartMatchConstant
    {
        /// <summary>
        /// Const values are copied into code in other assemblies when that code compiles, so
        /// changing them means rebuilding those readers; the three codes are the distinct integers
        /// 0, 1 and 2.
        /// </summary>
        public const int IMAGE_SEEK_STOP = 0;
        public const int IMAGE_SEEK_STOP_CLEAR = 1;
        public const int IMAGE_SEEK_STOP_INIT = 2;
        /// <summary>
        /// 智能按键匹配方法
        /// </summary>
        public static TemplateMatchModes SMART_MATCH_METHOD = TemplateMatchModes.CCoeffNormed;
        /// <summary>
        /// 智能按键节点缓冲大小
        /// </summary>
        public static int SMART_MATCH_BUFFER_SIZE = 50;
        /// <summary>
        /// 滚轮滚动量
        /// </summary>
        public static int SMART_MATCH_FUNCPOINT_WHEEL_UP = 1;
        /// <summary>
        /// Same size as the wheel-up amount with the opposite sign, so the pair is one step each
        /// way.
        /// </summary>
        public static int SMART_MATCH_FUNCPOINT_WHEEL_DOWN = -1;
        /// <summary>
        /// 滚轮滚动阈值
        /// </summary>
        public static int SMART_MATCH_FUNCPOINT_WHEEL_AREA = 60;
        /// <summary>
        /// 滚轮滚动阈值次数
        /// </summary>
        public static int SMART_MATCH_FUNCPOINT_WHEEL_AREA_COUNT = 5;
        /// <summary>
        /// 滚轮滚动阈值最大次数 = 间隔时间50 * 3次
        /// </summary>
        public static int SMART_MATCH_FUNCPOINT_WHEEL_AREA_MAX = 150;
        /// <summary>
        /// 滚轮开始执行延时
        /// </summary>
        public static int SMART_MATCH_FUNCPOINT_WHEEL_EXEC_DELAY = 50;
        /// <summary>
        /// 滚轮检查释放时间
        /// </summary>
        public static int SMART_MATCH_FUNCPOINT_WHEEL_RELEASE_CHECK_TIME = 200;
        /// <summary>
        /// 智能按键匹配相似度
        /// </summary>
        public static float SMART_MATCH_SIM = 0.75f;
        /// <summary>
        /// The four mouse-wheel action tokens after the macro-click one share the mw prefix; each
        /// token is a distinct short string.
        /// </summary>
        public static string SMART_MATCH_FUNCPOINT_MOUSE_WHEEL = "wheel";
        public static string SMART_MATCH_FUNCPOINT_MARCO_CLICK = "maClick";
        public static string SMART_MATCH_FUNCPOINT_MOUSE_WHEEL_PRESS = "mwPress";
        public static string SMART_MATCH_FUNCPOINT_MOUSE_WHEEL_RELEASE = "mwRelease";
        public static string SMART_MATCH_FUNCPOINT_MOUSE_WHEEL_CLICK = "mwClick";
        public static string SMART_MATCH_FUNCPOINT_MOUSE_WHEEL_SLIDE = "mwSlide";
        /// <summary>
        /// The folder the smart-key material is downloaded to (one folder per package). The path
        /// ends with a separator, so a package name can be appended directly.
        /// </summary>
        public static string SMART_MATCH_FIND_IMAGE_SOURCE = GameHotkeyConstant.GAME_SYSTEM_IMAGES_SAVED_FOLDER;
        /// <summary>
        /// The suffix includes its leading dot, so nothing goes between a name and it; box6 plus
        /// this suffix gives box6.png.
        /// </summary>
        public static string SMART_MATCH_FIND_IMAGE_SUFFIX = ".png";
        //宏指令 “我方物品” 标识
        public static string SMART_MARCO_EXPAND_EN = "expand";
        /// <summary>
        /// Each item is an English token beside a Chinese label with the same meaning, so a new
        /// item needs both fields.
        /// </summary>
        public static string SMART_MARCO_EXPAND_CN = "展开";
        public static string SMART_MARCO_DRINK_EN = "drink";
        public static string SMART_MARCO_DRINK_CN = "饮料";
        public static string SMART_MARCO_PAINKILLER_EN = "painkiller";
        public static string SMART_MARCO_PAINKILLER_CN = "止痛药";
        public static string SMART_MARCO_ADRENALINE_EN = "adrenaline";
        public static string SMART_MARCO_ADRENALINE_CN = "肾上腺素";
        public static string SMART_MARCO_FIRSTAIDLIT_EN = "firstaidlit";
        public static string SMART_MARCO_FIRSTAIDLIT_CN = "急救包";
        public static string SMART_MARCO_BANDAGE_EN = "bandage";
        public static string SMART_MARCO_BANDAGE_CN = "绷带";
        public static string SMART_MARCO_FIRSTAIDBOX_EN = "firstaidbox";
        public static string SMART_MARCO_FIRSTAIDBOX_CN = "急救箱";
        public static string SMART_MARCO_BATTERY_EN = "battery";
        public static string SMART_MARCO_BATTERY_CN = "电池";
        public static string SMART_MARCO_GRENADE_EN = "grenade";
        public static string SMART_MARCO_GRENADE_CN = "手雷";
        public static string SMART_MARCO_SMOKEBOMB_EN = "smokebomb";
        public static string SMART_MARCO_SMOKEBOMB_CN = "烟雾弹";
        public static string SMART_MARCO_BURNINGBOTTLE_EN = "burningbottle";
        public static string SMART_MARCO_BURNINGBOTTLE_CN = "燃烧瓶";
        public static string SMART_MARCO_FLASHBOMB_EN = "flashbomb";
        public static string SMART_MARCO_FLASHBOMB_CN = "闪光弹";
        public static string SMART_MARCO_SAUCEPAN_EN = "saucepan";
        public static string SMART_MARCO_SAUCEPAN_CN = "平底锅";
        public static string SMART_MARCO_NEARBY_EN = "nearby";
        public static string SMART_MARCO_NEARBY_CN = "附近";
        public static string SMART_MARCO_BOX6_EN = "box6";
        public static string SMART_MARCO_BOX6_CN = "盒子6";
        public static string SMART_MARCO_BOX9_EN = "box9";
        public static string SMART_MARCO_BOX9_CN = "盒子9";
        public static string SMART_MARCO_PITCH_EN = "pitch";
        public static string SMART_MARCO_PITCH_CN = "调距";
        public static string SMART_MARCO_ZOOM_PITCH_EN = "zoompitch";
        public static string SMART_MARCO_ZOOM_PITCH_CN = "缩放倍镜";
        public static string SMART_MARCO_ZOOM_MAP_EN = "zoommap";
        public static string SMART_MARCO_ZOOM_MAP_CN = "缩放地图";
        //量子特攻 - 附近 | 倍镜缩放 | 地图缩放
        public static string SMART_MARCO_NEARBY_LZTG_EN = "nearby-lztg";
        /// <summary>
        /// Each variant adds -lztg to the base English token and a matching suffix to the Chinese
        /// label, so it stays distinct from nearby, zoompitch and zoommap.
        /// </summary>
        public static string SMART_MARCO_NEARBY_LZTG_CN = "附近-量子特攻";
        public static string SMART_MARCO_ZOOM_PITCH_LZTG_EN = "zoompitch-lztg";
        public static string SMART_MARCO_ZOOM_PITCH_LZTG_CN = "缩放倍镜-量子特攻";
        public static string SMART_MARCO_ZOOM_MAP_LZTG_EN = "zoommap-lztg";
        public static string SMART_MARCO_ZOOM_MAP_LZTG_CN = "缩放地图-量子特攻";
        /// <summary>
        /// A negative sentinel, outside the range of ordinary non-negative version numbers.
        /// </summary>
        public static int INVALID_VERSION = -1;
        /// <summary>
        /// The name is kept as spelled; the value is a bare base name with no extension.
        /// </summary>
        public static string keyFileNmae = "skeys";
        /// <summary>
        /// The value equals the field's own name, so it reads as a key rather than as a version
        /// number.
        /// </summary>
        public static string appKeyScriptVersion = "appKeyScriptVersion";
    }
}
