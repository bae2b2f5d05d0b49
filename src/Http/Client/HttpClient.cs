/*
 * Sends blocking HTTP requests for the application and holds its server addresses. The postHttpStr
 * overloads write a UTF-8 form body, read the whole reply as UTF-8 text, and log any exception and
 * return null. postHttp parses that text as a JSON object, and NeedUpdate and rebackMsg build on
 * these calls to query the update page and post reports. NeedUpdate also records in the static
 * flags isSiteActive and isSiteOnline whether the server answered and whether the pack is online,
 * so callers read them after it returns.
 */
using System;
using System.IO;
using System.Net;
using System.Text;

using Newtonsoft.Json.Linq;
using EvlaZo.Common;
using EvlaZo.Main.Help;
using EvlaZo.GameHotKey;

namespace EvlaZo.Http.Client
{
    class HttpClient
    {

        private const int REQUEST_METHOD_GET = 1;
        private const int REQUEST_METHOD_POST = 2;
        private const int REQUEST_METHOD_FILE_POST = 3;

        /// <summary>
        /// Set by NeedUpdate: true once the update page returned a JSON reply with a true status,
        /// false when there was no reply or the status was false.
        /// </summary>
        public static bool isSiteActive = false;

        /// <summary>
        /// Mirrors the online flag of the last pack info that NeedUpdate parsed; it is left
        /// unchanged when NeedUpdate returns early.
        /// </summary>
        public static bool isSiteOnline = false;

        /// <summary>
        /// Posts without a proxy; a null proxyIP makes the overload below keep the request's
        /// default proxy.
        /// </summary>
        public static string postHttpStr(String url, String param)
        {
            return postHttpStr(url, param, null, 0);
        }

        /// <summary>
        /// Uses the default WebRequest timeout. The body is param as given, sent as UTF-8 with
        /// ContentLength set to its byte count: for example "a=1&amp;b=é" is 7 characters but 8
        /// bytes. Every failure, including an error HTTP status that GetResponse raises as a
        /// WebException, is logged and becomes null, so callers must read null as no answer.
        /// </summary>
        public static string postHttpStr(String url, String param, string proxyIP, int proxyPort)
        {
            try
            {
                WebRequest webRequest = WebRequest.Create(url);
                if (proxyIP != null)
                {
                    webRequest.Proxy = new WebProxy(proxyIP, proxyPort);
                }
                webRequest.ContentType = "application/x-www-form-urlencoded";
                webRequest.Method = "POST";
                byte[] data = System.Text.Encoding.GetEncoding("UTF-8").GetBytes(param);
                webRequest.ContentLength = data.Length;
                // ContentLength has to be set before the request stream is opened, and the bytes
                // written must match it.
                Stream stream = webRequest.GetRequestStream();
                stream.Write(data, 0, data.Length);
                stream.Flush();
                string json = "";
                WebResponse webResponse = webRequest.GetResponse();
                Stream s = webResponse.GetResponseStream();
                StreamReader sr = new StreamReader(s, System.Text.Encoding.GetEncoding("UTF-8"));
                json = sr.ReadToEnd();
                sr.Close();
                webResponse.Close();
                return json;
            }
            catch (Exception e)
            {
                Log.UserErr("Post request error: " + e.Message);
                return null;
            }
        }

        /// <summary>
        /// Same as the overload above, but applies the given timeout, in milliseconds, to the
        /// request.
        /// </summary>
        public static string postHttpStr(String url, String param, int timeout, string proxyIP, int proxyPort)
        {
            try
            {
                WebRequest webRequest = WebRequest.Create(url);
                if (proxyIP != null)
                {
                    webRequest.Proxy = new WebProxy(proxyIP, proxyPort);
                }
                webRequest.ContentType = "application/x-www-form-urlencoded";
                webRequest.Method = "POST";
                webRequest.Timeout = timeout;
                byte[] data = System.Text.Encoding.GetEncoding("UTF-8").GetBytes(param);
                webRequest.ContentLength = data.Length;
                Stream stream = webRequest.GetRequestStream();
                stream.Write(data, 0, data.Length);
                stream.Flush();
                string json = "";
                WebResponse openurl = webRequest.GetResponse();
                Stream s = openurl.GetResponseStream();
                StreamReader sr = new StreamReader(s, System.Text.Encoding.GetEncoding("UTF-8"));
                json = sr.ReadToEnd();
                sr.Close();
                openurl.Close();
                return json;
            }
            catch (Exception e)
            {
                Log.UserErr("Post request error: " + e.Message);
                return null;
            }
        }

