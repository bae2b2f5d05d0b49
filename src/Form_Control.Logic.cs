/*
 * Handles the runtime behaviour of the control window that mirrors a connected phone. It sends
 * pointer visibility to the phone, reacts to the phone locking and unlocking its screen, shows a
 * no-network panel, creates per-device folders, fits the form and display panel to the phone's
 * aspect ratio and keeps the normal window rectangle in an ini file. It also routes keys and mouse
 * input to key mapping and the mouse handler, and shuts everything down on exit. IsScreenLocked
 * pairs the lock and unlock callbacks, and isExitApp makes teardown run once. Several UI updates
 * use a nested task: an outer pool task starts an inner task on Constants.syncContextTaskScheduler
 * and waits for it, so the caller does not block.
 */
using System;
using System.Windows.Forms;
using EvlaZo.PublicComponents;
using EvlaZo.Setting;
using EvlaZo.Common;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using System.Net.NetworkInformation;
using System.IO;
using CefSharp;
using System.Drawing.Imaging;
using EvlaZo.Dailog.Notice;

namespace EvlaZo
{
    //所有逻辑组件
    public partial class Form_Control : Form
    {
        #region 设置显隐鼠标
        // Mirrors the pointer state last sent to the phone.
        private bool mousePointerIsSendPoint = false;

        /// <summary>
        /// Acts only when a connection pointer exists, the display panel is visible and isSetShow
        /// is true. It then sends isNeedShow to the phone and records it in
        /// mousePointerIsSendPoint. The closing log line runs whether or not anything was sent.
        /// </summary>
        public void setShowOrHideMouseOnMobile(bool isSetShow, bool isNeedShow)
        {
            if (getConnectionLogic() != null && getConnectionLogic().getConnectPtr() != null && getPanelDisplay().Visible && isSetShow)
            {
                try
                {
                    if (isNeedShow)
                    {
                        getConnectionLogic().getConnectPtr().ctr_set_mouse_show(true);
                        mousePointerIsSendPoint = true;
                    }
                    else
                    {
                        getConnectionLogic().getConnectPtr().ctr_set_mouse_show(false);
                        mousePointerIsSendPoint = false;
                    }
                    // The hotkey overlay is a WPF window, so its change is posted through its
                    // Dispatcher. A background thread does the posting, so the caller never waits
                    // and the thread cannot keep the process alive.
                    new System.Threading.Thread(() =>
                        {
                            if (getGameHotKeyShowDlg() != null)
                            {
                                getGameHotKeyShowDlg().Dispatcher.BeginInvoke(new Action(delegate { getGameHotKeyShowDlg().ChangeShowMobileMouse(isNeedShow); }), null);
                            }
                        }) { IsBackground = true
                    }.Start();
                }
                catch (Exception e){
                    // If the send throws, mousePointerIsSendPoint keeps its previous value, so the
                    // following log shows the last state that was actually recorded.
                    Log.SystemErr("setShowOrHideMouseOnMobile err=" + e.Message);
                }
                Log.SystemInfo("Whether to send computer mouse coordinates to phone:" + mousePointerIsSendPoint.ToString());
            }
            Log.SystemInfo("Is Set/Need Show Mouse On Mobile:[***Is Set=" + isSetShow.ToString() + "][***Is Need=" + isNeedShow.ToString() + "]");
        }
        #endregion 

