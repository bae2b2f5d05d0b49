using System;
using System.IO;
using System.Linq;
using System.Net;

namespace EvlaZo.Common
{
    /// <summary>
    /// 服务器地址与应用中心常量。
    /// Every server address is built on one base address, SERVER_URL in
    /// resource\server.properties of the install folder, read once when the class is first used.
    /// </summary>
    public static partial class AppCenterConstant
    {
        private static string SERVER_PROPERTIES = "server.properties";
        private static string SERVER_URL_KEY = "SERVER_URL";

        private static string serverUrl = new PropertyOper(Constants.APP_RUN_RESOURCE_PATH() + SERVER_PROPERTIES).getProperty(SERVER_URL_KEY).TrimEnd('/');

        /// <summary>统计、按键脚本接口的根地址（不带结尾 /）</summary>
        public static string tgServerUrl = serverUrl;
        /// <summary>网页、账号接口的根地址（不带结尾 /）</summary>
        public static string tgWebUrl = serverUrl + "/web";
        /// <summary>系统消息页面</summary>
        public static string tgSysMessage = tgWebUrl + "/CenterIndex/message";
        /// <summary>用户 VIP 信息接口</summary>
        public static string appCenterUserVipUrl = tgWebUrl + "/api.UserVipInfo";
        /// <summary>用户上传的按键脚本列表接口</summary>
        public static string hotkeyUserScriptGetUrl = tgServerUrl + "/api.GetUserScript";
        /// <summary>用户按键脚本改名、删除接口</summary>
        public static string tgKeymapUploadUserUrl = tgServerUrl + "/api.UserScriptChange";
        /// <summary>智能按键脚本与图片下载接口</summary>
        public static string smartDnUrl = tgServerUrl + "/api.GetSmartScript";
        /// <summary>网络检测用的服务器地址</summary>
        public static string WEB_SERVER_URL_CHINA = tgWebUrl;
        public static string WEB_SERVER_URL_GLOBAL = tgWebUrl;

        /// <summary>false 时浏览器可打开开发者工具和查看源码</summary>
        public static bool isOfficialServer = true;

        /// <summary>getServerIp 解析不到主机时的返回值</summary>
        public static string FLAG_HOSTNOTFOUND = "HOST_NOT_FOUND";

        /// <summary>应用大小的单位</summary>
        public static string APK_UNIT = "M";
        /// <summary>设置键：下载到本地不再提醒</summary>
        public static string APPCENTER_DOWNLOAD_TO_LOCAL_NO_REMIND = "APPCENTER_DOWNLOAD_TO_LOCAL_NO_REMIND";

        /// <summary>VIP 请求的操作类型</summary>
        public const int REQUEST_USER_VIP = 0;
        public const int REQUEST_USER_VIP_FOR_HOTKEY_UPLOAD = 1;
        public const int REQUEST_USER_VIP_FOR_HOTKEY_DOWNLOAD = 2;
        public const int REQUEST_USER_VIP_FOR_CHECK = 3;
        public const int REQUEST_USER_VIP_FOR_SUPERHD = 4;
        public const int REQUEST_USER_VIP_FOR_KEY_LOCK = 5;

        private static int PRODUCT_ID = 1;

        /// <summary>
        /// Session id of the app-centre page. It goes to the page in its URL and the server sends
        /// it back as session_id, which TGWebUserHandler compares with this one.
        /// </summary>
        private static string sessionId = Guid.NewGuid().ToString("N");

        private static string deviceId = null;

        /// <summary>
        /// 应用中心页面地址，带当前会话参数
        /// </summary>
        public static string getAppCenterUrl()
        {
            return tgWebUrl + "/CenterIndex/index?session_id=" + sessionId + "&deviceid=" + getDeviceId() + "&tgversion=" + getTGVersion();
        }

        /// <summary>
        /// 重新生成会话参数
        /// </summary>
        public static void initSessParam()
        {
            sessionId = Guid.NewGuid().ToString("N");
        }

        public static string getSessionId()
        {
            return sessionId;
        }

        /// <summary>
        /// The addresses of the URL's host, joined with ',', or FLAG_HOSTNOTFOUND when the name
        /// cannot be resolved.
        /// </summary>
        public static string getServerIp(string url)
        {
            try
            {
                IPAddress[] addresses = Dns.GetHostAddresses(new Uri(url).Host);
                if (addresses.Length > 0)
                {
                    return string.Join(",", addresses.Select(a => a.ToString()));
                }
            }
            catch (Exception e)
            {
                Log.UserErr("getServerIp - " + url + " : " + e.Message);
            }
            return FLAG_HOSTNOTFOUND;
        }

        /// <summary>
        /// 电脑的机器码：flag 目录信息文件中保存的值（Form_Control.StoreComputerID 写入），
        /// 还没有保存时取 DeviceIdentifier.Value()，两者相同。
        /// </summary>
        public static string getDeviceId()
        {
            if (StringHelper.IsNullOrEmpty(deviceId))
            {
                string flagFile = Constants.TG_TEMP_PATH + Path.DirectorySeparatorChar + "flag" + Path.DirectorySeparatorChar + Constants.PROPERTY_FLAG_FILE_INFO;
                string id = new PropertyOper(flagFile).getProperty(Constants.PROPERTY_FLAG_FILE_INFO_KEY_COMPUTER_ID);
                if (StringHelper.IsNullOrEmpty(id))
                {
                    id = DeviceIdentifier.Value();
                }
                deviceId = id;
            }
            return deviceId;
        }

        /// <summary>
        /// 版本号 a.b.c.d
        /// </summary>
        public static string getTGVersion()
        {
            return VersionControl.GetTCGVersion();
        }

        /// <summary>
        /// 大版本号 a.b
        /// </summary>
        public static string getTGBigVersion()
        {
            string[] parts = getTGVersion().Split('.');
            if (parts.Length >= 2)
            {
                return parts[0] + "." + parts[1];
            }
            return getTGVersion();
        }

        public static int getProductId()
        {
            return PRODUCT_ID;
        }

        /// <summary>提示框标题</summary>
        public static string TIP_LABEL
        {
            get { return PropertiesValue.getMessage("tg.prompt"); }
        }
    }
}
