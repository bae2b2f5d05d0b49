/*
 * Collects the integer result codes used across the program as public fields of one class, with no
 * methods and no state beyond the values. General codes run from 0 upward, and connection-switch
 * codes sit at 0, 1009 and 1024 to 1026. USB codes run from -1001 to -1046, plus one positive
 * 10033, and WiFi codes run from -2001 to -2006. The general and connection-switch codes are
 * const. The USB and WiFi codes are mutable static fields.
 */
namespace EvlaZo.Main.Help
{
    /// <summary>
    /// Declared as a plain class rather than an interface, and every member is reached through the
    /// type name.
    /// </summary>
    class IErrorConstants
    {
        /// <summary>
        /// These are const, so their values are fixed at compile time and can be used as switch
        /// case labels.
        /// </summary>
        public const int ERROR_NONE = 0;
        public const int ERROR_SYSTEM = 1;      //系统异常
        public const int ERROR_COMMAND = 2;
        public const int ERROR_PARAMETER = 3;   //参数异常
        public const int ERROR_REGISTRATION = 4;    //注册异常
        public const int ERROR_LOGIN = 5;       //账号密码错误
        /// <summary>
        /// Values run from 0 to 5 and then jump to 7, and no constant in this class has the value
        /// 6.
        /// </summary>
        public const int ERROR_NOTFOUND = 7;


        /// <summary>
        /// 切换连接方式的时候，USB连接了设备，WIFI连接了不同的设备
        /// </summary>
        public const int CHANGE_CONNECTION_TIMEOUT_CONFIRM = 1026;

        /// <summary>
        /// 人为停止切换连接方式的时候，用户拒绝修改操作
        /// </summary>
        public const int CHANGE_CONNECTION_DENIED_BY_USER = 1024;

        /// <summary>
        /// WIFI切换的时候，用户名或者密码错误
        /// </summary>
        public const int CHANGE_CONNECTION_ERR_PASSWORD = 1025;

        /// <summary>
        /// WIFI切换的时候，USB和WIFI连接了不同的设备
        /// </summary>
        public const int CHANGE_CONNECTION_ERR_OTHER_CONFIRM = 1009;

        /// <summary>
        /// Shares the value 0 with ERROR_NONE, so comparing a result with 0 cannot tell this case
        /// apart from success.
        /// </summary>
        public const int CHANGE_CONNECTION_DISCONECTTED = 0;



        /// <summary>
        /// From here on the fields are static int rather than const, so any code can overwrite them
        /// and they cannot be switch case labels; they must be matched with equality tests.
        /// </summary>
        public static int USB_ERR_001 = -1001;                   // 本机没有安装ADB Interface驱动
        public static int USB_ERR_002 = -1002;                   // ADB服务启动相关问题
        /// <summary>
        /// The only positive value in the USB group, so a sign test alone does not separate it from
        /// the negative codes.
        /// </summary>
        public static int USB_CHECK_DRIVER_003 = 10033;           // 检测驱动提示信息：最终能判断USB链接是否成功的代码 
        public static int USB_ERR_003 = -1003;                   // 设备上update.zip文件需要大于1024字节

        public static int USB_ERR_004 = -1004;                   // 下发出错误,adb命令下发失败
        public static int USB_ERR_005 = -1005;                   // 看看是否需要解锁，再次尝试打开01文件，判断pid是否正确，相关问题
        public static int USB_ERR_006 = -1006;                   // 之前能打开01文件，SYSTEM_WRITE过程中出错可能的相关问题
        public static int USB_ERR_007 = -1007;                   // 再次打开01文件失败，正在重试，相关问题
        public static int USB_ERR_008 = -1008;                   // 再次打开01文件失败，尝试重试全部失败（5次），相关问题
        public static int USB_ERR_009 = -1009;
        public static int USB_ERR_0010 = -1010;                  // USB开启下载的时候，出现关机现象的问题
        public static int USB_ERR_0011 = -1011;                  // USB开启下载的时候，出现的找不到下载资料包问题
        public static int CANT_CONTROL_ERR_0012 = -1012;         // 正在升级的时候，控制线程"无法控制的"操作的代码
        public static int USB_ERR_0013 = -1013;                  // 没有连接USB线到PC端
        public static int USB_ERR_0014 = -1014;                  // 切换WiFi的时候USB没卸载掉
        public static int USB_ERR_0015 = -1015;                  // "刷机中，不能进行卸载驱动操作!!!"
        public static int USB_ERR_0016 = -1016;                  // "通知WIFI线程，把该WIFI设备从列表里面移除掉操作的代码"
        public static int USB_ERR_0017 = -1017;                  // "请到 [驱动管理] 界面，先安装USB驱动，然后使用工具的 [USB驱动] 界面进行操作…"
        public static int USB_ERR_0018 = -1018;                  // "当前设备已解锁，不需要进行解锁操作"
        public static int USB_ERR_0019 = -1019;
        public static int USB_ERR_0020 = -1020;
        public static int USB_ERR_0021 = -1021;
        public static int USB_ERR_0022 = -1022;
        public static int USB_ERR_0023 = -1023;
        /// <summary>
        /// -1024 here and -1026 below are the negatives of the connection-switch codes 1024 and
        /// 1026, so the sign matters when matching.
        /// </summary>
        public static int USB_ERR_0024 = -1024;
        public static int USB_ERR_0026 = -1026;
        public static int USB_ERR_0027 = -1027;
        public static int USB_ERR_0028 = -1028;
        public static int USB_ERR_0029 = -1029;
        public static int USB_ERR_0030 = -1030;
        public static int USB_ERR_0031 = -1031;
        public static int USB_ERR_0032 = -1032;
        public static int USB_ERR_0033 = -1033;
        public static int USB_ADB1_0034 = -1034;

        public static int USB_ADB3_0035 = -1035;               // "设备正在重启中，请稍后尝试启动工具..."
        public static int USB_ADB3_0036 = -1036;               // "系统正在升级中，请勿拆卸USB线，升级完成后请自行重启...";
        public static int USB_ADB3_0037 = -1037;               // "正在刷机，请不要进行其他操作...";
        public static int USB_ERROR_0038 = -1038;
        public static int USB_ERROR_0039 = -1039;
        public static int USB_ERROR_0040 = -1040;
        public static int USB_ERROR_0041 = -1041;
        public static int USB_ERROR_0042 = -1042;
        public static int USB_ERROR_0043 = -1043;
        public static int USB_ERROR_0044 = -1044;
        public static int USB_ERROR_0045 = -1045;

        /// <summary>
        /// Continues the -10xx sequence directly after USB_ERROR_0045, so a range test over -1001
        /// to -1046 includes it.
        /// </summary>
        public static int ERROR_MA_EXCEPTION_EXIT = -1046;   //MainActivity界面退出异常需要打印堆栈

        /// <summary>
        /// WiFi codes use the -2001 to -2006 block, separate from the -10xx block above.
        /// </summary>
        public static int WIFI_ERR_001 = -2001;              // 本机没有安装WIFI驱动
        public static int WIFI_ERR_002 = -2002;              // 能够判断设备连接WIFI成功
        public static int WIFI_ERR_003 = -2003;              // 本机USB守护程序开启失败
        public static int WIFI_ERR_004 = -2004;              // USB连接的设备会与WIFI连接的设备一致
        public static int WIFI_ERR_005 = -2005;              // WIFI建立连接需要输入密码，本程序不能输入密码，所以需要在设置里面输入
        public static int WIFI_ERR_006 = -2006;              // WiFi模式下连接设备的守护线程，如果发现当前连接是USB的情况，那么打印这个错误，便于调试定位 
    }
}
