/*
 * Gathers the global paths, setting keys, sizes and result codes shared across the program,
 * together with small helpers. Paths under the user's application-data folder are built once, when
 * the class is first used, and are then only read. The same holds for the setting and file names
 * joined onto them. The helpers build install-folder paths, clamp coordinates, centre a WPF dialog
 * on a WinForms form, read the clock, and supply operations the concurrent collections lack.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace EvlaZo.Common
{
    /// <summary>
    /// 全局常量与公共方法
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// UI-thread scheduler for Task.Factory.StartNew(..., scheduler) from worker threads.
        /// Nothing here assigns it; the main form sets it once it runs on the UI thread.
        /// </summary>
        public static TaskScheduler syncContextTaskScheduler;

        /// <summary>用户数据目录（无结尾分隔符）</summary>
        public static string TG_TEMP_PATH = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + Path.DirectorySeparatorChar + "EvlaZo";
        /// <summary>日志目录（带结尾分隔符）</summary>
        public static string TG_LOG_PATH = TG_TEMP_PATH + Path.DirectorySeparatorChar + "log" + Path.DirectorySeparatorChar;
        /// <summary>手机信息目录（带结尾分隔符），其下每部手机一个以IMEI命名的目录</summary>
        public static string TG_MOBILEINFO_PATH = TG_TEMP_PATH + Path.DirectorySeparatorChar + "mobile" + Path.DirectorySeparatorChar;
        /// <summary>手机应用图标目录，{0} = IMEI</summary>
        public static string MOBILE_ICON_DIR_LOCATION = TG_MOBILEINFO_PATH + "{0}" + Path.DirectorySeparatorChar + "icon";
        /// <summary>手机应用列表文件（包名=应用名），{0} = IMEI</summary>
        public static string MOBILE_DIR_LOCATION = TG_MOBILEINFO_PATH + "{0}" + Path.DirectorySeparatorChar + "apps.properties";
        /// <summary>TG_TEMP_PATH\flag 下的信息文件名</summary>
        public static string PROPERTY_FLAG_FILE_INFO = "info.properties";
        /// <summary>信息文件中机器码的键</summary>
        public static string PROPERTY_FLAG_FILE_INFO_KEY_COMPUTER_ID = "COMPUTER_ID";
        /// <summary>按键图片的缓存目录名称</summary>
        public static string TG_IMAGES_NAME = "images";
        /// <summary>游戏中心浏览器缓存目录</summary>
        public static string TG_APPCENTER_CACHE_PATH = TG_TEMP_PATH + Path.DirectorySeparatorChar + "cache";
        /// <summary>发给手机的电脑名称文件（UTF-8）</summary>
        public static string QUICK_SCREEN_CONNECTNAME_PATH = TG_TEMP_PATH + Path.DirectorySeparatorChar + "resource" + Path.DirectorySeparatorChar + "connect_name.txt";
        /// <summary>用户设置文件名</summary>
        public static string SETTING_FILE = "setting.properties";

        /// <summary>游戏中心横屏窗口位置和大小的设置键，值为 "x,y,w,h,r"</summary>
        public static string WINDOW_POSITION_AND_SIZE_HORIZONTAL_GAME_CORE = "WINDOW_POSITION_AND_SIZE_HORIZONTAL_GAME_CORE";
        public static string USER_HELP_SECOND_TIP_VAL = "USER_HELP_SECOND_TIP_VAL";
        public static int USER_HELP_SECOND_TIP_DEFUALT_VAL = 0;

        /// <summary>默认窗口的高宽比</summary>
        public static double RESOLUTION = 9.0 / 16.0;

        /// <summary>传给升级程序的产品号（-p）</summary>
        public static int PRODUCT_ID = 1;
        /// <summary>false 时不发送统计数据</summary>
        public static bool COLLECT_INFORMATION = true;

        /// <summary>环境变量 TEST_LEVEL 的取值</summary>
        public static int DEFAULT_TEST_LEVEL = 0;
        /// <summary>
        /// TEST_LEVEL values other than the default 0.
        /// </summary>
        public static int TEST_ENV = 1;
        public static int TEST_ENV_2 = 2;

        /// <summary>HTTP 请求超时（毫秒）</summary>
        public static int TG_HTTP_GET_TIMEOUT = 5000;

        /// <summary>标题栏高度</summary>
        public static int TG_TOP_TITLE_H = 40;
        /// <summary>右侧面板宽度</summary>
        public static int TG_RIGHT_PANEL_W = 60;
        /// <summary>游戏中心窗口大小</summary>
        public static int TG_APPCENTER_WIDTH = 1100;
        public static int TG_APPCENTER_HEIGHT = 700;

        /// <summary>VIP 校验结果</summary>
        public const int VIP_VERIFICATION_RESULT_EXCEPTION = -1;
        public const int VIP_VERIFICATION_RESULT_FALSE = 0;
        public const int VIP_VERIFICATION_RESULT_TRUE = 1;
        public const int VIP_VERIFICATION_RESULT_UNVERIFY = 2;

        /// <summary>
        /// 程序安装目录（带结尾分隔符）
        /// </summary>
        public static string APP_RUN_PATH()
        {
            // The separator is appended only when missing, so the result ends in exactly one
            // separator and APP_RUN_RESOURCE_PATH can join "resource" straight onto it.
            string path = AppDomain.CurrentDomain.BaseDirectory;
            if (!path.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                path += Path.DirectorySeparatorChar;
            }
            return path;
        }

        /// <summary>
        /// 程序资源目录（带结尾分隔符）
        /// </summary>
        public static string APP_RUN_RESOURCE_PATH()
        {
            return APP_RUN_PATH() + "resource" + Path.DirectorySeparatorChar;
        }

        /// <summary>
        /// Adds the value, or overwrites the value already stored under the key.
        /// </summary>
        public static void addDataToTable<K, V>(ConcurrentDictionary<K, V> table, K key, V value)
        {
            // The indexer adds or replaces in one step, so a duplicate key never fails as TryAdd
            // would; when threads race, the last write wins.
            table[key] = value;
        }

        public static void RemoveKeyFromConcurrentDictionary<K, V>(ConcurrentDictionary<K, V> table, K key)
        {
            V value;
            // A missing key is ignored: TryRemove returns false, and the removed value is thrown
            // away either way.
            table.TryRemove(key, out value);
        }

        public static void ClearBag<T>(ConcurrentBag<T> bag)
        {
            T item;
            // Takes items until the bag reports empty; the loop body is empty because taking is
            // the whole job.
            while (bag.TryTake(out item))
            {
            }
        }

        public static bool ContainKeyInTag<T>(ConcurrentBag<T> bag, T key)
        {
            // ConcurrentBag has no Contains of its own, so this is the LINQ extension: a linear
            // scan with default equality.
            return bag.Contains(key);
        }

        /// <summary>
        /// A ConcurrentBag cannot remove one item, so the bag is emptied and every item that is
        /// not the key is put back.
        /// </summary>
        public static void RemoveKeyFromBag<T>(ConcurrentBag<T> bag, T key)
        {
            List<T> rest = new List<T>();
            T item;
            // Removes every copy of the key, not just one: a bag {a, b, a} with key a ends as {b}.
            while (bag.TryTake(out item))
            {
                if (!EqualityComparer<T>.Default.Equals(item, key))
                {
                    rest.Add(item);
                }
            }
            // Between the emptying above and this refill, other threads see the kept items missing
            // from the bag.
            foreach (T t in rest)
            {
                bag.Add(t);
            }
        }

        /// <summary>
        /// 当前时间的毫秒数（1970-01-01 UTC 起）
        /// </summary>
        public static long getCurrentTimeMillis()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }

        public static string getCurrentDate()
        {
            // Local date, while getCurrentTimeMillis is UTC, so near midnight the two can fall on
            // different days.
            return DateTime.Now.ToString("yyyy-MM-dd");
        }

        /// <summary>
        /// 坐标限制在 0..max 之间
        /// </summary>
        public static int doHandlerNegativeCoordinates(int v, int max)
        {
            // Example with max 1080: -5 gives 0, 2000 gives 1080 and 500 stays 500.
            if (v < 0)
            {
                return 0;
            }
            if (v > max)
            {
                return max;
            }
            return v;
        }

        /// <summary>
        /// 把 WPF 窗口放在主窗体中间。窗体的坐标是像素，WPF 的是 1/96 英寸，按窗体的 DPI 换算。
        /// </summary>
        public static void doDialogCenterToScreen(System.Windows.Forms.Form form, System.Windows.Window dialog)
        {
            double ratioX = 1;
            double ratioY = 1;
            // The form's graphics context reports its DPI, and the context is disposed as soon as
            // the two ratios are read.
            using (Graphics g = form.CreateGraphics())
            {
                ratioX = g.DpiX / 96.0;
                ratioY = g.DpiY / 96.0;
            }
            // Manual makes WPF use the Left and Top set below instead of its own startup
            // placement.
            dialog.WindowStartupLocation = System.Windows.WindowStartupLocation.Manual;
            // Form pixels are divided by the ratio to get WPF units. Example at 144 DPI (ratio
            // 1.5): a form at X 300 px that is 1200 px wide becomes 200 and 800 units, so a
            // 400-unit-wide dialog gets Left = 200 + (800 − 400) / 2 = 400.
            dialog.Left = form.Location.X / ratioX + (form.Width / ratioX - dialog.Width) / 2;
            // Same conversion vertically, using the form's Y and height with the vertical DPI
            // ratio.
            dialog.Top = form.Location.Y / ratioY + (form.Height / ratioY - dialog.Height) / 2;
        }
    }
}
