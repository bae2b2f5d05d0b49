/*
 * Wraps a native logging library. It declares static Log.dll entry points, syslog-style level,
 * facility and flag constants, and a lazily created single instance. Each native function uses the
 * Cdecl convention, and the library is loaded on the first call rather than when the class loads.
 * The instance has no members of its own, so callers can also use the static functions directly.
 */
namespace EvlaZo
{
    public sealed class Log
    {
        /***** options.level *****/
        public const int LOG_EMERG = 0;		//系统不能使，记录到日志的同时向各个用户广播此信息。
        public const int LOG_ALERT = 1;		//必须立即采取行动         -  路由器上某端口的线缆被拔下
        public const int LOG_CRIT = 2;		//临界条件，记录严重错误   -  磁盘错误
        public const int LOG_ERR = 3;		//错误条件，当前出现的问题 -  驱动程序出错
        public const int LOG_WARNING = 4;	//警告条件                 -  使用了将要过时的系统调用
        public const int LOG_NOTICE = 5;	//一般重要消息             -  系统在网络中传输时内存溢出
        public const int LOG_INFO = 6;		//通知                     -  连接意外中断
        public const int LOG_DEBUG = 7;		//调试消息，方便开发人员调试程序使用  -  系统管理员更改了系统文件，导致程序出错
        /// <summary>
        /// LOG_PRIMASK masks the low three bits, which hold a level from 0 to 7.
        /// </summary>
        public const int LOG_PRIMASK = 7;

        /***** options.facility *****/
        public const int LOG_SYSTEM = (2 << 3);
        /// <summary>
        /// Facilities are shifted left by three so they sit above the level bits: LOG_SYSTEM is 16,
        /// LOG_USERX is 32 and LOG_DEVICE is 48. For example, LOG_USERX | LOG_ERR is 35, and 35
        /// &amp; LOG_PRIMASK gives back 3.
        /// </summary>
        public const int LOG_USERX = (4 << 3);
        public const int LOG_DEVICE = (6 << 3);

        /// <summary>
        /// 0x100 is 256, which is above the largest facility-plus-level value of 55, so this flag
        /// can be ORed in without changing either part.
        /// </summary>
        public const int LOG_IMPORTANT = (0x100);

        /***** native *****/
        [System.Runtime.InteropServices.DllImport(@"Log.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int SetPath(string path);

        [System.Runtime.InteropServices.DllImport(@"Log.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void CleanLog();

        /// <summary>
        /// No CharSet is set, so strings are marshaled as ANSI. The meaning of the int result is
        /// defined by the native library.
        /// </summary>
        [System.Runtime.InteropServices.DllImport(@"Log.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int UserInfo(string info);

        [System.Runtime.InteropServices.DllImport(@"Log.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int SystemInfo(string info);

        [System.Runtime.InteropServices.DllImport(@"Log.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int UserDebug(string info);

        [System.Runtime.InteropServices.DllImport(@"Log.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int SystemDebug(string info);

        [System.Runtime.InteropServices.DllImport(@"Log.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int UserErr(string info);

        [System.Runtime.InteropServices.DllImport(@"Log.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int SystemErr(string info);

        [System.Runtime.InteropServices.DllImport(@"Log.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int UserWarning(string info);

        [System.Runtime.InteropServices.DllImport(@"Log.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int SystemWarning(string info);

        [System.Runtime.InteropServices.DllImport(@"Log.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int UserNotice(string info);

        [System.Runtime.InteropServices.DllImport(@"Log.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int SystemNotice(string info);

        /*** class ***/
        private static Log m_pInstance = null;

        /// <summary>
        /// Creates the instance on the first call and returns that same object on every later call.
        /// </summary>
        public static Log GetInstance()
        {
            if (m_pInstance == null)
            {
                m_pInstance = new Log();
            }
            return m_pInstance;
        }

        /// <summary>
        /// Private, so GetInstance is the only way to get an instance.
        /// </summary>
        private Log()
        {

        }
    }
}