        #region 锁屏
        public void CallbackScreenLocked()
        {
            // A lock from a disconnected device is ignored, and so is a second lock before an
            // unlock. This keeps each lock paired with exactly one unlock.
            if (!IsDeviceConnected())
            {
                Log.SystemWarning("Locked failed, The Device is not connected.");
                return; 
            }

            if (IsScreenLocked)
            {
                Log.SystemWarning("The screen is locked and no repeating is allowed.");
                return; 
            }

            // The flag is set before the minimized or game-center return, so the later unlock
            // still passes its IsScreenLocked check and restores the control mode.
            IsScreenLocked = true;
            Log.SystemInfo("-------------------ScreenLocked-------------");
            if (WindowState == FormWindowState.Minimized || IsGameCore())
            {
                return;
            }

            // The outer task keeps this callback from blocking. The inner task does the window
            // work on Constants.syncContextTaskScheduler, and the outer task waits for it.
            Task.Factory.StartNew(() =>
            {
                Task.Factory.StartNew(() =>
                {
                    ShowSleepImage();

                    // Visible overlays are cleared so that none remain over the sleep image: the
                    // hotkey grid is hidden, the drag dialog closed and the buy window closed.
                    if (getGameHotKeyShowDlg() != null && getGameHotKeyShowDlg().IsVisible)//窗口是否可视
                        {
                            getGameHotKeyShowDlg().ShowGridHideOrShow(false);
                        }

                    if (getGameHotKeyDragDlg() != null && getGameHotKeyDragDlg().IsVisible)//窗口是否可视
                    {
                        getGameHotKeyDragDlg().directClose();
                    }

                    if (getGameHotKeyShowDlg() != null && getGameHotKeyShowDlg().ThaBuyWnd != null && getGameHotKeyShowDlg().ThaBuyWnd.IsVisible)//窗口购买三选一购买券是否可视
                    {
                        getGameHotKeyShowDlg().ThaBuyWnd.CloseWnd();
                    }

                    // Runs only when a control mode exists. startControlMode is called without a
                    // package name, pending phone clicks are reset with the reason
                    // "device-ScreenLocked", and mapped keys are disabled until unlock.
                    if (getGameControlMode() != null)
                    {
                        startControlMode(null, true, false);
                        getGameControlMode().resetMobileClickState("device-ScreenLocked");
                        getGameControlMode().setKeyEnabled(false);
                    }
                },
                new System.Threading.CancellationTokenSource().Token, TaskCreationOptions.None, Constants.syncContextTaskScheduler).Wait();
            });
        }

        public void CallbackScreenUnlocked()
        {
            // Mirrors the lock callback and proceeds only when a lock is outstanding. A duplicate
            // unlock is logged and dropped.
            if (!IsDeviceConnected())
            {
                Log.SystemWarning("Unlocked failed, The Device is not connected.");
                return;
            }
            if (!IsScreenLocked)
            {
                Log.SystemWarning("The screen is unlocked and no repeating is allowed.");
                return;
            }

            IsScreenLocked = false;
            Log.SystemInfo("-------------------ScreenUnlocked-------------");
            Task.Factory.StartNew(() =>
            {
                Task.Factory.StartNew(() =>
                {
                    HideSleepImage();
                     // Restarting the control mode runs on its own named background thread, so the
                     // scheduler task only hides the sleep image and returns.
                     new System.Threading.Thread(() => {
                        // While the game hotkeys are locked to an app, that app's package is
                        // restored at once. Otherwise the thread waits 3000 ms and uses the
                        // current app's package. In both cases the stored package name is cleared
                        // before startControlMode is called with the new one.
                        if(KeysLock != null && KeysLock.IsGameHotkeyLocked){
                            getGameControlMode().setPackName(null);
                            startControlMode(keysLock.getLockedAppObject().getPackName(), true, true);
                        }
                        else{
                            System.Threading.Thread.Sleep(3000);
                            getGameControlMode().setPackName(null);
                            startControlMode(getCurrentAppObject().getPackName(), true, true); 
                        }
                    }) { Name = "CallbackScreenUnlocked", IsBackground = true }.Start();
                },
                new System.Threading.CancellationTokenSource().Token, TaskCreationOptions.None, Constants.syncContextTaskScheduler).Wait();
            });
        }

        #endregion

        #region 网络监测
        public void ShowNoNetWorkPanel()
        {
            Task.Factory.StartNew(() =>
            {
                Task.Factory.StartNew(() =>
                {
                    // The 100×100 wait image is centred and raised 50 px, the label sits 30 px
                    // below the image and the button 20 px below the label. Example: with an
                    // 800×600 game center, the image is at (350, 200), the label top is 330 and
                    // the button top is 330 plus the label height plus 20.
                    WaitImage.Left = (this.gameCenter.Width - 100) / 2;
                    WaitImage.Top = (this.gameCenter.Height - 100) / 2 - 50;
                    NoNetworkLabel.Left = (this.gameCenter.Width - NoNetworkLabel.Width) / 2;
                    NoNetworkLabel.Top = WaitImage.Top + 100 + 30;
                    RefreshBtn.Left = (this.gameCenter.Width - RefreshBtn.Width) / 2;
                    RefreshBtn.Top = NoNetworkLabel.Top + NoNetworkLabel.Height + 20;
                    NoNetworkPanel.Visible = true;
                    // The web user handler is told the network is unreachable as well as the panel
                    // being shown.
                    if (getWebUserHandler() != null)
                    {
                        getWebUserHandler().doNetUnconnectable();
                    }
                },
                new CancellationTokenSource().Token, TaskCreationOptions.None, Constants.syncContextTaskScheduler).Wait();
            });
        }

