/*
 * Browser keyboard handler that reacts on key release to two keys. F5 reloads the app center page
 * through the main form. F12 opens the developer tools, except when
 * AppCenterConstant.isOfficialServer is set.
 */
using CefSharp;
using EvlaZo.AppCenter;
using EvlaZo.Common;

namespace EvlaZo.AppCenter
{
    /// <summary>
    /// 浏览器快捷键处理器.
    /// </summary>
    class AppCenterKeyBoardHander : IKeyboardHandler
    {
        //F5作为刷新实现
        private const int VK_F5 = 116;
        //F12作为调试console打开实现
        private const int VK_F12 = 123;
        private Form_Control mainForm;

        public AppCenterKeyBoardHander(Form_Control mainForm)
        {
            this.mainForm = mainForm;
        }

        /// <summary>
        /// Returns false so the browser handles every key event itself.
        /// </summary>
        public bool OnKeyEvent(IWebBrowser browserControl, IBrowser browser, KeyType type, int windowsKeyCode, int nativeKeyCode, CefEventFlags modifiers, bool isSystemKey)
        {
            //do nothing.
            return false;
        }

        /// <summary>
        /// Acts only on KeyUp, so holding or pressing a key triggers the action once, not on both
        /// down and up. It returns false even for F5 and F12, so the browser still processes the
        /// key.
        /// </summary>
        public bool OnPreKeyEvent(IWebBrowser browserControl, IBrowser browser, KeyType type, int windowsKeyCode, int nativeKeyCode, CefEventFlags modifiers, bool isSystemKey, ref bool isKeyboardShortcut)
        {
            //避免放在keyup和keydown中重复叠加执行
            if (type == KeyType.KeyUp)
            {
                switch (windowsKeyCode)
                {
                    case VK_F5:
                        //F5
                        mainForm.GetAppCenterWebBrowser().LoadPage(false);
                        break;
                    case VK_F12:
                        //F12
                        if (!AppCenterConstant.isOfficialServer)
                        {
                            // Skipped on the official server, so users there cannot open the
                            // developer tools with F12.
                            browser.ShowDevTools();
                        }
                        break;
                    default:
                        break;
                }
            }

            return false;
        }

    }

}
