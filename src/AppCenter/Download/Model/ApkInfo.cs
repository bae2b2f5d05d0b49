/*
 * Holds one app sent by the app-centre page, with its title, download address, package path and
 * per-request install and download flags. Id, version, title, size, download address and icon are
 * fixed at construction. The icon address, package path, script, version fields and MD5 are
 * assigned afterwards through setters. AppUtils.sendApksToInstallReady reads ApkName,
 * ApkPackagePath, DownloadUrl and IconUrl from each entry whose IsNeedInstall is true.
 */
using System;
using System.Drawing;

namespace EvlaZo.AppCenter.Download.Model
{
    /// <summary>
    /// 应用中心页面下发的一个应用：名称、下载地址、图标、包名等，以及这次要不要下载、安装。
    /// </summary>
    public class ApkInfo
    {
        /// <summary>
        /// appId, appVersion and appSize are read only by ToString.
        /// </summary>
        private String appId;
        private String appVersion;
        private String appTitle;
        private String appSize;
        private String downloadUrl;
        private Bitmap icon;

        public ApkInfo(String appId, String appVersion, String appTitle, String appSize, String downloadUrl, Bitmap icon, bool isNeedInstall, bool isNeedDownload)
        {
            this.appId = appId;
            this.appVersion = appVersion;
            this.appTitle = appTitle;
            this.appSize = appSize;
            this.downloadUrl = downloadUrl;
            this.icon = icon;
            this.IsNeedInstall = isNeedInstall;
            this.IsNeedDownload = isNeedDownload;
        }

        /// <summary>应用名称（页面的 game_title）</summary>
        public String ApkName
        {
            get { return appTitle; }
        }

        /// <summary>应用的下载地址</summary>
        public String DownloadUrl
        {
            get { return downloadUrl; }
        }

        public String IconUrl { get; set; }

        public String ApkPlatform { get; set; }

        /// <summary>应用包名（页面的 game_pack_path）</summary>
        public String ApkPackagePath { get; set; }

        /// <summary>随应用下发的按键脚本</summary>
        public String ScriptContent { get; set; }

        public String ApkVersionCode { get; set; }

        public String ApkVersionName { get; set; }

        public String Md5 { get; set; }

        /// <summary>是否安装到手机</summary>
        public bool IsNeedInstall { get; set; }

        /// <summary>是否需要下载</summary>
        public bool IsNeedDownload { get; set; }

        public override String ToString()
        {
            // Used in log lines; string concatenation turns a null field into nothing, so an unset
            // package path logs as "pack=,".
            return "ApkInfo [id=" + appId + ", title=" + appTitle + ", version=" + appVersion + ", size=" + appSize + ", pack=" + ApkPackagePath
                    + ", url=" + downloadUrl + ", install=" + IsNeedInstall + ", download=" + IsNeedDownload + "]";
        }
    }
}