        public void HideNoNetWorkPanel()
        {
            Task.Factory.StartNew(() =>
            {
                Task.Factory.StartNew(() =>
                {
                    NoNetworkPanel.Visible = false;
                },
                new CancellationTokenSource().Token, TaskCreationOptions.None, Constants.syncContextTaskScheduler).Wait();
            });
        }

        private void RefreshBtn_MouseDown(object sender, MouseEventArgs e)
        {
            // Reloads the app center page. HideNoNetWorkPanel is the public way to dismiss the
            // panel afterwards.
            GetAppCenterWebBrowser().LoadPage(true);
        }

        private void RefreshBtn_MouseEnter(object sender, EventArgs e)
        {
            RefreshBtn.BackgroundImage = EvlaZo.Properties.Resources.icon_button_bg_hover;
        }

        private void RefreshBtn_MouseLeave(object sender, EventArgs e)
        {
            RefreshBtn.BackgroundImage = EvlaZo.Properties.Resources.icon_button_bg;
        }
        #endregion

        #region 创建手机应用安装目录
        public void InitMobileInfoFloder(string Imei)
        {
            // Three directories are created in order: the base mobile-info folder, a folder for
            // this device, and the device's icon folder. The device folder path is the base
            // constant plus Imei with no separator added.
            if (!System.IO.Directory.Exists(Common.Constants.TG_MOBILEINFO_PATH))
            {
                System.IO.Directory.CreateDirectory(Common.Constants.TG_MOBILEINFO_PATH);
            }
            string path = Common.Constants.TG_MOBILEINFO_PATH + Imei;
            if (!System.IO.Directory.Exists(path))
            {
                System.IO.Directory.CreateDirectory(path);
            }
            string MobileIconPath = string.Format(Common.Constants.MOBILE_ICON_DIR_LOCATION, Imei);
            if (!System.IO.Directory.Exists(MobileIconPath))
            {
                System.IO.Directory.CreateDirectory(MobileIconPath);
            }

            //保证处于连接状态下 然后获取手机端目录列表
            if (IsDeviceConnected())
            {
                // Only while connected: if the device's directory-list file already exists,
                // KeysLock reloads its app data, then the phone's app folder is downloaded into
                // the device folder.
                string dirMobile = string.Format(Constants.MOBILE_DIR_LOCATION, Imei);
                if (System.IO.File.Exists(dirMobile) && KeysLock != null)
                {
                    KeysLock.initAppsFrop();
                }
                getConnectionLogic().ConnectApiPtr.ctr_download_app_folder(path); 
            }
        }
        #endregion

        #region 窗口大小
        public Panel getPanelDisplay()
        {
            return panel_Display;
        }

        /// <summary>
        /// Full screen or maximised: the phone picture keeps its ratio and is centred in the
        /// display area (the same fit for both).
        /// </summary>
        private void ProrataCalculateDisplayPanelRect(bool fullScreen)
        {
            // Ratio is width over height. The fit tries the full width first and falls back to the
            // full height. Example: a 1920×1080 area with Ratio 0.5 gives h = 3840, which is too
            // tall, so h = 1080 and w = 540. The bounds become (690, 0, 540, 1080).
            Size area = tab_Display.DisplayRectangle.Size;
            int w = area.Width;
            int h = (int)(w / Ratio);
            if (h > area.Height)
            {
                h = area.Height;
                w = (int)(h * Ratio);
            }
            panel_Display.Bounds = new Rectangle((area.Width - w) / 2, (area.Height - h) / 2, w, h);
        }

