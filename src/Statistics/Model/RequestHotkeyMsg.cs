/*
 * Request payload asking the server about newer hotkey scripts for one app package. The
 * constructor sets the package name and script version. The remaining device properties (ids, SDK
 * and kernel versions, resolution, brand, model) are plain fields a caller fills before sending.
 * requestNewVersionHotkey serializes the whole object, base fields included, as the "historyInfo"
 * part of its request.
 */
using System;

namespace EvlaZo.Statistics.Model
{
    public class RequestHotkeyMsg : StatisticsBaseBean
    {
        private String AppPackName;                             //请求对应的包名，
        private int AppKeyScriptVersion;                        //包名对应的热键应用版本号
        private String Pid;
        private String Vid;
        private String SdkVersion;
        private String KernelVersion;                           //内核版本
        private String Resolution;                              //分辨率
        private String Brand;
        private String Model;

        /// <summary>
        /// Only the two request keys are set here. The device fields start null and serialize as
        /// null unless assigned. deviceId, version and productId come from the base constructor,
        /// which runs first.
        /// </summary>
        public RequestHotkeyMsg(String appPackName, int appKeyScriptVersion)
        {
            AppPackName = appPackName;
            AppKeyScriptVersion = appKeyScriptVersion;
        }

        /// <summary>
        /// //请求对应的包名，
        /// </summary>
        public String appPackName
        {
            get
            {
                return AppPackName;
            }
            set
            {
                AppPackName = value;
            }
        }

        /// <summary>
        /// //包名对应的热键应用版本号
        /// </summary>
        public int appKeyScriptVersion
        {
            get
            {
                return AppKeyScriptVersion;
            }
            set
            {
                AppKeyScriptVersion = value;
            }
        }

        /// <summary>
        /// From here on, each property reads and writes its backing field directly with no checks,
        /// so an empty or null value is sent unchanged.
        /// </summary>
        public String pid
        {
            get
            {
                return Pid;
            }
            set
            {
                Pid = value;
            }
        }

        public String vid
        {
            get
            {
                return Vid;
            }
            set
            {
                Vid = value;
            }
        }

        public String sdkVersion
        {
            get
            {
                return SdkVersion;
            }
            set
            {
                SdkVersion = value;
            }
        }

        public String kernelVersion
        {
            get
            {
                return KernelVersion;
            }
            set
            {
                KernelVersion = value;
            }
        }

        public String resolution
        {
            get
            {
                return Resolution;
            }
            set
            {
                Resolution = value;
            }
        }

        public String brand
        {
            get
            {
                return Brand;
            }
            set
            {
                Brand = value;
            }
        }

        public String model
        {
            get
            {
                return this.Model;
            }
            set
            {
                this.Model = value;
            }
        }
    }
}
