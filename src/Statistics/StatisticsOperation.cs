/*
 * Central statistics service. The add methods build beans and put them on the shared
 * StatisticsConstant.SEND_QUEUE. The StatisticsQueue created with the singleton drains that queue
 * on a timer and calls the matching send method, which posts the bean as JSON through postSend.
 * Install and upgrade events are tied to flag files under the temp path, which are deleted only
 * after a successful post. Connection failures take a separate path: they are kept per serial
 * number in a concurrent dictionary and posted together by startSendMobileConnectedFailed, while a
 * few static methods post directly without the queue.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using QRCoder;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Text;

using System.Threading;
using System.Web;
using System.Xml.Serialization;
using EvlaZo.Common;
using EvlaZo.GameHotKey;
using EvlaZo.GameHotKey.Control;
using EvlaZo.GameHotKey.Model;
using EvlaZo.Http.Client;
using EvlaZo.Statistics.Model;
using EvlaZo.AppCenter.Download.Model;

namespace EvlaZo.Statistics
{
    public class StatisticsOperation
    {
        /// <summary>
        /// Created on the first getInstance call and shared by every caller, including
        /// StatisticsQueue's dispatch.
        /// </summary>
        private static StatisticsOperation instance;

        /// <summary>
        /// Created lazily by addApkUsed. sendApkUsed calls removePack on it, which relies on
        /// addApkUsed having created it before the bean was queued.
        /// </summary>
        private DeviceCurApkUsed deviceCurApkUsed;

        public static StatisticsOperation getInstance()
        {
            if (instance == null)
            {
                instance = new StatisticsOperation();
            }

            return instance;
        }
        /// <summary>
        /// Set while startSendMobileConnectedFailed works through the failure log, so a second call
        /// returns at once.
        /// </summary>
        private bool isSendMobileConnectedFailedData = false;

        /// <summary>
        /// Pending connection-failure beans keyed by device serial number. There is at most one per
        /// serial, because a newer failure replaces the older one.
        /// </summary>
        private ConcurrentDictionary<String, TGMobileConnectedFailedBean> connectFailedUploadLog;

        private StatisticsOperation()
        {
            this.connectFailedUploadLog = new ConcurrentDictionary<string, TGMobileConnectedFailedBean>();
            this.isSendMobileConnectedFailedData = false;

            // Building the StatisticsQueue starts its timer, so nothing queued by the add methods
            // is posted until getInstance has been called at least once.
            StatisticsQueue sendToServerQueue = new StatisticsQueue();
        }

        #region Add data.

        /// <summary>
        /// The add methods only enqueue. The post happens later on the timer thread in
        /// StatisticsQueue.send, so callers never wait on the network.
        /// </summary>
        private void addTGInstall()
        {
            StatisticsConstant.SEND_QUEUE.Enqueue(new TGInstallBean());
        }

        private void addTGUpgrade()
        {
            StatisticsConstant.SEND_QUEUE.Enqueue(new TGUpgradeBean());
        }

        private void addTGStarted()
        {
            StatisticsConstant.SEND_QUEUE.Enqueue(new TGStartedBean());
        }

        public void addActiveUsed(Form_Control mainForm)
        {
            StatisticsConstant.SEND_QUEUE.Enqueue(new TGActiveUsedBean(mainForm));
        }

        public void addMobileConnected(Form_Control mainForm)
        {
            StatisticsConstant.SEND_QUEUE.Enqueue(new TGMobileConnectedBean(mainForm));
        }

        /// <summary>
        /// The bean is queued only when deviceCurApkUsed.canSend allows the package. Fields that
        /// cannot be filled stay null, and sendApkUsed later drops a bean missing either value.
        /// </summary>
        public void addApkUsed(CurrentAppObject appObject)
        {
            TGApkUsedBean apkUsedBean = new TGApkUsedBean();
            if (appObject != null)
            {
                if (appObject.getAppName() != null)
                {
                    try
                    {
                        // The app name arrives URL-encoded; for example, "My%20Game" becomes "My
                        // Game". If decoding throws, the error is logged and apkName stays null.
                        apkUsedBean.apkName = HttpUtility.UrlDecode(appObject.getAppName(), Encoding.UTF8);
                    }
                    catch (Exception e)
                    {
                        Log.SystemErr("URLDecoder exception: " + e.ToString());
                    }
                }
                if (appObject.getPackName() != null)
                {
                    apkUsedBean.apkPack = appObject.getPackName();
                }
            }


            if (deviceCurApkUsed == null)
            {
                deviceCurApkUsed = new DeviceCurApkUsed();
            }

            bool canSend = deviceCurApkUsed.canSend(appObject.getPackName());
            Log.SystemInfo("deviceCurApkUsed can send is [" + canSend + "]");
            if (canSend)
            {
                StatisticsConstant.SEND_QUEUE.Enqueue(apkUsedBean);
            }
        }

        /// <summary>
        ///  添加从本地安装过【并不是本次操作所安装的】的APK
        /// </summary>
        /// <param name="apkInfos"></param>
        public void addLocalApkInstalled(List<ApkInfo> apkInfos)
        {
            // Null or empty lists do nothing. Only entries with IsNeedInstall set and
            // IsNeedDownload cleared are reported, one bean each, with apkPack taken from
            // ApkPackagePath.
            if (apkInfos != null && apkInfos.Count > 0)
            {
                foreach (ApkInfo apkInfo in apkInfos)
                {
                    if (apkInfo.IsNeedInstall && !apkInfo.IsNeedDownload)
                    {
                        TGLocalApkInstalledBean localApkInstalledBean = new TGLocalApkInstalledBean();
                        localApkInstalledBean.apkName = apkInfo.ApkName;
                        localApkInstalledBean.apkPack = apkInfo.ApkPackagePath;

                        StatisticsConstant.SEND_QUEUE.Enqueue(localApkInstalledBean);
                    }
                }

            }
        }

        /// <summary>
        /// apkInfo must not be null. The error text is URL-encoded before sending (e.g. "disk full"
        /// becomes "disk+full"), and the raw text is used if encoding throws.
        /// </summary>
        public void addApkInstalledFailed(ApkInfo apkInfo, String errInfoForStatistics)
        {
            TGApkInstalledFailedBean apkInstalledFailedBean = new TGApkInstalledFailedBean();
            apkInstalledFailedBean.apkName = apkInfo.ApkName;
            apkInstalledFailedBean.apkPack = apkInfo.ApkPackagePath;
            try
            {
                apkInstalledFailedBean.apkInstallError = HttpUtility.UrlEncode(errInfoForStatistics, Encoding.UTF8);
            }
            catch (Exception)
            {
                apkInstalledFailedBean.apkInstallError = errInfoForStatistics;
            }

            StatisticsConstant.SEND_QUEUE.Enqueue(apkInstalledFailedBean);
        }

        public void addApkInstalledSuccess(ApkInfo apkInfo)
        {
            TGApkInstalledSuccessBean apkInstalledSuccessBean = new TGApkInstalledSuccessBean();
            apkInstalledSuccessBean.apkName = apkInfo.ApkName;
            apkInstalledSuccessBean.apkPack = apkInfo.ApkPackagePath;

            StatisticsConstant.SEND_QUEUE.Enqueue(apkInstalledSuccessBean);
        }
        #endregion

        #region Send

        /// <summary>
        /// Runs on a background thread so startup does not wait on file checks. The started event
        /// is always queued; install and upgrade events are queued only while their flag files
        /// exist.
        /// </summary>
        public void statisticsForTG()
        {
            Thread thread = new Thread(delegate () {
                // send tg started.
                addTGStarted();

                // 发送TG install统计
                String tgInstallFlagPath = Constants.TG_TEMP_PATH + System.IO.Path.DirectorySeparatorChar + "flag" + System.IO.Path.DirectorySeparatorChar + "TG_firstIntallation";
                if (File.Exists(tgInstallFlagPath))
                {
                    // 文件存在
                    Log.SystemDebug("send first install flag to service.");
                    addTGInstall();
                }

                //发送TG upgrade统计
                String tgUpgradeFlagPath = Constants.TG_TEMP_PATH + System.IO.Path.DirectorySeparatorChar + "flag" + System.IO.Path.DirectorySeparatorChar + "TG_updateIntallation";
                if (File.Exists(tgUpgradeFlagPath))
                {
                    // flag文件存在
                    Log.SystemDebug("send upgrade flag to service.");
                    addTGUpgrade();
                }
            });

            thread.Name = "init_for_baseSet_for_TG";
            // A background thread does not keep the process alive at exit.
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// Called from the queue timer. Only a successful post deletes the install flag, so after a
        /// failed post the flag remains and the next statisticsForTG run queues the install event
        /// again.
        /// </summary>
        public void sendTGInstall(TGInstallBean sendBean)
        {
            Log.SystemDebug("Data statistics - send TG install. data: " + sendBean);
            bool isSendSuccess = postSend(StatisticsConstant.STATISTICS_URL_TG_INSTALL, sendBean);
            if (!isSendSuccess)
            {
                // add failed data.
                addFailedData(sendBean);
            }
            else
            {
                String tgInstallFlagPath = Constants.TG_TEMP_PATH + System.IO.Path.DirectorySeparatorChar + "flag" + System.IO.Path.DirectorySeparatorChar + "TG_firstIntallation";
                // 发送成功后，删除flag文件
                if (File.Exists(tgInstallFlagPath))
                {
                    Log.SystemDebug("Delete the install flag file. " + tgInstallFlagPath);
                    File.Delete(tgInstallFlagPath);

                    // Runs only when the flag existed and was deleted; it resets the no-remind
                    // setting for downloading to local.
                    updateFlagForDownloadToLocal();
                }
            }
        }

        /// <summary>
        /// 更新不要提醒用户下载到本地的选项为 FALSE
        /// </summary>
        private void updateFlagForDownloadToLocal()
        {
            // Stores the text "FALSE", not a boolean, under the download-to-local no-remind key.
            SettingValue.getInstance().saveSettingValue(AppCenterConstant.APPCENTER_DOWNLOAD_TO_LOCAL_NO_REMIND, "FALSE");
        }

        /// <summary>
        /// Mirrors sendTGInstall, but for the upgrade flag file.
        /// </summary>
        public void sendTGUpgrade(TGUpgradeBean sendBean)
        {
            Log.SystemDebug("Data statistics - send TG upgrade. data: " + sendBean);
            bool isSendSuccess = postSend(StatisticsConstant.STATISTICS_URL_TG_UPGRADE, sendBean);
            if (!isSendSuccess)
            {
                // add failed data.
                addFailedData(sendBean);
            }
            else
            {
                String tgUpgradeFlagPath = Constants.TG_TEMP_PATH + System.IO.Path.DirectorySeparatorChar + "flag" + System.IO.Path.DirectorySeparatorChar + "TG_updateIntallation";
                // 发送成功后，删除flag文件
                if (File.Exists(tgUpgradeFlagPath))
                {
                    Log.SystemDebug("Delete the upgrade flag file. " + tgUpgradeFlagPath);
                    File.Delete(tgUpgradeFlagPath);

                    // 更新不要提醒用户下载到本地的选项为 FALSE
                    updateFlagForDownloadToLocal();
                }
            }
        }

        /// <summary>
        /// Static and outside the queue: it posts at once with a 2000 ms timeout, does not check
        /// Constants.COLLECT_INFORMATION and does not look at the reply.
        /// </summary>
        public static void sendTGUninstall(TGUninstallBean sendBean)
        {
            String json = (JObject.FromObject(sendBean)).ToString();
            String result = HttpClient.postHttpStr(StatisticsConstant.STATISTICS_URL_TG_UNINSTALL, json, 2000, null, 0);

          
        }

        public static void sendTGUninstallFeedback(String infromation)
        {
            string url = "";
            // The TEST_LEVEL environment variable, parsed with DEFAULT_TEST_LEVEL as fallback,
            // picks the endpoint. TEST_ENV or TEST_ENV_2 selects the test server; any other level
            // selects the release server.
            int level = StringHelper.ParseInt(Environment.GetEnvironmentVariable("TEST_LEVEL"), Constants.DEFAULT_TEST_LEVEL);
            if (level == Constants.TEST_ENV || level == Constants.TEST_ENV_2)
            {
                url = HttpClientUrl.FEEDBACK_TEST_SERVER_URL;
            }
            else
            {
                url = HttpClientUrl.FEEDBACK_RELEASE_SERVER_URL;
            }
            // The feedback text is posted as given with a 2000 ms timeout, and the reply is not
            // used.
            String result = HttpClient.postHttpStr(url, infromation, 2000, null, 0);

           
        }



        public void sendTGStarted(TGStartedBean sendBean)
        {
            Log.SystemDebug("Data statistics - send TG started. data: " + sendBean);
            bool isSendSuccess = postSend(StatisticsConstant.STATISTICS_URL_TG_STARTED, sendBean);
            if (!isSendSuccess)
            {
                // add failed data.
                addFailedData(sendBean);
            }
        }

        public void sendMobileConnected(TGMobileConnectedBean sendBean)
        {
            Log.SystemDebug("Data statistics - send mobile connected successfully. data: " + sendBean);
            bool isSendSuccess = postSend(StatisticsConstant.STATISTICS_URL_MOBILE_CONNECTED, sendBean);
            if (!isSendSuccess)
            {
                // add failed data.
                addFailedData(sendBean);
            }
        }

        /// <summary>
        /// Posts only when connectionNum is positive, so beans built with a null form are dropped
        /// here.
        /// </summary>
        public void sendActiveUsed(TGActiveUsedBean sendBean)
        {
            if (sendBean.connectionNum > 0)
            {
                Log.SystemDebug("Data statistics - send active used. data: " + sendBean);
                bool isSendSuccess = postSend(StatisticsConstant.STATISTICS_URL_ACTIVE_USED, sendBean);
                if (!isSendSuccess)
                {
                    // add failed data.
                    addFailedData(sendBean);
                }
            }
        }

        /// <summary>
        /// Posts only when both name and package are present. After a failed post, or when the name
        /// is missing but the package is known, the package is passed to
        /// deviceCurApkUsed.removePack.
        /// </summary>
        public void sendApkUsed(TGApkUsedBean sendBean)
        {
            if (!StringHelper.IsNullOrEmpty(sendBean.apkName) && !StringHelper.IsNullOrEmpty(sendBean.apkPack))
            {
                Log.SystemDebug("Data statistics - send apk used. data: " + sendBean);
                bool isSendSuccess = postSend(StatisticsConstant.STATISTICS_URL_APP_USED, sendBean);
                if (!isSendSuccess)
                {
                    // add failed data.
                    addFailedData(sendBean);
                    deviceCurApkUsed.removePack(sendBean.apkPack);

                }
            }
            else
            {
                if (!StringHelper.IsNullOrEmpty(sendBean.apkPack))
                {
                    deviceCurApkUsed.removePack(sendBean.apkPack);
                }
            }
        }

        /// <summary>
        /// 发送从本地安装过【并不是本次操作所安装的】的APK
        /// </summary>
        /// <param name="sendBean"></param>
        public void sendLocalApkInstalled(TGLocalApkInstalledBean sendBean)
        {
            // Beans missing a name or package are dropped without a post; the same check guards
            // the install-failed and install-success senders below.
            if (!StringHelper.IsNullOrEmpty(sendBean.apkName) && !StringHelper.IsNullOrEmpty(sendBean.apkPack))
            {
                Log.SystemDebug("Data statistics - send local apk installed. data: " + sendBean);
                bool isSendSuccess = postSend(StatisticsConstant.STATISTICS_URL_APK_LOCAL_INSTALL, sendBean);
                if (!isSendSuccess)
                {
                    // add failed data.
                    addFailedData(sendBean);
                }
            }
        }

        public void sendApkInstalledFailed(TGApkInstalledFailedBean sendBean)
        {
            if (!StringHelper.IsNullOrEmpty(sendBean.apkName) && !StringHelper.IsNullOrEmpty(sendBean.apkPack))
            {
                Log.SystemDebug("Data statistics - send apk installed failed. data: " + sendBean);
                bool isSendSuccess = postSend(StatisticsConstant.STATISTICS_URL_APK_INSTALL_FAILED, sendBean);
                if (!isSendSuccess)
                {
                    // add failed data.
                    addFailedData(sendBean);
                }
            }
        }

        public void sendApkInstalledSuccess(TGApkInstalledSuccessBean sendBean)
        {
            if (!StringHelper.IsNullOrEmpty(sendBean.apkName) && !StringHelper.IsNullOrEmpty(sendBean.apkPack))
            {
                Log.SystemDebug("Data statistics - send apk installed success. data: " + sendBean);
                bool isSendSuccess = postSend(StatisticsConstant.STATISTICS_URL_APK_INSTALL_SUCCESS, sendBean);
                if (!isSendSuccess)
                {
                    // add failed data.
                    addFailedData(sendBean);
                }
            }
        }

        /// <summary>
        /// 添加Apk安装成功后的积分
        /// </summary>
        /// <param name="integralBean"></param>
        public void addInstallInegral(IntegralBean integralBean)
        {
            // Despite the name, this posts at once. The queue timer reaches it for each
            // IntegralBean, and a bean with no user name is dropped.
            if (!StringHelper.IsNullOrEmpty(integralBean.username))
            {
                bool isSendSuccess = postSend(StatisticsConstant.STATISTICS_URL_INTEGRAL, integralBean);
                if (!isSendSuccess)
                {
                    Log.SystemWarning("Failed add integral for user(" + integralBean.username + ") after Apk install success.");
                    // add failed data.
                    addFailedData(integralBean);
                }
            }
        }

        /// <summary>
        /// Returns true without posting when Constants.COLLECT_INFORMATION is off, so callers act
        /// as on success, for instance by deleting flag files. Otherwise success needs a reply that
        /// parses to a JSON object whose "status" reads "0". {"status":0} and {"status":"0"} give
        /// true; {"status":1}, an empty reply or the text "null" give false.
        /// </summary>
        private bool postSend(String strUrl, StatisticsBaseBean baseBean)
        {
            if(!Constants.COLLECT_INFORMATION)
            {
                return true;
            }
            bool ret = false;
            try
            {
                Log.SystemDebug("URL:" + strUrl + ", post baseBean: " + baseBean);

                // Json.NET writes the public properties, so the base deviceId, version and
                // productId go out with each bean's own fields.
                string json = Newtonsoft.Json.JsonConvert.SerializeObject(baseBean).ToString();
                Log.SystemDebug("post statical json: " + json);

                String result = HttpClient.postHttpStr(strUrl, json, Constants.TG_HTTP_GET_TIMEOUT, null, 0);
                Log.SystemDebug("postSend returned datum: " + result);
                if (!StringHelper.IsNullOrEmpty(result) && !"null".Equals(result))
                {
                    // A reply that is not JSON, or is a JSON array, throws here and is caught
                    // below as a failure.
                    JObject obj = (JObject)JsonConvert.DeserializeObject(result);
                    if (!StringHelper.IsNullOrEmpty(obj))
                    {
                        if (obj.ContainsKey("status") && (obj.GetValue("status").ToString().Equals("0")))
                        {
                            ret = true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.SystemErr("Post statistics datum SystemErr. ex=" + e);
            }

            return ret;
        }

        #endregion

        #region About error info upload.

        private void addFailedData(StatisticsBaseBean sendBean)
        {
        }

        #endregion

        #region Mobile connected failed!

        /// <summary>
        /// Recreates the dictionary if it is null, so callers always get a usable instance.
        /// </summary>
        public ConcurrentDictionary<string, TGMobileConnectedFailedBean> getConnectFailedUploadLog()
        {
            if(this.connectFailedUploadLog == null)
            {
                this.connectFailedUploadLog = new ConcurrentDictionary<string, TGMobileConnectedFailedBean>();
            }
            return this.connectFailedUploadLog;
        }

        /// <summary>
        /// Any older entry for the same serial is removed first, so only the latest failure per
        /// device is kept. Error info joins the codes with '&amp;': errorCode 5 with subErrorCode
        /// 12 gives "5&amp;12", and with subErrorCode 0 just "5".
        /// </summary>
        public void addMobileConnectedFailed(Form_Control mainForm, String serialNumber, int errorCode, int subErrorCode, String errorMsg)
        {
            if (getConnectFailedUploadLog().ContainsKey(serialNumber))
            {
                Constants.RemoveKeyFromConcurrentDictionary(getConnectFailedUploadLog(), serialNumber);
            }

            String errorInfo = errorCode.ToString();
            if (subErrorCode != 0)
            {
                errorInfo += "&" + subErrorCode;
            }

            TGMobileConnectedFailedBean tgMobileConnectedFailedBean = new TGMobileConnectedFailedBean(errorInfo, errorMsg, mainForm);
            Constants.addDataToTable(getConnectFailedUploadLog(), serialNumber, tgMobileConnectedFailedBean);
        }

        public void clearMobileConnectedFailedData(String serialNumber)
        {
            Constants.RemoveKeyFromConcurrentDictionary(getConnectFailedUploadLog(), serialNumber);
        }

        /// <summary>
        /// Every return sits inside the try, so the finally clears the whole log on each exit. That
        /// includes a previous run still marked active, collection turned off or nothing pending,
        /// and entries added while sending are cleared as well.
        /// </summary>
        public void startSendMobileConnectedFailed()
        {
            try
            {
                if (this.isSendMobileConnectedFailedData)//上一次统计任务执行中
                {
                    return;
                }

                if(!Constants.COLLECT_INFORMATION)
                {
                    return;
                }

                if (StringHelper.IsNullOrEmpty(getConnectFailedUploadLog()) || getConnectFailedUploadLog().Count == 0)
                {
                    return;
                }

                this.isSendMobileConnectedFailedData = true;

                Log.SystemInfo("Statistics data for MobileConnectedFailed. size={ " + getConnectFailedUploadLog().Count + " }");

                // ConcurrentDictionary.Keys returns a snapshot, so removing entries inside the
                // loop does not disturb it. Each entry is removed before its post, so a failed
                // post is not kept.
                foreach (String serialNumber in getConnectFailedUploadLog().Keys)
                {
                    TGMobileConnectedFailedBean sendBean = getConnectFailedUploadLog()[serialNumber];

                    Constants.RemoveKeyFromConcurrentDictionary(getConnectFailedUploadLog(), serialNumber);

                    if (sendBean != null)
                    {
                        // Device data are read again just before sending, so the bean reflects the
                        // device at send time rather than at failure time.
                        sendBean.initDatum();
                        Log.SystemInfo("Statistics data for MobileConnectedFailed. data={ " + sendBean.toString() + " }");
                        sendMobileConnectedFailed(sendBean);
                    }
                }

                // Reset here and in the catch so a later call can run again.
                this.isSendMobileConnectedFailedData = false;
            }
            catch (Exception e)
            {
                Log.SystemErr("startSendMobileConnectedFailed - SystemErr. " + e.ToString());
                this.isSendMobileConnectedFailedData = false;
            }
            finally
            {
                getConnectFailedUploadLog().Clear();
            }
        }

        /// <summary>
        /// Posts directly rather than through postSend; the reply is only logged and nothing is
        /// kept on failure.
        /// </summary>
        private void sendMobileConnectedFailed(TGMobileConnectedFailedBean sendBean)
        {
            if(!Constants.COLLECT_INFORMATION)
            {
                return;
            }
            Log.SystemInfo("Data statistics - send mobile connected failed. data: " + sendBean);

            String json = (JObject.FromObject(sendBean)).ToString();
            Log.SystemInfo("post statical json: " + json);

            String result = HttpClient.postHttpStr(StatisticsConstant.STATISTICS_URL_MOBILE_CONNECTED_FAILED, json, Constants.TG_HTTP_GET_TIMEOUT, null, 0);
            Log.SystemInfo("postMobileConnectedFailed returned datum: " + result);
        }

        #endregion

        #region Request New Version Hotkey

        /// <summary>
        /// 向服务器请求新版本热键应用。
        /// </summary>
        /// <param name="sendBean"></param>
        /// <param name="controlMode"></param>
        /// <returns></returns>
        public static JObject requestNewVersionHotkey(RequestHotkeyMsg sendBean, GameControlMode controlMode)
        {
            // Builds {"historyInfo": the request bean, "scriptInfo": [...]} and returns the parsed
            // reply. Returns null when the reply is empty or "null", or when any step throws.
            JObject retJo = null;

            try
            {
                // Existing official hotkey scripts for this package, read through GameHotkeyValue
                // and keyed by script id.
                Dictionary<String, String> HotkeyDic = new GameHotkeyValue(controlMode.getMainFrame(), sendBean.appPackName, true).readAllSimilarOfficialile();
                Dictionary<string, object> jsonMap = new Dictionary<string, object>();

                // 增加request客户端信息
                JObject jobhistoryInfo = (JObject.FromObject(sendBean));
                jsonMap.Add("historyInfo", jobhistoryInfo);

                // 增加现有的热键包信息
                object scriptInfo = new JObject();
                // With no scripts, scriptInfo stays an empty JSON object {} instead of an array.
                if (!StringHelper.IsNullOrEmpty(HotkeyDic))
                {
                    List<Dictionary<string, object>> jsonMapMiddle = new List<Dictionary<string, object>>();
                    foreach (String tempName in HotkeyDic.Keys)
                    {
                        // Each stored value is split on SCRIPT_OFFICIAL_GROUP_SEPARATOR, matched
                        // as a case-insensitive regex, and the second piece is taken as the
                        // version. A value without the separator throws here, which aborts the
                        // request and returns null.
                        String tempVersion = System.Text.RegularExpressions.Regex.Split(HotkeyDic[tempName], GameHotkeyConstant.SCRIPT_OFFICIAL_GROUP_SEPARATOR, System.Text.RegularExpressions.RegexOptions.IgnoreCase)[1];
                        Dictionary<string, object> tempmap1 = new Dictionary<string, object>();
                        tempmap1.Add("scriptId", tempName);
                        tempmap1.Add("scriptVersion", tempVersion);
                        jsonMapMiddle.Add(tempmap1);
                        tempmap1 = null;
                    }
                    // Each script becomes {"scriptId": id, "scriptVersion": version} in the array.
                    scriptInfo = JArray.FromObject(jsonMapMiddle);

                }

                jsonMap.Add("scriptInfo", scriptInfo);

                String url = StatisticsConstant.STATISTICS_URL_REQUEST_HOTKEY;
                String json = (JObject.FromObject(jsonMap)).ToString();

                Log.UserDebug("the requestNewVersionHotkey url is " + url);
                Log.UserDebug("Request new hot key pars is " + Newtonsoft.Json.JsonConvert.SerializeObject(json));
                String result = HttpClient.postHttpStr(url, json, Constants.TG_HTTP_GET_TIMEOUT, null, 0);
                if (!StringHelper.IsNullOrEmpty(result) && !"null".Equals(result))
                {
                    retJo = (JObject)JsonConvert.DeserializeObject(result);
                }
            }
            catch (Exception e)
            {
                Log.UserErr("Request failed. " + e.ToString());
            }

            return retJo;
        }

        #endregion

    }
}
