/*
 * Hosts a Chromium browser pointed at the app-center URL and drives it from the main form. The
 * constructor builds the browser, attaches helper events and exposes an AppCenterJsCallbackHandler
 * to page script as "CefSharpRequest", so it must run before any other member is used. LoadPage
 * and IsWebConnected apply the same checks: ping the URL, then require the server IP to pass the
 * outer-net test. Only in game-core mode does LoadPage load the page or IsWebConnected show the
 * no-network panel. The login status is kept in a shared field that a worker thread pushes to the
 * main form, and CallJsByUserStatus maps a status number to a page-side modal function.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using CefSharp;

using EvlaZo.Common;

namespace EvlaZo.AppCenter
{
    public class AppCenterWebBrowser
    {
        /// <summary>
        /// Created once in the constructor and shared by every method here, including the
        /// background threads and tasks.
        /// </summary>
        CefSharp.WinForms.ChromiumWebBrowser wb = null;
        private Form_Control mainForm;
        /// <summary>
        /// Last value passed to SwichLoginStatus, starting at 0; read both by the UI-update thread
        /// and by GetUserStatus.
        /// </summary>
        private int userStatus = 0;
        Thread updateLoginUIThread;

        public AppCenterWebBrowser(Form_Control mainForm)
        {
            this.mainForm = mainForm;

            // Events are attached and the JS object is registered right after creation, so both
            // are in place before any LoadPage call loads the page.
            this.wb = WebBrowserHelper.GetWebBrowser(AppCenterConstant.getAppCenterUrl());
            WebBrowserHelper.InitWebBrowserEvents(mainForm, wb);
            wb.RegisterJsObject("CefSharpRequest", new AppCenterJsCallbackHandler(mainForm, wb), true);
        }

        public CefSharp.WinForms.ChromiumWebBrowser GetWebBrowser()
        {
            return wb;
        }

        /// <summary>
        /// When isRefreshSess is true, AppCenterConstant.initSessParam runs before the load; when
        /// false, the existing session parameters are kept.
        /// </summary>
        public void LoadPage(bool isRefreshSess)
        {
            // The ping runs on its own thread so the caller is not held up; IsBackground lets the
            // process exit while this thread is still running.
            Thread loadPageTask = new Thread(() =>
            {
                try
                {
                    if (NetHelper.IsConnectPing(mainForm, AppCenterConstant.getAppCenterUrl()))
                    {
                        // When the server IP fails the outer-net test, the method returns without
                        // loading a page and without showing the no-network panel.
                        if (!mainForm.getWebUserHandler().isOutterNet(AppCenterConstant.getServerIp(AppCenterConstant.getAppCenterUrl())))
                        {
                            return;
                        }
                        // Outside game-core mode a reachable URL leads to nothing being loaded or
                        // shown.
                        if (mainForm.IsGameCore())
                        {
                            Log.SystemInfo("Load the game center url = { " + AppCenterConstant.getAppCenterUrl() + " }.");
                            if (isRefreshSess)
                            {
                                AppCenterConstant.initSessParam();
                            }
                            // The check flag is set and the no-network panel hidden before the
                            // page load starts.
                            mainForm.getWebUserHandler().setCheckNow(true);
                            mainForm.HideNoNetWorkPanel();
                            WebBrowserHelper.LoadPage(wb, AppCenterConstant.getAppCenterUrl());
                        }
                    }
                    else
                    {
                        Log.SystemInfo("Load the tip panel. isGameCore = { " + mainForm.IsGameCore() + " }.");
                        if (mainForm.IsGameCore())
                        {
                            mainForm.ShowNoNetWorkPanel();
                        }
                    }
                }
                catch (Exception)
                {
                }
            });
            loadPageTask.Name = "LoadPage";
            loadPageTask.IsBackground = true;
            loadPageTask.Start();
        }

        /// <summary>
        /// Synchronous form of the checks in LoadPage: false when the ping fails or the outer-net
        /// test fails, true otherwise. Unlike LoadPage, it shows the panel as a side effect but
        /// never loads anything.
        /// </summary>
        public bool IsWebConnected()
        {
            try
            {
                if (NetHelper.IsConnectPing(mainForm, AppCenterConstant.getAppCenterUrl()))
                {
                    if (!mainForm.getWebUserHandler().isOutterNet(AppCenterConstant.getServerIp(AppCenterConstant.getAppCenterUrl())))
                    {
                        return false;
                    }
                }
                else
                {
                    if (mainForm.IsGameCore())
                    {
                        mainForm.ShowNoNetWorkPanel();
                    }
                    return false;
                }
            }
            catch (Exception)
            {
            }
            return true;
        }

        /// <summary>
        /// Runs on a pool task; for example status 1 runs putThaModal() in the current page, and
        /// any value other than 0, 1 or 2 runs no script.
        /// </summary>
        public void CallJsByUserStatus(int status)
        {
            Task jsTask = new Task(() =>
            {
                try
                {
                    switch (status)
                    {
                        case 0:
                            wb.ExecuteScriptAsync("putLoginModal();", wb.Address, 0);
                            break;
                        case 1:
                            wb.ExecuteScriptAsync("putThaModal();", wb.Address, 0);
                            break;
                        case 2:
                            wb.ExecuteScriptAsync("putMemberModal();", wb.Address, 0);
                            break;
                    }
                }
                catch (Exception ex)
                {
                    Log.UserErr("callJsByUserStatus exception.    " + ex.ToString());
                    throw;
                }
            });

            jsTask.Start();
        }

        private void ThreadProcSafeForUpdateLoginStatus()
        {
            mainForm.changeUILoginStatus(userStatus);
        }

        /// <summary>
        /// The field is written before the thread starts, so the new thread reads this value. If
        /// calls come quickly, an earlier thread may already see a later value.
        /// </summary>
        public void SwichLoginStatus(int status)
        {
            userStatus = status;
            updateLoginUIThread = new Thread(ThreadProcSafeForUpdateLoginStatus);
            updateLoginUIThread.Start();
        }

        public int GetUserStatus()
        {
            return userStatus;
        }

        public void SwichToGameCoreSize(Boolean changgeFrameSize)
        {
            Task changeUISize = new Task(() =>
            {
                String locationStr = SettingValue.getInstance().getWindowsLocation(Constants.WINDOW_POSITION_AND_SIZE_HORIZONTAL_GAME_CORE);
                if (!StringHelper.IsNullOrEmpty(locationStr))
                {
                    // The stored text is comma-separated; fields 0 to 3 are parsed as x, y, width
                    // and height with 0 as the fallback, but only when there are at least five
                    // fields.
                    String[] posStr = locationStr.Split(',');
                    int location_x = 0;
                    int location_y = 0;
                    int size_x = 0;
                    int size_y = 0;
                    if (posStr.Length > 4)
                    {
                        location_x = StringHelper.ParseInt(posStr[0], 0);
                        location_y = StringHelper.ParseInt(posStr[1], 0);
                        size_x = StringHelper.ParseInt(posStr[2], 0);
                        size_y = StringHelper.ParseInt(posStr[3], 0);
                    }
                }
            });

            changeUISize.Start();
        }
    }
}