        public static JObject postHttp(String path, String param)
        {
            return postHttp(path, param, null, 0);
        }

        /// <summary>
        /// Only a reply that IsNullOrEmpty reports as non-empty is parsed. The text must then be a
        /// JSON object, because JObject.Parse throws on an array or on malformed text, and that
        /// exception is not caught here.
        /// </summary>
        public static JObject postHttp(String path, String param, string proxyIP, int proxyPort)
        {
            JObject jsonObject = null;
            string responseString = HttpClient.postHttpStr(path, param, proxyIP, proxyPort);
            if (!responseString.IsNullOrEmpty())
            {
                jsonObject = JObject.Parse(responseString);
            }
            return jsonObject;
        }

        /// <summary>
        /// Appends the query to url and adds a leading '?' only if RequestPara contains none. For
        /// example, "x=1" requests url + "?x=1", while "?x=1" is used as is. A null RequestPara
        /// throws inside the try and yields null, like any other failure.
        /// </summary>
        public static string getHttpStr(String url, string RequestPara, string proxyIP, int proxyPort)
        {
            try
            {

                RequestPara = RequestPara.IndexOf('?') > -1 ? RequestPara : "?" + RequestPara;
                WebRequest webRequest = WebRequest.Create(url + RequestPara);
                if (proxyIP != null)
                {
                    webRequest.Proxy = new WebProxy(proxyIP, proxyPort);
                }
                byte[] data = System.Text.Encoding.GetEncoding("UTF-8").GetBytes(RequestPara);
                webRequest.Method = "GET";
                string json = "";
                using (WebResponse webResponse = webRequest.GetResponse())
                {
                    Stream s = webResponse.GetResponseStream();
                    StreamReader sr = new StreamReader(s, System.Text.Encoding.GetEncoding("UTF-8"));
                    json = sr.ReadToEnd();
                    sr.Close();
                    webResponse.Close();
                }
                return json;
            }
            catch (Exception e)
            {
                Log.UserErr("Get request error: " + e.Message);
                return null;
            }
        }

        /// <summary>
        /// Uses the application-wide proxy held by Form_Control when one is set; otherwise it sends
        /// directly.
        /// </summary>
        public static int rebackMsg(String msgs)
        {
            if (Form_Control.proxySettings != null)
            {
                return HttpClient.rebackMsg(msgs, Form_Control.proxySettings.proxyIP, Form_Control.proxySettings.proxyPort);
            }
            else
            {
                return HttpClient.rebackMsg(msgs, null, 0);
            }
        }

        /// <summary>
        /// Posts msgs as the raw body to the report address and expects a bare integer. For
        /// example, " 1\r\n" trims to "1" and returns 1. A missing or blank reply returns -1000,
        /// and a non-integer reply is logged and also returns -1000.
        /// </summary>
        public static int rebackMsg(String msgs, string proxyIP, int proxyPort)
        {
            String strResult = HttpClient.postHttpStr(HttpClientUrl.URL_REPORT, msgs, proxyIP, proxyPort);
            Log.UserInfo("\r\nParams is: " + msgs + "\r\nResult of checkVersion is:" + strResult);
            int result = -1000;
            if (strResult != null && strResult.ToString().Trim().Length > 0)
            {
                String value = strResult.ToString().Trim();
                try
                {
                    Log.UserInfo("The result value is [" + value + "]");
                    result = int.Parse(value);
                }
                catch (Exception e)
                {
                    Log.UserErr("Format the result failed: " + e.Message);
                }
            }
            else
            {
                Log.UserErr("rebackMsg() value 'StringBuffer' is null");
            }
            return result;
        }
        /// <summary>
        /// Makes no request and only formats the help page URL, so the proxy arguments have no
        /// effect here. code is the seventh format argument but comes first in the query: code "E1"
        /// and version "2.0" give URL_HELP_CODE + "code=E1&amp;version=2.0&amp;language=...".
        /// Values are inserted as given.
        /// </summary>
        public static string getHelpCode(string code, string version, string lang, string flag, string deviceId, string productId, string pids, string proxyIP, int proxyPort)
        {
            String para = String.Format("code={6}&version={0}&language={1}&productId={2}&flag={3}&did={4}&pids={5}", version, lang, productId, flag, deviceId, pids, code);
            return HttpClientUrl.URL_HELP_CODE + para;
        }

