/*
 * Gathers shared statistics state: one static send queue, the report endpoint URLs, and two
 * helpers that pass the date and the OS name through from the Common classes.
 */
using System;
using System.Collections.Generic;

namespace EvlaZo.Statistics
{
    public class StatisticsConstant
    {
        /// <summary>
        /// A single queue shared by every user of this class for the lifetime of the process.
        /// </summary>
        public static Queue<Model.StatisticsBaseBean> SEND_QUEUE = new Queue<Model.StatisticsBaseBean>();
        /// <summary>
        /// Each URL is built once, when the class is initialized, by appending an api path to
        /// tgServerUrl, so it uses the value tgServerUrl has at that moment.
        /// </summary>
        public static String STATISTICS_URL_TG_INSTALL = EvlaZo.Common.AppCenterConstant.tgServerUrl + "/api.ReportInstallSuccess";
        public static String STATISTICS_URL_TG_UNINSTALL = EvlaZo.Common.AppCenterConstant.tgServerUrl + "/api.ReportUnstall";
        public static String STATISTICS_URL_TG_UPGRADE = EvlaZo.Common.AppCenterConstant.tgServerUrl + "/api.ReportUpgrade";
        public static String STATISTICS_URL_TG_STARTED = EvlaZo.Common.AppCenterConstant.tgServerUrl + "/api.ReportStartSuccess";
        public static String STATISTICS_URL_MOBILE_CONNECTED = EvlaZo.Common.AppCenterConstant.tgServerUrl + "/api.ReportConnectionSuccess";
        public static String STATISTICS_URL_MOBILE_CONNECTED_FAILED = EvlaZo.Common.AppCenterConstant.tgServerUrl + "/api.ReportConnectionFailed";
        public static String STATISTICS_URL_ACTIVE_USED = EvlaZo.Common.AppCenterConstant.tgServerUrl + "/api.ReportHeartbeat";
        public static String STATISTICS_URL_APK_INSTALL_FAILED = EvlaZo.Common.AppCenterConstant.tgServerUrl + "/api.ReportApkFaildInstall";
        public static String STATISTICS_URL_APK_INSTALL_SUCCESS = EvlaZo.Common.AppCenterConstant.tgServerUrl + "/api.ReportApkSuccessInstall";
        public static String STATISTICS_URL_APK_LOCAL_INSTALL = EvlaZo.Common.AppCenterConstant.tgServerUrl + "/api.ReportLocalInstallApk";
        public static String STATISTICS_URL_APP_USED = EvlaZo.Common.AppCenterConstant.tgServerUrl + "/api.ReportApkStart";      

        public static String STATISTICS_URL_APP_DOWNLOADSUCCESS = EvlaZo.Common.AppCenterConstant.tgServerUrl + "/api.ReportDownloadSuccess";
        public static String STATISTICS_URL_REQUEST_HOTKEY = EvlaZo.Common.AppCenterConstant.tgServerUrl + "/api.GetNewScript";
        /// <summary>
        /// Unlike the others, this one is built on tgWebUrl rather than tgServerUrl.
        /// </summary>
        public static String STATISTICS_URL_INTEGRAL = EvlaZo.Common.AppCenterConstant.tgWebUrl + "/api.Integral";

        /// <summary>
        /// Returns Constants.getCurrentDate unchanged, so the format is set there.
        /// </summary>
        public static String getCurrentDate()
        {
            return EvlaZo.Common.Constants.getCurrentDate();
        }

        /// <summary>
        /// Reports the operating system by the name held in GetOSystem.OSystemName.
        /// </summary>
        public static String getComputerInfo()
        {
            return EvlaZo.Common.GetOSystem.OSystemName;
        }
    }
}
