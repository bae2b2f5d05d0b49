using CefSharp;
using CefSharp.WinForms;
using EvlaZo.Common;

namespace EvlaZo.AppCenter
{
    /// <summary>
    /// 浏览器右击菜单处理器.
    /// </summary>
    class AppCenterMenuHandler : IContextMenuHandler
    {
        /// <summary>
        /// Custom command ids. OnContextMenuCommand dispatches on these values, so they must stay
        /// distinct from each other.
        /// </summary>
        private const CefMenuCommand MenuReload = (CefMenuCommand)3;
        private const CefMenuCommand MenuViewSource = (CefMenuCommand)4;
        private const CefMenuCommand MenuDevTools = (CefMenuCommand)5;
        private const CefMenuCommand MenuProperties = (CefMenuCommand)6;

        private Form_Control mainForm;

        public AppCenterMenuHandler(Form_Control mainForm)
        {
            this.mainForm = mainForm;
        }


        /// <summary>
        /// Clears the default Chromium menu, so Reload is the only item on the official server. The
        /// other three items are added only for non-official servers.
        /// </summary>
        public void OnBeforeContextMenu(IWebBrowser browserControl, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model)
        {

            //This clears the default Chromium-provided menu items so that only our own items are shown.
            model.Clear();


            model.AddItem(MenuReload, PropertiesValue.getMessage("tg.game.web.right.click.menu.reload"));


            if (!AppCenterConstant.isOfficialServer)
            {
                //ViewSource
                //This menu option will open a new window that shows the source code of the loaded content.
                model.AddItem(MenuViewSource, PropertiesValue.getMessage("tg.game.web.right.click.menu.viewsource"));

                //ViewDevTools
                //This defines a "Show DevTools" menu item. Clicking this menu item will open a popup window
                //for Chromium's Developer Tools.
                model.AddItem(MenuDevTools, "DevTools");

                //Properties
                //This defines a "Properties" menu item that shows the browser status in a popup window.
                model.AddItem(MenuProperties, "Properties");

            }
        }

        /// <summary>
        /// Returns true for our own commands so CEF does not also run its default action; any other
        /// id returns false.
        /// </summary>
        public bool OnContextMenuCommand(IWebBrowser browserControl, IBrowser browser, IFrame frame, IContextMenuParams parameters, CefMenuCommand commandId, CefEventFlags eventFlags)
        {
            switch (commandId)
            {

                case MenuReload:
                    // Reload goes through the app's LoadPage(false) rather than a plain browser
                    // reload, the same path F5 uses.
                    mainForm.GetAppCenterWebBrowser().LoadPage(false);
                    return true;

                case MenuViewSource:
                    frame.ViewSource();
                    return true;
                case MenuDevTools:
                    browser.ShowDevTools();
                    return true;

                case MenuProperties:
                    showProperties(browser, frame);
                    return true;
                 default:
                    return false;
            }
        }

        /// <summary>
        /// Builds a status page as HTML and writes it into an 800x600 popup through script run in
        /// the current frame.
        /// </summary>
        private static void showProperties(IBrowser browser, IFrame frame)
        {
            var str = "<html><head><title>Browser status</title></head>";
            str += "<body><h1>Browser status</h1><table border=\"0\">";
            str += "<tr><td>CanGoBack</td><td>" + browser.CanGoBack + "</td></tr>";
            str += "<tr><td>CanGoForward</td><td>" + browser.CanGoForward + "</td></tr>";
            str += "<tr><td>IsLoading</td><td>" + browser.IsLoading + "</td></tr>";
            str += "<tr><td>isPopup</td><td>" + browser.IsPopup + "</td></tr>";
            str += "<tr><td>hasDocument</td><td>" + browser.HasDocument + "</td></tr>";
            str += "<tr><td>Url</td><td>" + frame.Url + "</td></tr>";
            str += "<tr><td>Zoom-Level</td><td>" + browser.GetZoomLevelAsync() + "</td></tr>";
            str += "</table></body></html>";

            var js = "var x=window.open('','','width=800,height=600'); x.document.open(); x.document.write('" +
                          str + "'); x.document.close();";

            frame.ExecuteJavaScriptAsync(js);
        }

        public void OnContextMenuDismissed(IWebBrowser browserControl, IBrowser browser, IFrame frame)
        {
        }

        /// <summary>
        /// Called as part of the showing a context menu.
        /// </summary>
        /// <param name="browserControl">the ChromiumWebBrowser control</param>
        /// <param name="browser">an instance of IBrowser</param>
        /// <param name="frame">an instance of IFrame</param>
        /// <param name="parameters">an instance of IContextMenuParams</param>
        /// <param name="model">an instance of IMenuModel</param>
        /// <param name="callback">an instance of IRunContextMenuCallback</param>
        /// <returns>return false to use default menu, return true when you handle all interaction</returns>
        public bool RunContextMenu(IWebBrowser browserControl, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model, IRunContextMenuCallback callback)
        {
            // Returning false lets CEF display the menu itself, using the model built in
            // OnBeforeContextMenu.
            return false;
        }
    }
}