        public static string getHelpCode(string code, string version, string lang, string flag, string deviceId, string productIds, string pids)
        {
            return getHelpCode(code, version, lang, flag, deviceId, productIds, pids, null, 0);
        }

        /// <summary>
        /// The body is the JSON text of requestObj, posted through postHttp. The reply must hold a
        /// boolean status and, when that is true, a result whose text is a JSON object with md5,
        /// online, time, url and version. A missing key throws out of this method, because nothing
        /// here catches it.
        /// </summary>
        public static ConnGuidePackInfo NeedUpdate(string productId, string lang, string version, string proxyIP, int proxyPort)
        {
            JObject requestObj = new JObject();
            requestObj.Add("productId", productId);
            requestObj.Add("language", lang);
            requestObj.Add("version", version);
            string updateUrl;
            // The international and the domestic editions query different update pages on the same
            // server base.
            if (Form_Control.IsInternational())
            {
                updateUrl = HttpClientUrl.URL_UPDATE_HTML_INTERNATIONAL;
            }
            else
            {
                updateUrl = HttpClientUrl.URL_UPDATE_HTML;
            }

            JObject jsonObj = postHttp(updateUrl, requestObj.ToString(), proxyIP, proxyPort);
            if (jsonObj == null)
            {
                HttpClient.isSiteActive = false;
                Log.UserErr("Cannot access URL: " + updateUrl);
                return null;
            }
            HttpClient.isSiteActive = true;

            // bool.Parse reads the token's text, so JSON true ("True") and the string "true" both
            // parse, while a value such as 1 throws FormatException.
            bool status = bool.Parse(jsonObj.GetValue("status").ToString());
            if (!status)
            {
                Log.UserErr("Failed to access URL " + updateUrl + ",  REASON: " + jsonObj.GetValue("message"));
                HttpClient.isSiteActive = false;
                return null;
            }

            string resultStr = jsonObj.GetValue("result").ToString();

            if (resultStr == null)
            {
                HttpClient.isSiteActive = false;
                return null;
            }
            // result is read as text and parsed again, which works whether the server sends it as
            // a nested object or as a string holding JSON.
            jsonObj = JObject.Parse(resultStr);
            ConnGuidePackInfo connInstance = new ConnGuidePackInfo();
            connInstance.setMd5(jsonObj.GetValue("md5").ToString());
            connInstance.setOnline(bool.Parse(jsonObj.GetValue("online").ToString()));
            connInstance.setTime(jsonObj.GetValue("time").ToString());
            connInstance.setUrl(jsonObj.GetValue("url").ToString());
            connInstance.setVersion(jsonObj.GetValue("version").ToString());
            if (connInstance == null)
            {
                HttpClient.isSiteActive = false;
                return null;
            }
            if (connInstance.online)
            {
                HttpClient.isSiteOnline = true;
            }
            else
            {
                HttpClient.isSiteOnline = false;
            }
            return connInstance;
        }

