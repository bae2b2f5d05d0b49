/*
 * Tracks the signed-in web user's account and VIP state, and keeps the browser control's login
 * display and several callbacks in step with it. Input comes from two directions: page scripts
 * pass strings to checkUserAccount, checkUserStatus and updateCheckTime, while a periodic timer
 * and getUserVipInfo post the account parameters to the VIP endpoint on background threads and
 * parse the reply. An is_svip value counts as VIP only when its DES encryption equals one of two
 * stored ciphertexts, and a positive result starts a cross-check over the mobile connection that
 * reports back through doMobileReply. Failed network, address, session or code checks drop the
 * state through switchToNotVip or doNetUnconnectable.
 */
using System;
using System.Timers;
using System.Threading;
using CefSharp.WinForms;
using Newtonsoft.Json.Linq;
using EvlaZo.Common;
using EvlaZo.AppCenter.Event;
using EvlaZo.AppCenter.Util;
using System.Threading.Tasks;
using EvlaZo.Http.Client;

namespace EvlaZo.AppCenter
{
    /// <summary>
    /// Its fields are read and written from timer callbacks, spawned worker threads and page-script
    /// callbacks, with no locking shown here.
    /// </summary>
    public class TGWebUserHandler
    {
        /// <summary>
        /// Supplies the browser control, the message boxes and the mobile connection logic. Only
        /// ShowMessageDialog checks it for null; the other methods use it directly.
        /// </summary>
        private Form_Control mainForm;

        private String nickName;
        private String email;
        /// <summary>
        /// Holds whatever string the page last reported; getAccount turns null or "null" into ""
        /// and trims it.
        /// </summary>
        private String account = "";
        /// <summary>
        /// -1 means no VIP state and is what every reset path writes. Holding a value is not enough
        /// to be VIP: isVip runs it through checkV.
        /// </summary>
        private int isSvip = -1;
        private String sessionCode;
        private String sessionId;
        private String vipTimeoutCheck;

        /// <summary>
        /// Status codes passed to SwichLoginStatus; VIP is reported as 2 and is distinct from
        /// merely logged in.
        /// </summary>
        public const int LOGIN_STATUS_LOGINED = 1;
        public const int LOGIN_STATUS_UNLOGIN = 0;
        public const int LOGIN_STATUS_VIP = 2;

        /// <summary>
        /// These are static, so every instance shares them. period is the main check interval in ms
        /// (900000 = 15 min) and is replaced by the first acceptable vip_timeout_check. maxPeriod
        /// (60 min) caps it, and a server value must be above delay (60 s) to be used.
        /// </summary>
        public static int period = 900000;
        public static int maxPeriod = 3600000;
        public static int delay = 60000;

        /// <summary>
        /// Sent as client_type: PC for this handler's own HTTP requests, APK for the parameters
        /// forwarded to the mobile cross-check.
        /// </summary>
        private static int CLIENT_REQ_TYPE_PC = 0;
        private static int CLIENT_REQ_TYPE_APK = 1;

        /// <summary>
        /// Cleared once any vip_timeout_check value is read, so later values are ignored for the
        /// life of the instance.
        /// </summary>
        private bool isNeedUpdateReqPeriod = true;

        /// <summary>
        /// While true, checkV and isVipOne return false whatever the code. It is set by the failure
        /// paths and cleared only by setCheckNow.
        /// </summary>
        private bool chkuline = false;

        private System.Timers.Timer checkTimer, checkMobileTimer;
        /// <summary>
        /// When true, the next checkUserStatus call that ends in VIP starts the short follow-up
        /// check timer.
        /// </summary>
        private bool checkNow = true;

        /// <summary>
        /// Set false when a page status string fails DesUtil.checkCode; set true again when
        /// updateCheckTime or doHandlerForVipData receives parseable page data.
        /// </summary>
        private bool isJsValid = true;

        /// <summary>
        /// Each request round tries up to 3 times, and request starts are kept at least 10000 ms
        /// apart.
        /// </summary>
        private int RETRY_REQ_COUNT = 3;
        private int RETRY_REQ_MIN_TIME = 10000;
        /// <summary>
        /// Snapshot of the VIP field and the APK request parameters, taken when a positive mobile
        /// check starts. The negative check sends this snapshot, and switchToNotVip clears it.
        /// </summary>
        private int tempVs = -1;
        private String tempVStr = "" ;

        /// <summary>
        /// setCheckNow stamps this. For 3000 ms afterwards, empty account or status strings from
        /// the page are ignored rather than treated as logged out.
        /// </summary>
        private long pageBufferTime = 0;
        private int pageBufferInterval = 3000;

        /// <summary>
        /// Construction starts the periodic check at once, so the first timed check fires one
        /// period after the handler is created.
        /// </summary>
        public TGWebUserHandler(Form_Control mainForm)
        {
            this.mainForm = mainForm;
            initTimer();
        }
        /// <summary>
        /// Shows the message through the form's no-network dialog; with no form it does nothing.
        /// </summary>
        private void ShowMessageDialog(string str)
        {
            if (mainForm != null)
            {
                mainForm.ShowNoNetWorkMessageBox(str);
            }
        }
        /*
         * Periodic check. Timer settings
         * */
        private void initTimer()
        {
            // Example: a period of 7200000 is lowered to 3600000 before the timer is built.
            if (period > maxPeriod)
            {
                period = maxPeriod;
            }

            try
            {
                // getTimer only builds a timer when the field is null, so the old one must be
                // closed first for a new period to take effect.
                closeTimer();
                getTimer().Start();
            }
            catch (Exception e)
            {
                Log.UserErr("TGWebUserHandler - start timer error.   " + e.ToString());
            }
        }

        private System.Timers.Timer timer;
        /// <summary>
        /// Lazily builds the timer and reads period only at creation. Setting Enabled already
        /// starts it, and the Elapsed handler runs on a pool thread each interval.
        /// </summary>
        private System.Timers.Timer getTimer()
        {
            if (timer == null)
            {
                timer = new System.Timers.Timer();
                timer.Enabled = true;
                timer.Interval = period;
                timer.Elapsed += new System.Timers.ElapsedEventHandler(doTimerRun);
            }
            return timer;
        }