        /// <summary>
        /// Normal window: the form is already sized to the picture, so the picture fills the
        /// display area.
        /// </summary>
        private void DirectCalculateDisplayPanelRect()
        {
            // No ratio fitting happens here. CalculateControlFormRect has already given the form
            // an outer size whose display area matches the phone ratio.
            panel_Display.Bounds = new Rectangle(Point.Empty, tab_Display.DisplayRectangle.Size);
        }

        /// <summary>
        /// Sizes the form so the picture keeps the phone ratio within maxW x maxH; the top bar,
        /// the right panel and the tab border are added around it. isMoveTop puts the form at
        /// the top of the working area, for a form as high as the working area.
        /// </summary>
        private void CalculateControlFormRect(double ratio, int maxW, int maxH, bool isSetSize, bool isMoveTop)
        {
            // extraW and extraH are everything the form adds around the display area. Only the
            // remainder is fitted to the ratio.
            int extraW = Width - tab_Display.DisplayRectangle.Width;
            int extraH = Height - tab_Display.DisplayRectangle.Height;
            // Height-first fit, shrinking to the width limit when needed. Example: ratio 0.5, maxW
            // 1920, maxH 1040, extraW 300 and extraH 60 give h = 980 and w = 490, so the size is
            // 790×1040. A ratio of 16/9 with maxW 1280 gives w = 1742, which exceeds 980, so w =
            // 980, h = 551 and the size is 1280×611.
            int h = maxH - extraH;
            int w = (int)(h * ratio);
            if (w > maxW - extraW)
            {
                w = maxW - extraW;
                h = (int)(w / ratio);
            }
            if (isSetSize)
            {
                Size = new Size(w + extraW, h + extraH);
            }
            if (isMoveTop)
            {
                Location = new Point(Location.X, Screen.PrimaryScreen.WorkingArea.Top);
            }
        }

        /// <summary>
        /// The normal window rectangle saved for the orientation (landscape when ratio is above
        /// 1); the values passed in stay when nothing is saved.
        /// </summary>
        private void GetSizeFromIniFile(double ratio, ref int x, ref int y, ref int w, ref int h)
        {
            // The section is chosen by the same Ratio > 1 rule that SaveSizeToIniFile uses, so a
            // landscape rectangle is only ever read back for landscape. Each ReadIni takes the
            // incoming value as its default.
            string section = ratio > 1 ? "WINDOW_LANDSCAPE" : "WINDOW_PORTRAIT";
            x = EvlaZo.Main.IniConfig.IniConfig.ReadIni(section, "X", x, DstIniFilePath);
            y = EvlaZo.Main.IniConfig.IniConfig.ReadIni(section, "Y", y, DstIniFilePath);
            w = EvlaZo.Main.IniConfig.IniConfig.ReadIni(section, "W", w, DstIniFilePath);
            h = EvlaZo.Main.IniConfig.IniConfig.ReadIni(section, "H", h, DstIniFilePath);
        }

        private void SaveSizeToIniFile()
        {
            // Only a normal, windowed, non-game-center geometry is stored. Otherwise a
            // full-screen, maximised or minimized size would replace the user's window rectangle.
            if (FullScreen || MaximizationMode || IsGameCore() || WindowState != FormWindowState.Normal)
            {
                return;
            }
            string section = Ratio > 1 ? "WINDOW_LANDSCAPE" : "WINDOW_PORTRAIT";
            EvlaZo.Main.IniConfig.IniConfig.WriteIni(section, "X", Location.X, DstIniFilePath);
            EvlaZo.Main.IniConfig.IniConfig.WriteIni(section, "Y", Location.Y, DstIniFilePath);
            EvlaZo.Main.IniConfig.IniConfig.WriteIni(section, "W", Width, DstIniFilePath);
            EvlaZo.Main.IniConfig.IniConfig.WriteIni(section, "H", Height, DstIniFilePath);
        }

        private void Form_Control_Move(object sender, EventArgs e)
        {
            // Moving or resizing the form drags the hotkey overlay and all pop-up windows along
            // with it.
            syncHandleKeyShowDlg();
            doHandlerForAllPopWndMove();
        }

