/*
 * Handles the string messages that pages in the embedded browser send to the client. callBack
 * splits each message at its first '#' into a request name and a payload, and returns a status
 * code. An install request becomes an ApkInfo from the JSON payload. That ApkInfo is handed to the
 * connected device's install flow, or, with no device, the download window is shown. A pay request
 * opens the payload's url in a separate browser window. Account requests are forwarded to the main
 * form's web user handler. Repeated install requests from the same browser address within 5000 ms
 * are ignored, using two fields kept between calls.
 */
using CefSharp.WinForms;
using Newtonsoft.Json.Linq;
using System;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using EvlaZo.Common;
using EvlaZo.AppCenter.Download;
using EvlaZo.AppCenter.Download.Model;
using EvlaZo.AppCenter.Util;
using EvlaZo.GameHotKey.Update;
using System.Collections.Generic;

namespace EvlaZo.AppCenter
{
    /// <summary>
    /// The JS callback handler.
    /// </summary>
    class AppCenterJsCallbackHandler
    {
        private Form_Control mainForm;

        private ChromiumWebBrowser browser;

        /// <summary>
        /// The one pay window this handler holds; goPayPage closes it before opening a new one, so
        /// at most one is kept here.
        /// </summary>
        private OpenBrowserForm browserForm;

        /// <summary>
        /// Each of the four request names is matched against the text before the first '#' in
        /// callBack's input and selects one branch of its switch.
        /// </summary>
        private const string REQUEST_INSTALL_APK = "returnDownloadInfo";

        private const string REQUEST_PAGEMENT = "returnOrderInfo";

        private const string REQUEST_GET_ACCOUNT = "getUpn";

        private const string REQUEST_GET_V_INFO = "getVipInfoHidden";

        /// <summary>
        /// Address and time, in milliseconds, of the last install request apkDownload accepted;
        /// they are updated only when a request is accepted.
        /// </summary>
        private string preResourceLocation = "";

        private long preTime = 0;

        public AppCenterJsCallbackHandler(Form_Control mainForm, ChromiumWebBrowser browser)
        {
            this.mainForm = mainForm;
            this.browser = browser;
        }

        /// <summary>
        /// Returns "1" when a known request was dispatched, "2" for an unknown name, "-1" when
        /// there is no '#', "-2" for null or empty input, and "-3" when any branch throws. The page
        /// gets only this code; the work itself is done by the called methods.
        /// </summary>
        public string callBack(string request)
        {
            try
            {
                Log.UserDebug("AppCenterJsCallbackHandler - request." + request);
                if (!StringHelper.IsNullOrEmpty(request))
                {
                    // Only the first '#' splits: "getUpn#a#b" gives index 6, method "getUpn" and
                    // value "a#b". A message starting with '#' gives an empty method, which
                    // reaches the default case.
                    int index = request.IndexOf("#");
                    if (index < 0)
                    {
                        Log.UserErr("Wrong data format!");
                        return "-1";
                    }
                    // The method name
                    string method = request.Substring(0, index);
                    // The request value
                    string reslut = request.Substring(index + 1, request.Length - index - 1);

                    switch (method)
                    {
                        case REQUEST_INSTALL_APK:
                            // Create APK installing task.
                            apkDownload(reslut);
                            break;
                        case REQUEST_PAGEMENT:
                            goPayPage(reslut);
                            break;
                        case REQUEST_GET_ACCOUNT:
                            mainForm.getWebUserHandler().checkUserAccount(reslut, AppCenterConstant.REQUEST_USER_VIP);
                            break;
                        // The same payload goes to checkUserStatus first and then to
                        // updateCheckTime, in that order.
                        case REQUEST_GET_V_INFO:
                            // Check the user is signIn
                            mainForm.getWebUserHandler().checkUserStatus(reslut, AppCenterConstant.REQUEST_USER_VIP);
                            // To update the check time, since there are many pages are implemented
                            // at the same, so we don't need check the user identity from these pages
                            mainForm.getWebUserHandler().updateCheckTime(reslut);
                            break;
                        default:
                            Log.UserInfo("No corresponding tag was found!");
                            // Returns here so an unrecognised name never reports "1".
                            return "2";
                    }
                    return "1";
                }
                else
                {
                    Log.UserErr("The result received is null!");
                    return "-2";
                }
            }
            catch (Exception e)
            {
                Log.UserErr("Processing data exception occurred!   " + e.ToString());
                return "-3";
            }
        }

