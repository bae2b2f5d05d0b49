/*
 * Browser load handler for the app center page. It records the first finished frame load and, in
 * game core mode, applies a pending login status once a load ends. It also watches URLs of frames
 * starting to load on an outside-network server. Those ending in "#installApk" or
 * "#new_brower_window" run the page's returnDownloadInfo or returnOrderInfo script, the same names
 * that AppCenterJsCallbackHandler dispatches on. Network-type load errors are reported to the main
 * form's browser and web user handler.
 */
using CefSharp;
using CefSharp.WinForms;
using System;
using System.Threading.Tasks;
using EvlaZo.AppCenter;
using EvlaZo.Common;

namespace EvlaZo.AppCenter
{
    /// <summary>
    /// app center加载处理器.
    /// </summary>
    class AppCenterLoadHandler : ILoadHandler
    {
        /// <summary>
        /// Static, so the 5000 ms duplicate filter is shared by every instance of this handler, not
        /// kept per browser.
        /// </summary>
        private static string preResourceLocation = "";
        private static long preTime = 0;

        private Form_Control mainForm;
        private ChromiumWebBrowser browser;

        /// <summary>
        /// Set through setCheckUserState and setUserStatus before a load ends; OnFrameLoadEnd
        /// consumes the flag once and applies userStatus.
        /// </summary>
        private bool isCheckUserState;

        private int userStatus;

        private bool isFirstLoadFinished = false;

        public AppCenterLoadHandler(Form_Control mainForm, ChromiumWebBrowser browser)
        {
            this.mainForm = mainForm;
            this.browser = browser;
        }

        /// <summary>
        /// Is first loaded successful?
        /// </summary>
        public bool IsFirstLoadFinished()
        {
            return isFirstLoadFinished;
        }


        /// <summary>
        /// Runs for each frame that finishes, so the pending status check can fire on the first
        /// frame end after it was requested.
        /// </summary>
        public void OnFrameLoadEnd(IWebBrowser browserControl, FrameLoadEndEventArgs frameLoadEndArgs)
        {
            if (!isFirstLoadFinished)
            {
                isFirstLoadFinished = true;
            }

            if (mainForm.IsGameCore())
            {
                // The status switch runs on a pool task, and the flag is cleared before switching,
                // so a second frame end does not apply the same status again.
                Task task = new Task(() =>
                {
                    if (isCheckUserState)
                    {
                        setCheckUserState(false);
                        if (mainForm.GetAppCenterWebBrowser() != null)
                        {
                            mainForm.GetAppCenterWebBrowser().SwichLoginStatus(userStatus);
                        }
                    }
                });
                task.Start();
            }
        }

        public void OnFrameLoadStart(IWebBrowser browserControl, FrameLoadStartEventArgs frameLoadStartArgs)
        {
            //LocationChanged事件中 该html文件在第二次访问的时候该事件不会执行，因为它会根据设置的宽高发出一个ProposedBoundsChange事件消息 
            //增加一个browser的显示校验.
            if (mainForm.IsGameCore() && !browser.Visible)
            {
                // Visibility is changed through BeginInvoke because load events arrive off the
                // control's UI thread.
                Log.UserWarning("TGWebBrowserAdapter - locationChanged. On the GameCenter but webBrowser is hidden.");
                browser.BeginInvoke((Action)(() => browser.Visible = true));
            }
            // URLs whose server is not on the outside network end processing here, so their
            // fragments never trigger scripts.
            var serverIp = AppCenterConstant.getServerIp(frameLoadStartArgs.Url);
            if (!mainForm.getWebUserHandler().isOutterNet(serverIp))
            {
                //Ignore the load start status.
                return;
            }
            var resourceLocation = frameLoadStartArgs.Url;
            if (resourceLocation.Contains("#installApk"))
            {
                long time = Constants.getCurrentTimeMillis();
                // Example: the same "#installApk" URL seen at 2000 and again at 6000 (difference
                // 4000) runs the script once; preTime updates only when the script runs.
                if (preResourceLocation.Equals(resourceLocation) && (time - preTime < 5000))
                {
                    Log.UserInfo("The same URL location is triggered duplicatedly! Ignore it this time!");
                }
                else
                {
                    preResourceLocation = resourceLocation;
                    preTime = time;

                    this.browser.ExecuteScriptAsync("returnDownloadInfo();", new object[] { resourceLocation, 0 });
                }
            }
            else if (resourceLocation.Contains("#new_brower_window"))
            {
                // Order-window URLs have no duplicate filter and run the script on every frame
                // start.
                this.browser.ExecuteScriptAsync("returnOrderInfo();", new object[] { resourceLocation, 0 });
            }
        }


        /// <summary>
        /// Only the listed connection-type error codes are forwarded; all other errors, including a
        /// null code, are ignored.
        /// </summary>
        public void OnLoadError(IWebBrowser browserControl, LoadErrorEventArgs loadErrorArgs)
        {
            CefErrorCode? code = loadErrorArgs.ErrorCode;
            switch (code)
            {
                case CefErrorCode.AddressUnreachable:
                case CefErrorCode.AddressInvalid:
                case CefErrorCode.InternetDisconnected:
                case CefErrorCode.NameNotResolved:
                case CefErrorCode.ConnectionFailed:
                case CefErrorCode.ConnectionAborted:
                case CefErrorCode.ConnectionRefused:
                    mainForm.GetAppCenterWebBrowser().IsWebConnected();
                    mainForm.getWebUserHandler().doNetUnconnectable();
                    break;
                default:
                    break;
            }
        }

        public void OnLoadingStateChange(IWebBrowser browserControl, LoadingStateChangedEventArgs loadingStateChangedArgs)
        {

        }

        /// <summary>
        /// Must be called with true, along with setUserStatus, before a frame load ends for
        /// OnFrameLoadEnd to apply the status.
        /// </summary>
        public void setCheckUserState(bool isCheckUserState)
        {
            this.isCheckUserState = isCheckUserState;
        }

        public void setUserStatus(int userStatus)
        {
            this.userStatus = userStatus;
        }
    }
}