        private void Form_Control_Resize(object sender, EventArgs e)
        {
            syncHandleKeyShowDlg();
            doHandlerForAllPopWndMove();
        }

        // The top bar is the title bar of this borderless window: Windows drags the form from it,
        // as in Form_Setting.Move_Window. A maximised form stays put, as with the overlay's drag.
        private void panel_top_MouseDown(object sender, MouseEventArgs e)
        {
            if (!MaximizationMode)
            {
                // Mouse capture taken by the mouse-down is released before the message is sent, so
                // the window move that Windows starts gets the mouse.
                Form_Setting.ReleaseCapture();
                Form_Setting.SendMessage(Handle, 0x112, 0xf012, 0);
            }
        }

        private void button_Minimize_Click(object sender, EventArgs e)
        {
            WindowState = FormWindowState.Minimized;
        }

        private void button_Close_Click(object sender, EventArgs e)
        {
            Close();
        }
        #endregion

        #region 键盘与鼠标
        /// <summary>
        /// Keys go to key mapping first (KeyPreview); a key it takes goes no further. Keys that no
        /// focused control takes stop in ProcessDialogKey, which passes them here.
        /// </summary>
        private void Form_Control_KeyDown(object sender, KeyEventArgs e)
        {
            // The input tab's shortcut (default Ctrl+Alt+F9) locks / frees the cursor in the window.
            if (!isStartSigmaInput() && (e.Control ? "Ctrl" : "") == SettingForShortcut.getMouseLockInWinFuncKeyCtrlStr()
                && (e.Alt ? "Alt" : "") == SettingForShortcut.getMouseLockInWinFuncKeyAltStr()
                && KeyCodeMap.getKey(e.KeyValue) == SettingForShortcut.getMouseLockInWinFuncKeyStr())
            {
                SettingForShortcut.doMouseLockHandler(this);
                e.Handled = true;
                return;
            }
            // handlerHotKey returns true when it consumed the press. Only then is the key marked
            // handled.
            if (!isStartSigmaInput() && getGameControlMode() != null
                && getGameControlMode().getGameHotKeyHandler().handlerHotKey(GameHotkeyConstant.NATIVE_KEY_PRESSED, e.KeyValue))
            {
                e.Handled = true;
            }
        }

        private void Form_Control_KeyUp(object sender, KeyEventArgs e)
        {
            // Escape in full screen leaves full screen and is not passed to key mapping. In every
            // other case the release goes to the hotkey handler like the press did.
            if (e.KeyCode == Keys.Escape && FullScreen)
            {
                ExitFullScreenMode();
            }
            else if (!isStartSigmaInput() && getGameControlMode() != null
                && getGameControlMode().getGameHotKeyHandler().handlerHotKey(GameHotkeyConstant.NATIVE_KEY_RELEASED, e.KeyValue))
            {
                e.Handled = true;
            }
        }

        private void panel_Display_MouseDown(object sender, MouseEventArgs e)
        {
            getFormMouseHandler().doMouseDownHandler(e, e.X, e.Y);
        }

        private void panel_Display_MouseUp(object sender, MouseEventArgs e)
        {
            getFormMouseHandler().doMouseUpHandler(e, e.X, e.Y);
        }

        private void panel_Display_MouseMove(object sender, MouseEventArgs e)
        {
            // Panel pixels are scaled to phone pixels, multiplying before dividing so integer
            // division loses less. Example: a 540-wide panel, a 1080-wide phone and e.X = 270 give
            // 540. The flags say whether the pointer left the panel (possible during a captured
            // drag) and whether any button is held.
            getFormMouseHandler().doMouseMoveHandler(e, e.X, e.Y);
            // The phone's pointer (show-mouse setting) follows the PC mouse, in phone pixels.
            if (IsDeviceConnected())
                handleDeviceFloatingMouseEvent(new Point(e.X * getConnectionLogic().deviceInfo.DevWidth / panel_Display.Width,
                    e.Y * getConnectionLogic().deviceInfo.DevHeight / panel_Display.Height),
                    !panel_Display.ClientRectangle.Contains(e.Location), e.Button != MouseButtons.None);
        }

