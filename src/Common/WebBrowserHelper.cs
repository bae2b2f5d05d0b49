/*
 * Static helpers that manage the CefSharp browser lifecycle for the main form. LoadBaseParams sets
 * up CEF once, using the app-center cache path and not keeping session cookies. GetWebBrowser then
 * creates controls, and InitWebBrowserEvents attaches the form-bound keyboard, menu and load
 * handlers. LoadPage, RefreshWeb and CloseBrowser act only once the native browser exists.
 * CloseCefSharp ends CEF after the browsers are done.
 */
using CefSharp;
using CefSharp.WinForms;
using System;
using System.Windows;
using System.Windows.Forms;
using EvlaZo.AppCenter;
using EvlaZo.Http;

namespace EvlaZo.Common
{
    /// <summary>
    /// CEF浏览器助手类，负责浏览器的事件处理
    /// </summary>
    class WebBrowserHelper
    {
        //WEB请求对象
        public const string DEF_JSREQUEST_OBJ = "CefSharpRequest";
        public const string REQUEST_SEPARATOR = "#";

        /// <summary>
        /// 基本参数载入
        /// </summary>
        public static void LoadBaseParams()
        {
            // Any setup failure is only logged and swallowed, so callers keep running with no
            // exception even if CEF never started.
            try
            {
                Log.UserInfo("CefApp - Start selling browser plug-ins.");
                // Set the cache path, don't persist session cookies
                CefSettings settings = new CefSettings();
                settings.CachePath = Constants.TG_APPCENTER_CACHE_PATH;
                settings.PersistSessionCookies = false;
                Cef.Initialize(settings, false, false);

                //设置wcf超时
                CefSharp.CefSharpSettings.WcfTimeout = TimeSpan.Zero;
                Log.UserInfo("CefApp - Finished selling browser plug-ins. ");
            }
            catch(System.Exception ex)
            {
                Log.UserErr($"CefApp - load error.  " + ex.ToString());
            }
        }

        /// <summary>
        /// 获取浏览器
        /// </summary>
        /// <returns></returns>
        public static CefSharp.WinForms.ChromiumWebBrowser GetWebBrowser(string url)
        {
            CefSharp.WinForms.ChromiumWebBrowser orgBrowser = new CefSharp.WinForms.ChromiumWebBrowser(url);
            // Fill docking makes the control take up all of the parent container it is added to.
            orgBrowser.Dock = DockStyle.Fill;
            return orgBrowser;
        }
        
        /// <summary>
        /// 初始化浏览器事件
        /// </summary>
        /// <param name="wb"></param>
        public static void InitWebBrowserEvents(Form_Control mainForm, CefSharp.WinForms.ChromiumWebBrowser wb)
        {
            if (wb != null)
            {
                //设置事件：加载事件 + 键盘事件 + 右击菜单事件
                wb.KeyboardHandler = new AppCenterKeyBoardHander(mainForm);
                wb.MenuHandler = new AppCenterMenuHandler(mainForm);
                // Unlike the other two handlers, the load handler also gets the browser instance
                // itself.
                wb.LoadHandler = new AppCenterLoadHandler(mainForm, wb);
            }
        }

        /// <summary>
        /// 启动页面
        /// </summary>
        /// <param name="wb"></param>
        /// <param name="url"></param>
        public static void LoadPage(CefSharp.WinForms.ChromiumWebBrowser wb, string url)
        {
            // A call made before the native browser is created is silently dropped, not queued for
            // later.
            if (wb != null && wb.IsBrowserInitialized)
            {
                wb.Load(url);
            }
        }

        /// <summary>
        /// 刷新WEB
        /// </summary>
        /// <param name="wb"></param>
        public static void RefreshWeb(CefSharp.WinForms.ChromiumWebBrowser wb)
        {
            if (wb != null && wb.IsBrowserInitialized)
            {
                // Any load still in progress is stopped first, so the reload starts from a clean
                // state; passing false to Reload keeps using the cache.
                wb.GetBrowser().StopLoad();
                wb.GetBrowser().Reload(false);
            }
        }

        /// <summary>
        /// 关闭web浏览器
        /// </summary>
        /// <param name="wb"></param>
        public static void CloseBrowser(CefSharp.WinForms.ChromiumWebBrowser wb)
        {
            if (wb != null && wb.IsBrowserInitialized)
            {
                wb.CloseDevTools();
                // The control is hidden but not disposed, so it can still be shown or loaded again
                // later.
                wb.Visible = false;
            }
        }

        /// <summary>
        /// 关闭cefsharp
        /// </summary>
        public static void CloseCefSharp()
        {
            Cef.Shutdown();
        }
    }
}