        /// <summary>
        /// Saves the last path segment of fileURL into saveDir: a URL ending in /pack.zip with
        /// saveDir C:\data writes C:\data\pack.zip. Unlike the post methods, it sets a proxy only
        /// when both an IP and a nonzero port are given, and it rethrows failures to the caller
        /// instead of returning null.
        /// </summary>
        public static void DownloadFile(string fileURL, string saveDir, string proxyIP, int proxyPort)
        {
            try
            {
                System.Net.WebClient wc = new System.Net.WebClient();
                if (proxyIP != null && proxyPort != 0)
                {
                    wc.Proxy = new WebProxy(proxyIP, proxyPort);
                }

                // GetFileName strips any leftover path characters. Empty names, ".", and ".." are
                // rejected because they would name saveDir or its parent rather than a file, and a
                // URL ending in '/' gives an empty name.
                string saveFileName = System.IO.Path.GetFileName(fileURL.Substring(fileURL.LastIndexOf("/") + 1));
                if (saveFileName.Length == 0 || saveFileName == "." || saveFileName == "..")
                {
                    throw new ArgumentException("Invalid download file name in URL: " + fileURL);
                }
                Log.UserInfo("Download file URL: " + fileURL + ",  save path: " + saveFileName + ".");
                // Adds a separator only when saveDir lacks a trailing backslash, so C:\data and
                // C:\data\ give the same target.
                if(saveDir.EndsWith(@"\"))
                {
                    wc.DownloadFile(fileURL, saveDir + saveFileName);
                }
                else
                {
                    wc.DownloadFile(fileURL, saveDir + "" + System.IO.Path.DirectorySeparatorChar + saveFileName);
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }
    }

    /// <summary>
    /// Fixed and derived addresses. The static non-const ones are computed from AppCenterConstant
    /// when the class is first used, and UpdateUrl replaces PAGE_URL_SET_FEEDBACK.
    /// </summary>
    class HttpClientUrl
    {
        public const string URL_LOCK_APP_CN = "http://www.vendor.example/en/evlazo/qa/index.php?u=80&t=qa2";

        public const string URL_LOCK_APP_EN = "http://www.vendor.example/evlazo/qa/index.php?u=80&t=qa2";

        public const string URL_QQ_GROUP = "http://shang.qq.com/wpa/qunwpa?idkey=YOUR_QQ_GROUP_KEY";

        public const string URL_QQ_CUSTOMER = "http://wpa.qq.com/msgrd?v=3&uin=YOUR_QQ_UIN&site=qq&menu=yes";

        public const string URL_HELP_CODE = "http://support.vendor.example/help/?";

        // The addresses the program calls are built on SERVER_URL (AppCenterConstant); one server
        // answers for China, international and test alike.
        public static string URL_UPDATE_HTML = AppCenterConstant.tgServerUrl + "/connect/index.php";

        public static string URL_UPDATE_HTML_INTERNATIONAL = AppCenterConstant.tgServerUrl + "/connect/index-int.php";

        public static string PAGE_URL_SET_FEEDBACK = "http://tcreds.vendor-cn.example:8022/CenterIndex/feedback";

    	public const string MUTILSUPPORT_UPDATE_HTML = "http://support.vendor.example/help/control/";

        public const string URL_ANNOUNCE = "http://support.vendor.example/announce/";

        public static string URL_REPORT = AppCenterConstant.tgServerUrl + "/report.php";

        public static string FEEDBACK_TEST_SERVER_URL = AppCenterConstant.tgServerUrl + "/api.ReportUnistallFeedBack";

        public const string FEEDBACK_TEST_SERVER_URL_INTERNATIONAL = "http://203.0.113.48:8099/api.ReportUnistallFeedBack";

        public const string FEEDBACK_RELEASE_SERVER_URL_INTERNATIONAL = "http://global.vendor-cn.example:8022/api.ReportUnistallFeedBack";

        public static string FEEDBACK_RELEASE_SERVER_URL = AppCenterConstant.tgServerUrl + "/api.ReportUnistallFeedBack";

        public const string DOWNLOAD_ADDRESS_APK_PREFIX_CHINA = "http://download.vendor.example/evlazo";

        public const string DOWNLOAD_ADDRESS_APK_PREFIX_INTERNATIONAL = "http://download1.vendor.example/evlazo";

        /// <summary>
        /// Rebuilds the feedback page address from the web base URL, with flags for edition,
        /// language and background. For example, an international English setup gives
        /// .../CenterIndex/feedback?international=True&amp;language=en&amp;bg=white. Each call
        /// starts again from the base, so repeated calls do not stack parameters.
        /// </summary>
        public static void UpdateUrl(int testLevel)
        {
            PAGE_URL_SET_FEEDBACK = AppCenterConstant.tgWebUrl + "/CenterIndex/feedback"; 
            PAGE_URL_SET_FEEDBACK += "?international=" + Form_Control.IsInternational().ToString();
            if (LanguageUtil.isLanguageForEN_US)
            {
                PAGE_URL_SET_FEEDBACK += "&language=en";
            }
            else
            {
                PAGE_URL_SET_FEEDBACK += "&language=zh";
            }
            PAGE_URL_SET_FEEDBACK += "&bg=white";
        }
    }
}