        private void panel_Display_MouseWheel(object sender, MouseEventArgs e)
        {
            getFormMouseHandler().handleMouseEventWheel(e.Delta);
        }
        #endregion

        #region 退出
        private bool isExitApp = false;

        /// <summary>
        /// Frees what the program started, then ends it. Called by FormClosing and by the UDP
        /// "exit" message on the listener thread, which ClearResource aborts, so the work is done
        /// on the UI thread, once.
        /// </summary>
        public void ExitApp()
        {
            // Calls from another thread are posted to the UI thread. The isExitApp flag then makes
            // later calls return, including the FormClosing that Application.Exit raises.
            if (InvokeRequired)
            {
                BeginInvoke(new Action(ExitApp));
                return;
            }
            if (isExitApp)
            {
                return;
            }
            isExitApp = true;
            Log.UserInfo("Exit the application.");
            // The window rectangle is saved first, while the form is still in its normal state.
            SaveSizeToIniFile();
            HideESCTip();
            if (initialization != null)
            {
                // Teardown order: resources, the UDP socket, the phone connection, the hotkey
                // timer, then the app center browser. CefSharp is shut down only after its browser
                // is closed, and Application.Exit comes last.
                initialization.ClearResource();
            }
            EvlaZo.BackgroundListener.BackgroundRunnableListener.closeDatagramSocket();
            if (getConnectionLogic() != null)
            {
                getConnectionLogic().StopConnect();
            }
            if (getGameControlMode() != null)
            {
                getGameControlMode().getGameHotKeyHandler().closeTimer();
            }
            if (GetAppCenterWebBrowser() != null)
            {
                WebBrowserHelper.CloseBrowser(GetAppCenterWebBrowser().GetWebBrowser());
            }
            WebBrowserHelper.CloseCefSharp();
            Application.Exit();
        }

        private void Form_Control_FormClosing(object sender, FormClosingEventArgs e)
        {
            ExitApp();
        }
        #endregion

        #region DPI
        public double DpiRatio_X
        {
            get
            {
                return m_dpiRatio_X;
            }
        }
        public double DpiRatio_Y
        {
            get
            {
                return m_dpiRatio_Y;
            }
        }

        /// <summary>
        /// Divides by the DPI ratio. Example: 150 at a ratio of 1.5 gives 100. The ForWpf variants
        /// multiply instead, so 100 becomes 150. The catch path returns val unchanged.
        /// </summary>
        public double SwitchDpiXForForm(int val)
        {
            try
            {
                return val / DpiRatio_X;
            }
            catch (System.Exception)
            {
            }
            return val;
        }

        public double SwitchDpiYForForm(int val)
        {
            try
            {
                return val / DpiRatio_Y;
            }
            catch (System.Exception)
            {
            }
            return val;
        }

        public double SwitchDpiXForWpf(int val)
        {
            try
            {
                return val * DpiRatio_X;
            }
            catch (System.Exception)
            {
            }
            return val;
        }

        public double SwitchDpiYForWpf(int val)
        {
            try
            {
                return val * DpiRatio_Y;
            }
            catch (System.Exception)
            {
            }
            return val;
        }
        #endregion

        private void SleepImage_Click(object sender, EventArgs e)
        {
            if (IsDeviceConnected())
            {
                // Clicking the sleep image wakes the phone, but only while a device is connected.
                getConnectionLogic().ConnectApiPtr.ctr_wakeup(0);
            }
        }

        private void SleepImage_MouseEnter(object sender, EventArgs e)
        {
            SleepImage.Image = EvlaZo.Properties.Resources.icon_sleep_hover;
        }

        private void pictureBox_ConnectLoading_Click(object sender, EventArgs e)
        {

        }

        private void SleepImage_MouseLeave(object sender, EventArgs e)
        {
            SleepImage.Image = EvlaZo.Properties.Resources.icon_sleep;
        }

        #region 设置手机黑屏
        private void HideSleepImage()
        {
            if (SleepImage != null && SleepImage.Visible)
            {
                SleepImage.Visible = false;
            } 
        }
        private void ShowSleepImage()
        {
            if (SleepImage != null)
            {
                SleepImage.Visible = true;
            } 
        }
        public EvlaZo.Main.NewsAndHelp.FormNewsAndHelpHandler NewsAndHelpHandler
        {
            get { return newsAndHelpHandler; }
            set { newsAndHelpHandler = value; }
        }