        /**
         * Persistent VIP state
         * */
        private void doTimerRun(object source, System.Timers.ElapsedEventArgs e)
        {
            // The network and address check runs first and can itself demote the user, for example
            // when the server is unreachable.
            if (!doVvalidityCheck())
            {
                return;
            }

            // The request, with its retries and sleeps of up to 10 s, runs on its own background
            // thread so the timer callback returns at once.
            Thread thread = new Thread(() =>
            {
                try
                {
                    // With no account the try block does nothing, and control falls through to the
                    // end, where a current VIP is dropped to unlogged.
                    if (!StringHelper.IsNullOrEmpty(getAccount()))
                    {
                        String result = null;
                        int retryCount = 0;
                        // Starting at 0 makes the first pass skip the sleep, because the current
                        // time minus 0 is far above 10000.
                        long requestStartTime = 0;
                        while (retryCount < RETRY_REQ_COUNT)
                        {
                            long curTime = Constants.getCurrentTimeMillis();
                            // Example: a request started at 100000 ms and failed at 103000 ms
                            // sleeps 10000 - 103000 + 100000 = 7000 ms, so the next one starts
                            // near 110000.
                            if (curTime - requestStartTime < RETRY_REQ_MIN_TIME)
                            {
                                try
                                {
                                    Thread.Sleep((int)(RETRY_REQ_MIN_TIME - curTime + requestStartTime));
                                }
                                catch (Exception)
                                {

                                }
                            }
                            requestStartTime = Constants.getCurrentTimeMillis();
                            // Times out after 10000 ms. Only a null reply counts as a failure; any
                            // non-null string ends the loop.
                            result = HttpClient.postHttpStr(AppCenterConstant.appCenterUserVipUrl, getReqUserInfoParams(CLIENT_REQ_TYPE_PC), 10000, null, 0);
                            if (result == null)
                            {
                                Log.UserInfo("Timer for check vip status and retry getting vip information times - { " + retryCount + " }.");
                                retryCount++;
                                continue;
                            }
                            else
                            {
                                break;
                            }
                        }

                        // All three attempts returned null. The regional server is pinged, but the
                        // ping result is unused. Because result is null, the parse and the
                        // demotion below are both skipped, so state is left as it was this round.
                        if (retryCount >= RETRY_REQ_COUNT)
                        {
                            Log.UserErr("initTimer - Over the maximum number of checks, forced offline.");
                            if (Form_Control.IsInternational())
                            {
                                pingUrl(AppCenterConstant.WEB_SERVER_URL_GLOBAL);
                            }
                            else
                            {
                                pingUrl(AppCenterConstant.WEB_SERVER_URL_CHINA);
                            }
                        }

                        // Expected shape: status "0", an empty message, and a result object whose
                        // "s" field DES-decrypts to JSON carrying nick_name, email and is_svip.
                        if (!StringHelper.IsNullOrEmpty(result) && !"null".Equals(result))
                        {
                            try
                            {
                                JObject json = JObject.Parse(result);

                                if(json != null)
                                {
                                    if (json.ContainsKey("status") && json.GetValue("status").ToString().Equals("0"))
                                    {
                                        if (json.ContainsKey("message") && StringHelper.IsNullOrEmpty(json.GetValue("message").ToString()))
                                        {
                                            if (json.ContainsKey("result"))
                                            {
                                                JObject jsonr = JObject.Parse(json.GetValue("result").ToString());
                                                if (jsonr != null)
                                                {
                                                    if (jsonr.ContainsKey("s"))
                                                    {
                                                        String sdt = DesUtil.Decrypt(jsonr.GetValue("s") + "");
                                                        if (!StringHelper.IsNullOrEmpty(sdt) && !"null".Equals(sdt))
                                                        {
                                                            jsonr = JObject.Parse(sdt);
                                                            nickName = jsonr.GetValue("nick_name").ToString();
                                                            email = jsonr.GetValue("email").ToString();
                                                            // This local shadows the field. The field changes
                                                            // only through switchToVip below.
                                                            int isSvip = StringHelper.ParseInt(jsonr.GetValue("is_svip").ToString(), 0);
                                                            // checkV also starts the positive or negative mobile
                                                            // cross-check as a side effect. On a match the
                                                            // method returns, so the demotion below does not
                                                            // run.
                                                            if (checkV(isSvip, true))
                                                            {
                                                                // Only promotes when the page data was valid, no
                                                                // failure flag is set and the user is not already
                                                                // VIP.
                                                                if (isJsValid && !chkuline && !isVip())
                                                                {
                                                                    switchToVip(isSvip);
                                                                }
                                                                return;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                Log.SystemErr("doTimerRun Exception. " + ex.ToString());
                            }
                        }

                        // Any non-empty reply that did not reach the VIP return, including one
                        // that failed to parse, demotes a current VIP to logged-in and blocks
                        // re-promotion through chkuline.
                        if (!StringHelper.IsNullOrEmpty(result))
                        {
                            if (isVip())
                            {
                                Log.UserWarning("tgwhandler vfo - 1.");
                                chkuline = true;
                                ShowMessageDialog(vipInvalidForLogOut);
                                switchToNotVip(LOGIN_STATUS_LOGINED);
                            }
                        }
                        return;
                    }
                }
                catch (Exception ex)
                {
                    Log.UserErr("TGWebUserHandler - Timer run error.  " + ex.ToString());
                }
                // Reached after an exception or when there was no account.
                if (isVip())
                {
                    ShowMessageDialog(vipInvalidForNetDis);
                    switchToNotVip(LOGIN_STATUS_UNLOGIN);
                }
            });
            thread.Name = "doTimerRun";
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// Closes and forgets the periodic timer, swallowing any error; initTimer calls it before
        /// every rebuild.
        /// </summary>
        public void closeTimer()
        {
            try
            {
                if(timer != null)
                {
                    timer.Close();
                    timer = null;
                }
            }
            catch (Exception)
            {

            }
        }
        /**
         * Switch not Vip
         * */
        public void switchToNotVip(int loginState)
        {
            // Resets the VIP field and the mobile snapshot, updates the browser, and then
            // dispatches REQUEST_USER_VIP through executeMethod like any other operation code.
            Log.UserInfo("stnv - { " + loginState + " }.");
            isSvip = -1;
            tempVs = -1;
            tempVStr = "";
            if (mainForm.GetAppCenterWebBrowser() != null)
            {
                mainForm.GetAppCenterWebBrowser().SwichLoginStatus(loginState);
            }
            executeMethod(AppCenterConstant.REQUEST_USER_VIP);
            if(vipForShowMouse != null)
            {
                vipForShowMouse.CheckShowMouseOnMoblie();
            }
        }
        /**
         * Switch Vip
         * */
        private void switchToVip(int vipState)
        {
            // Stores the code that passed checkV and shows VIP in the browser. Unlike
            // switchToNotVip, it does not run executeMethod.
            Log.UserInfo("stv - { " + vipState + " }.");
            isSvip = vipState;
            if (mainForm.GetAppCenterWebBrowser() != null)
            {
                mainForm.GetAppCenterWebBrowser().SwichLoginStatus(LOGIN_STATUS_VIP);
            }
            if (vipForShowMouse != null)
            {
                vipForShowMouse.CheckShowMouseOnMoblie();
            }
        }
        /**
         * Update User Information
         *
         */
        public void synUserInfo(int operation)
        {
            // Runs updateUserInfo on a background thread so the caller is not blocked by the
            // network check.
            Thread thread = new Thread(() =>
            {
                updateUserInfo(operation);
            });
            thread.Name = "synUserInfo";
            thread.IsBackground = true;
            thread.Start();
        }

        public void updateUserInfo(int operation)
        {
            // When this fails, the state may already have been dropped to unlogged inside the
            // check.
            if (!doVvalidityCheck())
            {
                return;
            }
            try
            {
                // Only the encrypted account is written to the log.
                Log.UserDebug("updateUserInfo - { " + DesUtil.Encrypt(getAccount()) + " }.");
                if (!StringHelper.IsNullOrEmpty(getAccount()))
                {
                    // With an account, VIP info is fetched from the server. Without one, the user
                    // is shown as unlogged and the operation is dispatched at once.
                    getUserVipInfo(operation);
                }
                else
                {
                    isSvip = -1;
                    if (mainForm.GetAppCenterWebBrowser() != null)
                    {
                        mainForm.GetAppCenterWebBrowser().SwichLoginStatus(LOGIN_STATUS_UNLOGIN);
                    }
                    executeMethod(operation);
                }

            }
            catch (Exception)
            {
                // On failure a VIP keeps logged-in status if an account exists, and is shown as
                // unlogged otherwise.
                if (isVip())
                {
                    if (!StringHelper.IsNullOrEmpty(getAccount()))
                    {
                        switchToNotVip(LOGIN_STATUS_LOGINED);
                    }
                    else
                    {
                        switchToNotVip(LOGIN_STATUS_UNLOGIN);
                    }
                }
            }
        }

        /// <summary>
        /// Throttle for getUserVipInfo, plus the count of follow-up check-timer runs.
        /// </summary>
        private long checkVStoredTime = 0;
        private int checkVInterval = 3000;
        private int curChkCount = 1; //cur check count

        /**
         * Getting VIP authority Information
         */
        private void getUserVipInfo(int operation)
        {
            // Example: stored at 3000 ms and called at 5000 ms gives 2000 < 3000, so the call is
            // dropped without a request.
            long curTime = Constants.getCurrentTimeMillis();
            if (curTime - checkVStoredTime < checkVInterval)
            {
                return;
            }
            // Stamped before the thread starts, so the window applies even if the request later
            // fails.
            checkVStoredTime = curTime;

            Thread thread = new Thread(() =>
            {
                try
                {
                    int retryCount = 0;
                    long requestStartTime = 0;
                    String result = null;
                    while (retryCount < RETRY_REQ_COUNT)
                    {
                        long nowTime = Constants.getCurrentTimeMillis();
                        if (nowTime - requestStartTime < RETRY_REQ_MIN_TIME)
                        {
                            try
                            {
                                Thread.Sleep((int)(RETRY_REQ_MIN_TIME - nowTime + requestStartTime));
                            }
                            catch (Exception)
                            {

                            }
                        }
                        requestStartTime = Constants.getCurrentTimeMillis();
                        result = HttpClient.postHttpStr(AppCenterConstant.appCenterUserVipUrl, getReqUserInfoParams(CLIENT_REQ_TYPE_PC), 10000, null, 0);
                        if (result == null)
                        {
                            Log.UserInfo("request getting vip information times - { " + retryCount + " }.");
                            retryCount++;
                            continue;
                        }
                        else
                        {
                            break;
                        }
                    }

                    // Unlike the timer path, the null result is still passed on below, where
                    // doHandlerForVipData shows the user as unlogged and runs the operation.
                    if (retryCount >= RETRY_REQ_COUNT)
                    {
                        Log.UserErr("getvinfo - Over the maximum number of checks, forced offline.");
                        if (Form_Control.IsInternational())
                        {
                            pingUrl(AppCenterConstant.WEB_SERVER_URL_GLOBAL);
                        }
                        else
                        {
                            pingUrl(AppCenterConstant.WEB_SERVER_URL_CHINA);
                        }
                    }

                    // true marks server data: it must carry the encrypted "s" field, and it does
                    // not reset isJsValid.
                    doHandlerForVipData(result, operation, true);
                }
                catch (Exception e)
                {
                    Log.UserErr("getUserVipInfo - thread error.  " + e.ToString());
                }
            });
            thread.Name = "getUserVipInfo";
            thread.IsBackground = true;
            thread.Start();
        }

        private void getJsAccount(ChromiumWebBrowser browser)
        {
            // Asks the page to run getUpn(); the script's return value is not read here.
            browser.ExecuteScriptAsync("getUpn();", browser.Address, 0);
        }

        private void getJsUStats(ChromiumWebBrowser browser)
        {
            // Asks the page to run getVipInfoHidden(); the script's return value is not read here.
            browser.ExecuteScriptAsync("getVipInfoHidden();", browser.Address, 0);
        }

        /// <summary>
        /// The two ciphertexts that an encrypted is_svip is compared against. Matching either one
        /// is what counts as VIP.
        /// </summary>
        private String codeOvu = "0P5RbaZ9ml8=";
        private String codeSvu = "wVp/KEYnVKg=";
        /// <summary>
        /// Each flag stops the positive or the negative mobile check from being started again.
        /// Running one direction clears the other's flag.
        /// </summary>
        private bool isOnMobileVCheck = false;
        private bool isOnMobileNVCheck = false;

        public void checkUserAccount(String reslutStr, int operation)
        {
            try
            {
                // Stored raw, including "null"; getAccount normalizes it on read. A non-empty
                // account triggers nothing here.
                this.account = reslutStr;

                if (StringHelper.IsNullOrEmpty(getAccount()))
                {
                    // An empty account within 3000 ms of setCheckNow is ignored, because the page
                    // may still be loading.
                    if ((Constants.getCurrentTimeMillis() - pageBufferTime) < pageBufferInterval)
                    {
                        return;
                    }

                    isSvip = -1;
                    if (mainForm.GetAppCenterWebBrowser() != null)
                    {
                        mainForm.GetAppCenterWebBrowser().SwichLoginStatus(LOGIN_STATUS_UNLOGIN);
                    }
                    executeMethod(operation);
                }
            }
            catch (Exception)
            {
                if (isVip())
                {
                    if (!StringHelper.IsNullOrEmpty(getAccount()))
                    {
                        switchToNotVip(LOGIN_STATUS_LOGINED);
                    }
                    else
                    {
                        switchToNotVip(LOGIN_STATUS_UNLOGIN);
                    }
                }
            }
        }

        /**
         * Login check check
         */
        public void checkUserStatus(String reslutStr, int operation)
        {
            try
            {
                if (!StringHelper.IsNullOrEmpty(reslutStr) && !"null".Equals(reslutStr))
                {
                    // The page sends encrypted JSON. A decrypted string that fails checkCode marks
                    // page data invalid, blocks VIP and is then handled as if empty, which shows
                    // unlogged.
                    reslutStr = DesUtil.Decrypt(reslutStr);
                    if(!DesUtil.checkCode(reslutStr))
                    {
                        Log.UserWarning("tgwhandler vfo - 2.");
                        isJsValid = false;
                        chkuline = true;
                        reslutStr = null;
                    }
                }
                else
                {
                    // Only an empty string within the buffer window returns early. After the
                    // window, the empty value goes on and shows unlogged.
                    if ((Constants.getCurrentTimeMillis() - pageBufferTime) < pageBufferInterval)
                    {
                        return;
                    }
                }

                // false marks page data: plain fields are read and isJsValid is restored.
                doHandlerForVipData(reslutStr, operation, false);

                // After a fresh page load that ends in VIP, two re-checks run: at about 60 s
                // (count 1 to 2) and 120 s (count 2 to 3, then the timer closes).
                if (isCheckNow() && isVip())
                {
                    if (!doVvalidityCheck())
                    {
                        return;
                    }
                    curChkCount = 1;
                    // setCheckNow also restamps the page buffer and clears chkuline, so the
                    // follow-up checks start from a clean flag.
                    setCheckNow(false);
                    try
                    {
                        closeCheckTimer();
                        getCheckTimer(operation).Start();
                    } catch(Exception e)
                    {
                        Log.UserErr("tgwhandler checkTimer Exception.  " + e.ToString());
                        // A timer that cannot start is handled like a lost network: the account is
                        // cleared and the user shown as unlogged.
                        doNetUnconnectable();
                    }
                }
            }
            catch (Exception)
            {
                if (isVip())
                {
                    if (!StringHelper.IsNullOrEmpty(getAccount()))
                    {
                        switchToNotVip(LOGIN_STATUS_LOGINED);
                    }
                    else
                    {
                        switchToNotVip(LOGIN_STATUS_UNLOGIN);
                    }
                }
            }
        }
        /**
         * Update inspection time
         */
        public void updateCheckTime(String reslutStr)
        {
            // Only the first vip_timeout_check is used. A string that is missing, fails to decrypt
            // or fails to parse leaves the flag set for the next try, because errors are
            // swallowed.
            if (isNeedUpdateReqPeriod)
            {
                try
                {
                    if (!StringHelper.IsNullOrEmpty(reslutStr) && !"null".Equals(reslutStr))
                    {
                        reslutStr = DesUtil.Decrypt(reslutStr);
                        JObject json = JObject.Parse(reslutStr);
                        if (json != null)
                        {
                            isJsValid = true;
                            if (json.ContainsKey("vip_timeout_check"))
                            {
                                int timeCheck = StringHelper.ParseInt(json.GetValue("vip_timeout_check") + "", 0);

                                Log.UserInfo("ChromiumWebBrowser: the received vip_timeout_check is [ " + timeCheck + " ], period = { " + period + " }.");
                                // Cleared before the range test, so an out-of-range first value is
                                // still the only one read.
                                isNeedUpdateReqPeriod = false;
                                // Example: with period 900000, a value of 1800000 rebuilds the
                                // timer at 30 min; 30000 is not above 60000, so period is kept,
                                // though the value is still stored below.
                                if (timeCheck > delay && timeCheck != period)
                                {
                                    period = timeCheck;
                                    initTimer();
                                }

                                setVipTimeoutCheck(timeCheck + "");
                            }
                        }
                    }
                }
                catch (Exception)
                {

                }
            }
        }

        public bool isCheckNow()
        {
            return checkNow;
        }

        public void setCheckNow(bool checkNow)
        {
            // Besides the flag, restarts the 3000 ms page buffer and clears chkuline.
            this.checkNow = checkNow;
            pageBufferTime = Constants.getCurrentTimeMillis();
            chkuline = false;
        }

        private System.Timers.Timer getCheckTimer(int operation)
        {
            if (checkTimer == null)
            {
                // Each tick is 60000 ms. The lambda captures the operation of the call that built
                // it; checkUserStatus closes any earlier timer first, so the newest operation
                // applies.
                checkTimer = new System.Timers.Timer();
                checkTimer.Enabled = true;
                checkTimer.Interval = 60000;
                checkTimer.Elapsed += (s, e) => doCheckTimerRun(s, e, operation);
            }
            return checkTimer;
        }

        private void doCheckTimerRun(object source, System.Timers.ElapsedEventArgs e, int operation)
        {
            // Runs on a timer pool thread, so updateUserInfo and its network check run there too.
            updateUserInfo(operation);

            curChkCount++;
            if (curChkCount > 2)
            {
                closeCheckTimer();
            }
        }

        private void closeCheckTimer()
        {
            try
            {
                // Also resets the run count, so the next follow-up sequence again allows two runs.
                if (checkTimer != null)
                {
                    checkTimer.Close();
                    checkTimer = null;
                    curChkCount = 1;
                }
            }
            catch (Exception)
            {

            }
        }

        /**
         * Resolve interface data
         * */
        private void doHandlerForVipData(String reslutStr, int operation, bool isNetReq)
        {
            // Empty or "null" input goes to the final else and shows unlogged. Otherwise the data
            // is parsed and may grant VIP, keep the status, or fall through to the demotion at the
            // end.
            if (!StringHelper.IsNullOrEmpty(reslutStr) && !"null".Equals(reslutStr))
            {
                try
                {
                    JObject json = JObject.Parse(reslutStr);

                    if (json != null)
                    {
                        if (!isNetReq)
                        {
                            isJsValid = true;
                        }
                        // When all three session keys are present they are stored, and the session
                        // id must match the app's own. A mismatch, or either side empty, clears
                        // the account through doNetUnconnectable.
                        if (json.ContainsKey("session_code") && json.ContainsKey("vip_timeout_check") && json.ContainsKey("session_id"))
                        {
                            setSessionCode(json.GetValue("session_code") + "");
                            setSessionId(json.GetValue("session_id")+"");
                            setVipTimeoutCheck(json.GetValue("vip_timeout_check") + "");

                            if (StringHelper.IsNullOrEmpty(AppCenterConstant.getSessionId()) 
                                || StringHelper.IsNullOrEmpty(getSessionId()) 
                                || !AppCenterConstant.getSessionId().Equals(getSessionId()))
                            {
                                Log.UserWarning("tgwhandler vfo - 3.");
                                chkuline = true;
                                doNetUnconnectable();
                                return;
                            }
                        }
                        else
                        {
                            // Page data without the session keys demotes a current VIP to
                            // logged-in. Server replies without them are let through.
                            if (!isNetReq && isVip())
                            {
                                Log.UserWarning("tgwhandler vfo - 4.");
                                chkuline = true;
                                ShowMessageDialog(vipInvalidForLogOut);
                                switchToNotVip(LOGIN_STATUS_LOGINED);
                                return;
                            }
                        }

                        if (json.ContainsKey("status"))
                        {
                            if (json.GetValue("status").ToString().Equals("0"))
                            {
                                if (json.ContainsKey("message") && StringHelper.IsNullOrEmpty(json.GetValue("message").ToString()))
                                {
                                    // Server replies use "result"; the "return" key is also
                                    // accepted.
                                    JObject jsonr = null;
                                    if (json.ContainsKey("result"))
                                    {
                                        jsonr = JObject.Parse(json.GetValue("result").ToString());
                                    }
                                    else if (json.ContainsKey("return"))
                                    {
                                        jsonr = JObject.Parse(json.GetValue("return").ToString());
                                    }
                                    if (jsonr != null)
                                    {
                                        // Server data only grants VIP through the encrypted "s"
                                        // field and checkV. If that fails, control falls to the
                                        // demotion below.
                                        if (isNetReq)
                                        {
                                            if (jsonr.ContainsKey("s"))
                                            {
                                                String sdt = DesUtil.Decrypt(jsonr.GetValue("s") + "");
                                                if (!StringHelper.IsNullOrEmpty(sdt) && !"null".Equals(sdt))
                                                {
                                                    jsonr = JObject.Parse(sdt);
                                                    int isSvip = StringHelper.ParseInt(jsonr.GetValue("is_svip") + "", 0);
                                                    if (checkV(isSvip, true))
                                                    {
                                                        if (isJsValid && !chkuline && !isVip())
                                                        {
                                                            switchToVip(isSvip);
                                                        }
                                                        doHandlerForVip(operation);
                                                        return;
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Page data is trusted as it stands here: the VIP
                                            // field is set directly. doHandlerForVip then reports
                                            // whatever isVip concludes.
                                            nickName = jsonr.GetValue("nick_name") + "";
                                            email = jsonr.GetValue("email") + "";
                                            isSvip = StringHelper.ParseInt(jsonr.GetValue("is_svip") + "", 0);
                                            doHandlerForVip(operation);
                                            return;
                                        }  
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.UserErr("doHandlerForVipData - exception. " + ex.ToString());
                }

                // Reached whenever any step above fails. A current VIP is demoted to logged-in;
                // only a server reply also sets chkuline to block re-promotion.
                if (isVip())
                {
                    if (isNetReq)
                    {
                        Log.UserWarning("tgwhandler vfo - 5.");
                        chkuline = true;
                    }
                    ShowMessageDialog(vipInvalidForLogOut);
                    switchToNotVip(LOGIN_STATUS_LOGINED);
                }
            }
            else
            {
                // No data is read as logged out: the VIP field is reset and the browser updated,
                // without the extra resets of switchToNotVip.
                isSvip = -1;
                if (mainForm.GetAppCenterWebBrowser() != null)
                {
                    mainForm.GetAppCenterWebBrowser().SwichLoginStatus(LOGIN_STATUS_UNLOGIN);
                }
                executeMethod(operation);
            }
        }

        /// <summary>
        /// Captured when the handler is constructed.
        /// TaskScheduler.FromCurrentSynchronizationContext throws when the constructing thread has
        /// no synchronization context, so the handler must be created on the UI thread.
        /// </summary>
        private readonly TaskScheduler _syncContextTaskScheduler = TaskScheduler.FromCurrentSynchronizationContext();

        private void doHandlerForVip(int operation)
        {
            // The outer task runs on the thread pool and blocks on the inner one, which runs on
            // the UI scheduler. Browser updates and executeMethod therefore run on the UI thread,
            // and the caller is not blocked.
            Task.Factory.StartNew(() =>
            {
                Task.Factory.StartNew(() =>
                {
                    // Status follows from isVip and the account: VIP, then logged-in if an account
                    // exists, then unlogged.
                    if (isVip())
                    {
                        if (mainForm.GetAppCenterWebBrowser() != null)
                        {
                            mainForm.GetAppCenterWebBrowser().SwichLoginStatus(LOGIN_STATUS_VIP);
                        }
                    }
                    else
                    {
                        if (StringHelper.IsNullOrEmpty(getAccount()))
                        {
                            if (mainForm.GetAppCenterWebBrowser() != null)
                            {
                                mainForm.GetAppCenterWebBrowser().SwichLoginStatus(LOGIN_STATUS_UNLOGIN);
                            }
                        }
                        else
                        {
                            if (mainForm.GetAppCenterWebBrowser() != null)
                            {
                                mainForm.GetAppCenterWebBrowser().SwichLoginStatus(LOGIN_STATUS_LOGINED);
                            }
                        }
                    }
                    executeMethod(operation);
                }, new CancellationTokenSource().Token, TaskCreationOptions.None, _syncContextTaskScheduler).Wait();
            });
        }

        private void executeMethod(int operation)
        {
            // Dispatches by operation code. Three codes do nothing here, and any code not listed
            // reports isVip to the form.
            if (AppCenterConstant.REQUEST_USER_VIP_FOR_HOTKEY_UPLOAD == operation)
            {
                if(vipForUpload != null)
                {
                    vipForUpload.uploadUserHotkey();
                }
            }
            else if (AppCenterConstant.REQUEST_USER_VIP_FOR_HOTKEY_DOWNLOAD == operation)
            {

            }
            else if (AppCenterConstant.REQUEST_USER_VIP_FOR_CHECK == operation)
            {
                if (vipAndLoginForCheck != null)
                {
                    vipAndLoginForCheck.checkLoginAndVipState();
                }
            }
            else if (AppCenterConstant.REQUEST_USER_VIP_FOR_SUPERHD == operation)
            {

            }
            else if (AppCenterConstant.REQUEST_USER_VIP_FOR_KEY_LOCK == operation)
            {

            }
            else
            {
                mainForm.GetVipState(isVip());
            }
        }

        /**
         * Check the server connection status
         * */
        public bool checkServerNetConn()
        {
            // A thrown error is logged and counted the same as no connection.
            try
            {
                if (NetHelper.IsConnect(mainForm, AppCenterConstant.getAppCenterUrl()))
                    return true; // network connection
            }
            catch (Exception e)
            {
                Log.UserErr("checkServerNetConn - url is not valid.  " + e.ToString());
            }
            return false;
        }

        /**
         * Get a pseudonym
         * */
        public String getNickName()
        {
            return nickName;
        }

        /**
         * Gets the user's email
         * */
        public String getEmail()
        {
            return email;
        }

        /**
         * Get an Account
         * */
        public String getAccount()
        {
            // The field itself is overwritten when null or "null". The trim applies only to the
            // returned value.
            if (account == null || "null".Equals(account))
            {
                account = "";
            }
            return account.Trim();
        }

        public int getIsSvip()
        {
            return isSvip;
        }

        /**
         * Check if it is a SuperVip
         * */
        public bool isVip()
        {
            // Has side effects: checkV is called with forced mobile checking, so every isVip call
            // can start or repeat the mobile cross-check.
            return checkV(getIsSvip(), true);
        }

        public bool isVipOne()
        {
            // The same test as isVip without starting any mobile check; the failure flags still
            // force false.
            if (isJsValid && !chkuline)
            {
                try
                {
                    String r = DesUtil.Encrypt(getIsSvip() + "");
                    if (codeOvu.Equals(r) || codeSvu.Equals(r))
                    {
                        return true;
                    }
                }
                catch (Exception)
                {
                }
            }
            return false;
        }

        public bool isVipCheck(int code)
        {
            // Compares any code against the two ciphertexts and ignores the isJsValid and chkuline
            // flags.
            try
            {
                String r = DesUtil.Encrypt(code + "");
                if (codeOvu.Equals(r) || codeSvu.Equals(r))
                {
                    return true;
                }
            }
            catch (Exception)
            {
            }
            return false;
        }

        /**
         * Get the session code
         * */
        public String getSessionCode()
        {
            return sessionCode;
        }

        public void setSessionCode(String sessionCode)
        {
            this.sessionCode = sessionCode;
        }

        public String getSessionId()
        {
            // "null" in any letter case is also normalized to "", which the session comparison in
            // doHandlerForVipData treats as a mismatch.
            if (StringHelper.IsNullOrEmpty(sessionId) || StringHelper.EqualsIgnoreCase(sessionId, "null"))
            {
                sessionId = "";
            }
            return sessionId;
        }

        public void setSessionId(String sessionId)
        {
            this.sessionId = sessionId;
        }

        /**
         * Get the check time
         * */
        public String getVipTimeoutCheck()
        {
            return vipTimeoutCheck;
        }

        public void setVipTimeoutCheck(String vipTimeoutCheck)
        {
            this.vipTimeoutCheck = vipTimeoutCheck;
        }
        /**
         * Vip status resolution Check Page reload changes and update operation ways will be different
         * */
        public bool checkV(int code, bool isForceMcheck)
        {
            // The code is encrypted as its decimal string and compared with both stored
            // ciphertexts. Either failure flag skips the comparison and returns false.
            if (isJsValid && !chkuline)
            {
                try
                {
                    String r = DesUtil.Encrypt(code + "");
                    if (codeOvu.Equals(r) || codeSvu.Equals(r))
                    {
                        if(isForceMcheck)
                        {
                            doCheckMobileV(true);
                        }
                        
                        return true;
                    }
                }
                catch (Exception)
                {
                    // An encryption error clears the negative-check guard, so the negative mobile
                    // check below can run again.
                    isOnMobileNVCheck = false;
                }
            }
            if(isForceMcheck)
            {
                doCheckMobileV(false);
            }
            return false;
        }

        /**
         * Mobile-side discrimination
         * */
        private void doCheckMobileV(bool isV)
        {
            if(isV)
            {
                // Positive path: runs once until reset or a negative result. It needs an open
                // mobile connection, sends the first check immediately and then keeps a 90 s
                // timer.
                isOnMobileNVCheck = false;

                if(!isOnMobileVCheck)
                {
                    if (mainForm.getConnectionLogic() != null && mainForm.getConnectionLogic().IsConnected())
                    {
                        Log.UserInfo("tgweb - mvcheck.");
                        isOnMobileVCheck = true;
                        curMobileChkCount = 0;
                        doMobileCheckT();
                        // Snapshot taken after the first send. On the HTTP paths checkV runs
                        // before switchToVip, so this records the field as it stood then.
                        tempVs = getIsSvip();
                        tempVStr = getReqUserInfoParams(CLIENT_REQ_TYPE_APK);
                    }
                }
            }
            else
            {
                isOnMobileVCheck = false;

                if (!isOnMobileNVCheck)
                {
                    if(mainForm.getConnectionLogic() != null && mainForm.getConnectionLogic().IsConnected())
                    {
                        Log.UserInfo("tgweb - mnvcheck.");
                        isOnMobileNVCheck = true;
                        // Negative path: clears the VIP field and sends one check, using the
                        // snapshot parameters when a positive check left any.
                        isSvip = -1;
                        Log.SystemInfo("account verify: from 0, vipState " + tempVs);
                        if (!StringHelper.IsNullOrEmpty(tempVStr))
                        {
                            mainForm.getConnectionLogic().ConnectApiPtr.ctr_vip_check(0, tempVs, AppCenterConstant.appCenterUserVipUrl, tempVStr);
                        }
                        else
                        {
                            mainForm.getConnectionLogic().ConnectApiPtr.ctr_vip_check(0, getIsSvip(), AppCenterConstant.appCenterUserVipUrl, getReqUserInfoParams(CLIENT_REQ_TYPE_APK));
                        }
                    }
                }
            }
        }

        public void resetMcheckStatus()
        {
            // Clears both guards so the next checkV can start a mobile check in either direction.
            isOnMobileVCheck = false;
            isOnMobileNVCheck = false;
        }


        /* reserved */
        public bool checkUserVipState()
        {
            // No account means false. Otherwise the result is isVip's, including its mobile-check
            // side effect.
            if (StringHelper.IsNullOrEmpty(getAccount()))
            {
                return false;
            }

            return isVip();
        }

        /**
         * Getting Request Parameters
         * */
        private String getReqUserInfoParams(int reqType)
        {
            // Builds the JSON body by plain concatenation, with values inserted between quotes as
            // they are. Example shape: {"user_phone":"<account>", …, "client_type":"0",
            // "international":"true"}. Null session fields become empty.
            String result = "{";

            result += "\"user_phone\"" + ":" + "\"" + getAccount() + "\"";

            result += ", \"tgversion\"" + ":" + "\"" + AppCenterConstant.getTGVersion() + "\"";
            result += ", \"deviceid\"" + ":" + "\"" + AppCenterConstant.getDeviceId() + "\"";
            result += ", \"session_code\"" + ":" + "\"" + getSessionCode() + "\"";
            result += ", \"vip_timeout_check\"" + ":" + "\"" + getVipTimeoutCheck() + "\"";

            result += ", \"client_type\"" + ":" + "\"" + reqType + "\"";

            // The bool is lowercased so the body carries true or false as in JSON.
            result += ", \"international\"" + ":" + "\"" + "" + Form_Control.IsInternational().ToString().ToLower() + "\"";
            result += "}";
            return result;
        }

        /// <summary>
        /// Optional callbacks set from outside. executeMethod and the status switches skip any that
        /// are null.
        /// </summary>
        private ITGWebUserVipForUpload vipForUpload;
        private ITGWebUserCheckVip vipAndLoginForCheck;
        private ITGWebUserVipForShowMouseOnMoblie vipForShowMouse;

        public void setVipForUpload(ITGWebUserVipForUpload vipForUpload)
        {
            this.vipForUpload = vipForUpload;
        }

        public void setVipAndLoginForCheck(ITGWebUserCheckVip vipAndLoginForCheck)
        {
            this.vipAndLoginForCheck = vipAndLoginForCheck;
        }

        public void setVipForShowMouse(ITGWebUserVipForShowMouseOnMoblie vipForShowMouse)
        {
            this.vipForShowMouse = vipForShowMouse;
        }

        private void doIllegalOperation()
        {
            doNetUnconnectable();
        }

        public bool doVvalidityCheck()
        {
            // Two gates: the app center URL must be reachable, and its resolved IP must not be
            // local or private. When the IP check fails, isOutterNet has already demoted the user,
            // so only false is returned.
            if (!checkServerNetConn())
            {
                doNetUnconnectable();
                return false;
            }
            else
            {
                if (!isOutterNet(AppCenterConstant.getServerIp(AppCenterConstant.getAppCenterUrl())))
                {
                    return false;
                }
            }

            return true;
        }

        public void doNetUnconnectable()
        {
            // The message is shown only to a VIP. Clearing the account makes later checks read as
            // unlogged.
            if (isVip())
            {
                ShowMessageDialog(vipInvalidForNetDis);
            }
            account = "";
            switchToNotVip(LOGIN_STATUS_UNLOGIN);
        }

        private void doMobileCheckT()
        {
            try
            {
                // Sends one check at once, which raises the count to 1, then starts the 90 s
                // timer. With no earlier timer open, the timer sends at 90 s and 180 s, and at 270
                // s the count reaches 4 and it stops.
                doCheckMobileTimerHandler();
                closeCheckMobileTimer();
                getCheckMobileTimer().Start();
            }
            catch (Exception ex)
            {
                Log.UserErr("tgweb doMobileCheckT1. " + ex.ToString());
                isOnMobileVCheck = false;
            }
        }

        private System.Timers.Timer getCheckMobileTimer()
        {
            if (checkMobileTimer == null)
            {
                checkMobileTimer = new System.Timers.Timer();
                checkMobileTimer.Enabled = true;
                // 90000 ms between mobile checks.
                checkMobileTimer.Interval = 90000;
                checkMobileTimer.Elapsed += new System.Timers.ElapsedEventHandler(doCheckMobileTimerRun);
            }
            return checkMobileTimer;
        }

        private void doCheckMobileTimerRun(object source, System.Timers.ElapsedEventArgs e)
        {
            doCheckMobileTimerHandler();
        }

        private void doCheckMobileTimerHandler()
        {
            try
            {
                if (mainForm.getConnectionLogic() != null && mainForm.getConnectionLogic().IsConnected())
                {
                    // Attempts are counted only while the mobile connection is open, so a dropped
                    // connection does not use up the three tries.
                    curMobileChkCount++;
                    if (curMobileChkCount > 3)
                    {
                        Log.UserWarning("tgweb - Unfortunately, the effort was in vain and retry. " + curMobileChkCount);
                        isOnMobileVCheck = false;
                        closeCheckMobileTimer();
                        return;
                    }
                    mainForm.getConnectionLogic().ConnectApiPtr.ctr_vip_check(0, getIsSvip(), AppCenterConstant.appCenterUserVipUrl, getReqUserInfoParams(CLIENT_REQ_TYPE_APK));
                }
            }
            catch (Exception ex)
            {
                Log.UserErr("tgweb doMobileCheckT2. " + ex.ToString());
            }
        }

        public void closeCheckMobileTimer()
        {
            try
            {
                if (checkMobileTimer != null)
                {
                    Log.UserInfo("closeCheckMT.");
                    checkMobileTimer.Close();
                    checkMobileTimer = null;
                    // Resetting the count lets the next positive check start again from zero.
                    curMobileChkCount = 0;
                }
            }
            catch (Exception)
            {

            }
        }

        public bool pingUrl(String url)
        {
            // One ping with a 3000 ms timeout. Callers in this handler ignore the result.
            return NetHelper.Ping(url, 1, 3000);
        }

        public bool isOutterNet(String ip)
        {
            bool result = false;
            // Loopback and unspecified addresses fail at once.
            if ("127.0.0.1".Equals(ip) || "0.0.0.0".Equals(ip) || "0:0:0:0:0:0:0:1".Equals(ip))
            {
                Log.UserInfo("### Address exceeds range.");
            }
            else
            {
                try
                {
                    if (!StringHelper.IsNullOrEmpty(ip))
                    {
                        // A longer comma-separated list is cut to its first entry.
                        if (ip.Length > 15 && ip.IndexOf(",") >= 0)
                        {
                            ip = ip.Substring(0, ip.IndexOf(","));
                        }
                    }
                    String ipFormat = @"^(192\.168|172\.(1[6-9]|2\d|3[0,1]))(\.(2[0-4]\d|25[0-5]|[0,1]?\d?\d)){2}$|^10(\.([2][0-4]\d|25[0-5]|[0,1]?\d?\d)){3}$";
                    result = !System.Text.RegularExpressions.Regex.IsMatch(ip, ipFormat);
                    if (!result)
                    {
                        Log.UserInfo("*** Address exceeds range.");
                    }
                }
                catch (Exception) { }
            }
            if (!result)
            {
                Log.UserWarning("tgwhandler vfo - 6.");
                // The host-not-found marker still causes demotion but does not set chkuline, so a
                // later successful check can grant VIP again.
                if (!AppCenterConstant.FLAG_HOSTNOTFOUND.Equals(ip))
                {
                    chkuline = true;
                }
                doIllegalOperation();
            }
            return result;
        }

        public String doMobileDecrypt(String result)
        {
            try
            {
                // Flattens the encrypted reply into plain JSON with status, message and the
                // decrypted fields. Any missing field or failed decrypt leaves the input returned
                // unchanged.
                JObject json = JObject.Parse(result);
                if (json.ContainsKey("result") && !StringHelper.IsNullOrEmpty(json.GetValue("result")))
                {
                    JObject jsonr = JObject.Parse(json.GetValue("result").ToString());
                    String dt = DesUtil.Decrypt(jsonr.GetValue("s").ToString());
                    JObject de = JObject.Parse(dt);
                    String status = json.GetValue("status").ToString();
                    String message = json.GetValue("message").ToString();

                    String nn = de.GetValue("nick_name").ToString();
                    String em = de.GetValue("email").ToString();
                    String isv = de.GetValue("is_svip").ToString();
                    String seco = de.GetValue("session_code").ToString();

                    // status and is_svip are inserted unquoted, as numbers; the other values go
                    // between quotes as they are.
                    result = "{\"status\":" + status + ",\"message\":\"" + message + "\",\"result\":{\"nick_name\":\"" + nn + "\",\"email\":\"" + em + "\",\"is_svip\":" + isv + ",\"session_code\":\"" + seco + "\"}}";
                    Log.UserInfo("mobile decrypt json: status " + status + ", is_svip " + isv);
                }
            }
            catch (Exception ex)
            {
                Log.SystemErr("Mobile decrypt error. " + ex.ToString());
            }
            return result;
        }

        public void doMobileReplyInvalid()
        {
            // A reply marked invalid is passed on as UNVERIFY, which only counts toward the retry
            // limit.
            vipAccountVerifyResult(Constants.VIP_VERIFICATION_RESULT_UNVERIFY);
        }

        public void doMobileReply(String result)
        {
            int vvresult = Constants.VIP_VERIFICATION_RESULT_FALSE;
            // An empty reply stays FALSE, which demotes an active VIP during a positive check.
            if (!StringHelper.IsNullOrEmpty(result))
            {
                try
                {
                    JObject json = JObject.Parse(result);
                    if (json.ContainsKey("status") && json.GetValue("status").ToString().Equals("0"))
                    {
                        JObject jsonr = JObject.Parse(json.GetValue("result").ToString());
                        if (jsonr.ContainsKey("is_svip"))
                        {
                            vvresult = StringHelper.ParseInt(jsonr.GetValue("is_svip").ToString(), 0);
                        }

                        // Example: is_svip 2 maps to TRUE, and 0 or any other value maps to FALSE.
                        // A status other than "0" maps to EXCEPTION instead.
                        switch (vvresult)
                        {
                            case 1:
                            case 2:
                                vvresult = Constants.VIP_VERIFICATION_RESULT_TRUE;
                                break;
                            default:
                                vvresult = Constants.VIP_VERIFICATION_RESULT_FALSE;
                                break;
                        }
                    }
                    else
                    {
                        vvresult = Constants.VIP_VERIFICATION_RESULT_EXCEPTION;
                    }
                }
                catch (Exception e)
                {
                    Log.SystemErr("Mobile result parse error. " + e.ToString());
                    vvresult = Constants.VIP_VERIFICATION_RESULT_EXCEPTION;
                }
            }
            vipAccountVerifyResult(vvresult);
        }

        /// <summary>
        /// Counts mobile attempts. It is reset by the positive start and by closeCheckMobileTimer.
        /// </summary>
        private int curMobileChkCount = 0;

        private void vipAccountVerifyResult(int result)
        {
            Log.UserDebug("tgweb vvResult. " + isOnMobileVCheck + " + " + result + " + " + curMobileChkCount);
            // Replies are acted on only while a positive check is running; otherwise they are just
            // logged.
            if (isOnMobileVCheck)
            {
                try
                {
                    // A definite TRUE or FALSE ends the check. FALSE while VIP clears the account,
                    // blocks re-promotion and shows the abnormal-account message.
                    if (Constants.VIP_VERIFICATION_RESULT_FALSE == result || Constants.VIP_VERIFICATION_RESULT_TRUE == result)
                    {
                        if (isVip() && Constants.VIP_VERIFICATION_RESULT_FALSE == result)
                        {
                            Log.UserWarning("tgwhandler vfo - 7.");
                            chkuline = true;
                            account = "";
                            switchToNotVip(LOGIN_STATUS_UNLOGIN);
                            ShowMessageDialog(vipInvalidForAbnormalAccount);
                        }
                        closeCheckMobileTimer();
                    }
                    else
                    {
                        // Other results keep the timer running until more than two attempts have
                        // been made. Then the check stops, and the guard is cleared so a later
                        // isVip can restart it.
                        if (curMobileChkCount > 2)
                        {
                            Log.UserWarning("tgweb - vtry invalid and retry. " + curMobileChkCount);
                            isOnMobileVCheck = false;
                            closeCheckMobileTimer();
                        }
                    }
                }
                catch (Exception)
                {
                    isOnMobileVCheck = false;
                }
            }
            else
            {
                Log.UserInfo("tgweb - nvtry.");
            }
        }

        /// <summary>
        /// Field initializers run before the constructor body, so these messages are loaded before
        /// the timer starts.
        /// </summary>
        private String vipInvalidForNetDis = PropertiesValue.getMessage("tg.game.vip.invalid.tip1");
        private String vipInvalidForLogOut = PropertiesValue.getMessage("tg.game.vip.invalid.tip2");
        private String vipInvalidForAbnormalAccount = PropertiesValue.getMessage("tg.game.vip.invalid.tip3");
    }
}