        /// <summary>
        /// Uses the browser's current address as the request's identity. A second request from the
        /// same address within 5000 ms of the last accepted one is dropped; otherwise the payload
        /// is parsed as JSON and passed on to be installed or downloaded.
        /// </summary>
        private void apkDownload(string reslutStr)
        {
            //在执行这个js脚本的时候 获取当前的地址
            var resourceLocation = browser.Address;
            Log.UserInfo("JWebBrowser: the resourceLocation is [ " + resourceLocation + "]");
            //记录时间做校验
            long time = Constants.getCurrentTimeMillis();
            // Example: accepted at time 1000, repeated at 4000 (difference 3000) is ignored, and
            // preTime stays 1000. A repeat at 7000 (difference 6000) is accepted. A different
            // address is always accepted.
            if (preResourceLocation.Equals(resourceLocation) && (time - preTime < 5000))
            {
                Log.UserInfo("The same URL location is triggered duplicatedly! Ignore it this time!");
            }
            else
            {
                preResourceLocation = resourceLocation;
                preTime = time;

                try
                {
                    Log.UserInfo("JWebBrowser: the received result is [ " + reslutStr + "]");
                    // The literal text "null" is treated like a missing payload and nothing is
                    // parsed.
                    if (!"null".Equals(reslutStr) && reslutStr != null)
                    {
                        try
                        {
                            JObject json = JObject.Parse(reslutStr);//将字符串转化为Json对象
                            if (json != null)
                            {
                                //开始安装或下载
                                sendDatumToInstallOrDownload(json);
                            }
                            Log.UserDebug("JWebBrowser: the received data - " + json.ToString());
                        }
                        catch (Exception x)
                        {
                            // A payload that is not valid JSON is logged here and does not reach
                            // callBack, which still returns "1".
                            Log.UserErr("JWebBrowser: the exception.  " + x.ToString());
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }


        /// <summary>
        /// Expects a JSON payload with a "url" key. Any earlier pay window is closed, then a new
        /// OpenBrowserForm shows that url. Parse errors are logged and swallowed.
        /// </summary>
        private void goPayPage(string reslutStr)
        {
            try
            {
                Log.UserInfo("JWebBrowser: the received pay url is  " + reslutStr);
                if (!"null".Equals(reslutStr) && reslutStr != null)
                {
                    JObject json = JObject.Parse(reslutStr);//将字符串转化为Json对象
                    if (json != null && json.ContainsKey("url"))
                    {
                        // The value is converted to text, so a JSON null becomes an empty string
                        // rather than "null".
                        string jsonStr = (json.GetValue("url")).ToString();
                        if (!"null".Equals(jsonStr) && jsonStr != null)
                        {
                            // Closing and dropping the previous window before creating the next
                            // keeps only the latest pay page open.
                            if (browserForm != null)
                            {
                                browserForm.Close();
                                browserForm = null;
                            }
                            browserForm = new OpenBrowserForm(mainForm);
                            browserForm.ShowWnd(jsonStr);
                        }
                    }
                }
            }
            catch (Exception x)
            {
                Log.UserErr("JWebBrowser: the get pay url exception.  " + x.ToString());
            }
        }

        /// <summary>
        /// Reads the game_* fields from the JSON and rejects the app when the title or download
        /// address is empty. The remaining fields are copied into a new ApkInfo. With a connected
        /// device it is queued for download and install; otherwise only the download window is
        /// shown.
        /// </summary>
        private void sendDatumToInstallOrDownload(JObject json)
        {
            var appId = GamehotkeyDownloadListSelectRow.getValueByKey(json, "game_id_secret");
            var appVersion = GamehotkeyDownloadListSelectRow.getValueByKey(json, "game_version");
            var appTitle = GamehotkeyDownloadListSelectRow.getValueByKey(json, "game_title");
            var appSize = GamehotkeyDownloadListSelectRow.getValueByKey(json, "game_size");
            string md5 = GamehotkeyDownloadListSelectRow.getValueByKey(json, "game_md5");
            string downloadUrl = GamehotkeyDownloadListSelectRow.getValueByKey(json, "game_download_address");

            var appScript = GamehotkeyDownloadListSelectRow.getValueByKey(json, "game_script");

            var iconUrl = GamehotkeyDownloadListSelectRow.getValueByKey(json, "game_ico");

            var apkPlatform = GamehotkeyDownloadListSelectRow.getValueByKey(json, "game_platform_name");

            var apkPackagePath = GamehotkeyDownloadListSelectRow.getValueByKey(json, "game_pack_path");
            var apkVersionCode = GamehotkeyDownloadListSelectRow.getValueByKey(json, "game_version_code");
            var apkVersionName = GamehotkeyDownloadListSelectRow.getValueByKey(json, "game_version_name");


            if (StringHelper.IsNullOrEmpty(appTitle)
                    || StringHelper.IsNullOrEmpty(downloadUrl))
            {
                String msg = "Not found valid app.";
                Log.UserErr(msg);
                return;
            }
            // The size text gets the unit appended only when present; e.g. "35" becomes "35"
            // followed by AppCenterConstant.APK_UNIT.
            if (!StringHelper.IsNullOrEmpty(appSize))
            {
                appSize = appSize + AppCenterConstant.APK_UNIT;
            }
            // Every app starts with the bundled APK icon bitmap; IconUrl below carries the remote
            // icon address separately.
            Bitmap appIcon = global::EvlaZo.Properties.Resources.icon_apk_path;
            //创建apk对象
            EvlaZo.AppCenter.Download.Model.ApkInfo apkInfo = new EvlaZo.AppCenter.Download.Model.ApkInfo(appId, appVersion, appTitle, appSize, downloadUrl, appIcon, false, false);
            apkInfo.IconUrl = iconUrl;
            apkInfo.ApkPlatform = apkPlatform;
            apkInfo.ApkPackagePath = apkPackagePath;
            //shell 脚本
            apkInfo.ScriptContent = appScript;

            apkInfo.ApkVersionCode = apkVersionCode;
            apkInfo.ApkVersionName = apkVersionName;
            apkInfo.Md5 = md5;

            //连接设备
            if (mainForm.getConnectionLogic() != null && mainForm.getConnectionLogic().IsConnected())
            {
                // A one-item list is passed because sendApksToInstallReady takes a batch; both
                // flags are set so the app is downloaded and then installed.
                var datum = new System.Collections.Generic.List<Download.Model.ApkInfo>();
                apkInfo.IsNeedInstall = true;
                apkInfo.IsNeedDownload = true;
                datum.Add(apkInfo);
                Log.UserDebug("AppCenter- web to install to select device, the datum is：size=" + datum.Count + ", data=" + datum);
                AppUtils.sendApksToInstallReady(mainForm, datum,false);
            }
            else
            {
                // In special mode, with no device connected, the request ends here with no window.
                if (mainForm != null && mainForm.IsSpecialMode())
                {
                    return;
                }
                apkInfo.IsNeedInstall = false;
                apkInfo.IsNeedDownload = true;
                Log.UserDebug("AppCenter- web to download only, the datum is：size=" + apkInfo);
                // The outer task runs on a pool thread and blocks in Wait. The inner task creates
                // and shows the window on Constants.syncContextTaskScheduler, so callBack returns
                // without waiting for the window.
                new Task(() => {
                    Task.Factory.StartNew(() =>
                    {
                        new DownloadNoDeviceWnd(mainForm).ShowWnd();
                    }, new CancellationTokenSource().Token, TaskCreationOptions.None, Constants.syncContextTaskScheduler).Wait();
                }).Start();
            }
        }
    }

}