        private void tab_Display_SelectedIndexChanged(object sender, EventArgs e)
        {
            var cur = (TabControl)sender;
            // isGameCore records whether the game-center tab is now selected, and the newly
            // selected page is given focus.
            isGameCore = cur.SelectedTab == tabPage_GameCenter;
            cur.TabPages[cur.SelectedIndex].Focus();
        }

        public override System.Drawing.Rectangle DisplayRectangle
        {
            get
            {
                System.Drawing.Rectangle rect = base.DisplayRectangle;
                // Widens the base display area by 2 px to the left and 1 px downward. Example: (0,
                // 0, 800, 600) becomes (-2, 0, 802, 601).
                return new System.Drawing.Rectangle(rect.Left - 2, rect.Top, rect.Width + 2, rect.Height + 1 );
            }
        }

        private void tab_Display_DrawItem(object sender, DrawItemEventArgs e)
        {
           
        }

        /// <summary>
        /// Shared by the lock and unlock callbacks, which each check it and flip it.
        /// </summary>
        private bool isScreenLocked = false;

        public bool IsScreenLocked
        {
            get { return isScreenLocked; }
            set { isScreenLocked = value; }
        }
        #endregion

        private void pictureBox_SwitchConnectMode_Click(object sender, EventArgs e)
        {
           
        }

        private void button_SwitchConnectMode_Click(object sender, EventArgs e)
        {
           
        }

        #region 
        private NotNetTipDialog m_notNetTipDialog = null;//无网络提示

        public void ShowNoNetWorkMessageBox(String text)
        {
            // Nothing is shown unless the dialog already exists. The text is posted through the
            // dialog's Dispatcher from a new thread.
            if (m_notNetTipDialog != null)
            {
                new System.Threading.Thread(() =>
                {
                    m_notNetTipDialog.Dispatcher.BeginInvoke(new Action(delegate { m_notNetTipDialog.SetTextAndShowMessageWindow(text); }), null);
                }).Start();
            }
        }
        #endregion

        #region 统计
        public void ApkInstallInegral(String PackName)
        {
            // Install points are recorded only for a logged-in account; an empty account name
            // records nothing.
            String username = getWebUserHandler().getAccount();
            if (!Common.StringHelper.IsNullOrEmpty(username))
            {
                Statistics.Model.IntegralBean bean = new Statistics.Model.IntegralBean();
                bean.username = username;
                EvlaZo.Statistics.StatisticsOperation.getInstance().addInstallInegral(bean);
            }
        }
        #endregion
        #region RecommendGPU
        public string GetGUPName() 
        {
            return GPU;
        }

        public string GPU_TYPE
        {
            get { return GPU; }
        }

        // The PC decodes AVC in hardware.
        public bool SupportAVC
        {
            get { return supportAVC; }
        }

        // The smart-key plugin (OpenCV) could not be loaded.
        public static bool IsLoadSmartPluginFailed()
        {
            return loadSmartPluginFailed;
        }
        #endregion

        #region 登录状态
        /// <summary>
        /// 0 not logged in, 1 logged in, 2 VIP. Called from a worker thread.
        /// </summary>
        public void changeUILoginStatus(int status)
        {
            // Invoke is synchronous, so the worker thread waits until the icon has changed. Any
            // status other than 1 or 2, including 0, shows the not-logged-in icon.
            if (InvokeRequired)
            {
                Invoke(new UpdateUILoginStatusCallback(changeUILoginStatus), status);
                return;
            }
            switch (status)
            {
                case 1:
                    pictureBox_Login.Image = EvlaZo.Properties.Resources.icon_logined;
                    break;
                case 2:
                    pictureBox_Login.Image = EvlaZo.Properties.Resources.icon_vip_crown;
                    break;
                default:
                    pictureBox_Login.Image = EvlaZo.Properties.Resources.icon_unlogin;
                    break;
            }
        }
        #endregion

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // The designer's component container is disposed only on an explicit Dispose, not from
            // a finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
