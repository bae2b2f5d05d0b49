using CefSharp;
using CefSharp.WinForms;
using EvlaZo.Common;

namespace EvlaZo.Main.NewsAndHelp
{
    /// <summary>
    /// 系统消息页面的加载处理器：加载时显示浏览器，加载失败记日志。
    /// </summary>
    class FormNewsAndHelpLoadHandler : ILoadHandler
    {
        private ChromiumWebBrowser browser;

        public FormNewsAndHelpLoadHandler(Form_Control mainForm, ChromiumWebBrowser browser)
        {
            this.browser = browser;
        }

        public void OnFrameLoadEnd(IWebBrowser browserControl, FrameLoadEndEventArgs frameLoadEndArgs)
        {
        }

        public void OnFrameLoadStart(IWebBrowser browserControl, FrameLoadStartEventArgs frameLoadStartArgs)
        {
            // Same check as the app centre: a browser hidden by an earlier close is shown again.
            if (!browser.Visible)
            {
                // CefSharp raises load events on its own thread, not the WinForms UI thread, so
                // Visible is set through BeginInvoke on the control's thread.
                browser.BeginInvoke((System.Action)(() => browser.Visible = true));
            }
        }

        public void OnLoadError(IWebBrowser browserControl, LoadErrorEventArgs loadErrorArgs)
        {
            // Only the error code is logged, so the log line never shows which page failed.
            Log.SystemErr("NewsAndHelp - load error { " + loadErrorArgs.ErrorCode + " }.");
        }

        public void OnLoadingStateChange(IWebBrowser browserControl, LoadingStateChangedEventArgs loadingStateChangedArgs)
        {
        }
    }
}
