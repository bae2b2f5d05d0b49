/*
 * Shows a borderless, always-on-top popup that loads a system-message web page into an embedded
 * Chromium browser, placed just under the main form's message icon. ShowWnd shows the form, then
 * positions it and starts LoadPage. The form's Load handler has already set the localized texts,
 * the default size and the loading indicator. LoadPage checks the page address on a background
 * thread, then either adds or reloads the browser, or shows the no-network view with a refresh
 * button. HideWnd hides the form and releases the browser, so the next load builds a new one. The
 * title panel also works as a drag handle, using the mouse-offset and flag fields.
 */
using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using EvlaZo.Common;
using EvlaZo.Properties;

using CefSharp;
using CefSharp.WinForms;

namespace EvlaZo.Main.NewsAndHelp
{
    public partial class FormNewsAndHelpForm : Form
    {
        /// <summary>
        /// Owner form; it anchors the popup's position, gets focus back after show and hide, and is
        /// passed to the ping check and the load handler.
        /// </summary>
        Form_Control mainForm = null;
        /// <summary>
        /// Created on the first successful load and added to ShowPanel. HideWnd sets it back to
        /// null, which makes the next load create a fresh browser instead of calling Load on the
        /// old one.
        /// </summary>
        ChromiumWebBrowser wb = null;
        /// <summary>
        /// Page address with device, product and version query values appended. It is built once in
        /// the constructor, so every load and refresh requests the same URL.
        /// </summary>
        string tempUrl = null;

        /// <summary>
        /// Cursor position inside the title panel at press time, stored negated; adding it to the
        /// screen cursor position gives the form's new top-left corner.
        /// </summary>
        Point mouseOff;
        /// <summary>
        /// True between a left press and its release on the title panel; only then do mouse moves
        /// drag the form.
        /// </summary>
        bool leftFlag;

        public FormNewsAndHelpForm(Form_Control mainForm)
        {
            this.mainForm = mainForm;
            InitializeComponent();
            this.ShowInTaskbar = false;
            this.Owner = mainForm;
            this.TopMost = true;
            tempUrl = AppCenterConstant.tgSysMessage + "?deviceId=" + AppCenterConstant.getDeviceId() + "&productId=" + AppCenterConstant.getProductId() + "&version=" + AppCenterConstant.getTGVersion();
            
            // TitlePanel fills the form but sits behind ShowPanel, so only its uncovered top strip
            // above y = 38 receives these drag events.
            this.TitlePanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FrmMain_MouseDown);
            this.TitlePanel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.FrmMain_MouseMove);
            this.TitlePanel.MouseUp += new System.Windows.Forms.MouseEventHandler(this.FrmMain_MouseUp);
        }

        public void ShowWnd()
        {
            // Show raises Load on first display, and Load resizes the form, so positioning comes
            // after it and uses the final width.
            this.Show();
            moveDialog();
            // Focus goes back to the main form right after showing; the popup stays in front
            // because it is TopMost.
            mainForm.Focus();
            LoadPage();
        }

        public void LoadPage()
        {
            // The reachability check runs on a named background thread so the window is not
            // blocked; IsBackground lets the process exit without waiting for it.
            System.Threading.Thread td = new System.Threading.Thread(() =>
            {
                try
                {
                    // Reachable: after a 500 ms pause, clears the loading and no-network views,
                    // then creates the browser or reloads the existing one.
                    if (NetHelper.IsConnectPing(mainForm, tempUrl))
                    {
                        System.Threading.Thread.Sleep(500);
                        // A pool task queues the control work to
                        // Constants.syncContextTaskScheduler and blocks until it has run. The
                        // controls and wb are therefore changed only through that scheduler, never
                        // directly from this background thread.
                        Task.Factory.StartNew(() =>
                        {
                            Task.Factory.StartNew(() =>
                            {
                                HideLoading();
                                HideNoNetWork();
                                if (wb == null)
                                {
                                    // First load: build the browser for the URL, attach a load
                                    // handler that receives mainForm and the browser, and host it
                                    // in ShowPanel.
                                    wb = WebBrowserHelper.GetWebBrowser(tempUrl);
                                    wb.LoadHandler = new FormNewsAndHelpLoadHandler(mainForm, wb);
                                    ShowPanel.Controls.Add(wb);
                                }
                                else
                                {
                                    wb.Load(tempUrl);
                                }
                            }, new System.Threading.CancellationTokenSource().Token, TaskCreationOptions.None, Constants.syncContextTaskScheduler).Wait();
                        });
                    }
                    else
                    {
                        // Unreachable: replace the loading indicator with the coffee image, the
                        // message and the refresh button, using the same scheduler hand-off.
                        Task.Factory.StartNew(() =>
                        {
                            Task.Factory.StartNew(() =>
                            {
                                HideLoading();
                                ShowNoNetWork();
                            }, new System.Threading.CancellationTokenSource().Token, TaskCreationOptions.None, Constants.syncContextTaskScheduler).Wait();
                        });
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions thrown on this thread, including from the ping, are logged
                    // instead of ending the process.
                    Log.SystemErr("NewsAndHelp - The url is not valid. " + ex.ToString());
                }
            });
            td.Name = "NewsAndHelp-LoadPage";
            td.IsBackground = true;
            td.Start();
        }

        public void HideWnd()
        {
            this.Hide();
            // The browser is released on every hide, so reopening always starts a fresh browser
            // through LoadPage.
            WebBrowserHelper.CloseBrowser(wb);
            wb = null;
            mainForm.TroubleshootDisplayFocus();
        }

        public void moveDialog()
        {
            // Puts the popup's right edge at the icon's left edge and its top at the icon's
            // bottom. The icon's location, relative to panel_TopMenu, is first turned into screen
            // coordinates. Example: icon at screen (900, 40), 30 high, popup 500 wide gives Left
            // 400 and Top 70.
            if (mainForm != null && mainForm.pictureBox_Message != null)
            {
                Point p = mainForm.panel_TopMenu.PointToScreen(mainForm.pictureBox_Message.Location);
                this.Left = p.X - this.Width;
                this.Top = p.Y + mainForm.pictureBox_Message.Height;
            }
        }
        #region 窗体加载及关闭事件
        private void CloseBtn_MouseDown(object sender, MouseEventArgs e)
        {
            HideWnd();
        }

        private void FormNewsAndHelpForm_Load(object sender, EventArgs e)
        {
            // Designer texts are replaced by localized messages before first display.
            this.TitleLabel.Text = PropertiesValue.getMessage("tg.system.message.tip");
            this.LoadingLabel.Text = PropertiesValue.getMessage("tg.app.tip.loading");
            this.NoNetworkLabel.Text = PropertiesValue.getMessage("tg.app.tip.no.network");
            this.RefreshBtn.Text = PropertiesValue.getMessage("tg.app.btn.click.refresh");

            // Resizing must come before ShowLoading, because the indicator is centred from
            // ShowPanel's size, which follows the form through its anchors.
            changeSizeToDefault();
            initBtnStyle();
            HideNoNetWork();
            ShowLoading();
        }
        #endregion

        #region 调整窗体大小

        public void changeSizeToDefault()
        {
            // Width 500 puts the close button at 500 - 21 - 5 = 474, a 5-pixel right margin. The
            // button has no right anchor, so it must be moved by hand after each resize.
            this.Width = 500;
            this.Height = 400;
            CloseBtn.Left = (this.Width - CloseBtn.Width) - 5;
        }

        public void changeSizeToCustom()
        {
            // Same close-button rule as the default size: 700 - 21 - 5 = 674.
            this.Width = 700;
            this.Height = 480;
            CloseBtn.Left = (this.Width - CloseBtn.Width) - 5;
        }
        #endregion

        #region 刷新按钮样式

        private void initBtnStyle()
        {
            RefreshBtn.FlatStyle = FlatStyle.Flat;
            RefreshBtn.FlatAppearance.BorderSize = 0;
            RefreshBtn.BackColor = Color.FromArgb(33, 32, 60);
            // Border colour matches the background, so the flat button shows no outline.
            RefreshBtn.FlatAppearance.BorderColor = RefreshBtn.BackColor;
        }

        #endregion

        #region Loading及NoNetWork

        private void ShowLoading()
        {
            LoadingImage.Visible = true;
            LoadingLabel.Visible = true;

            // Image sits 50 pixels left of centre and 5 above, with the label on its right. For a
            // panel 500 wide, the 48-wide image lands at (500 - 48) / 2 - 50 = 176 and the label
            // at 224.
            LoadingImage.Left = (ShowPanel.Width - LoadingImage.Width) / 2 - 50;
            LoadingImage.Top = (ShowPanel.Height - LoadingImage.Height) / 2 - 5;

            LoadingLabel.Left = LoadingImage.Left + LoadingImage.Width;
            LoadingLabel.Top = LoadingImage.Top + 10;
        }

        private void HideLoading()
        {
            LoadingImage.Visible = false;
            LoadingLabel.Visible = false;
        }

        private void ShowNoNetWork()
        {
            WaitImage.Visible = true;
            NoNetworkLabel.Visible = true;
            RefreshBtn.Visible = true;

            // Stacks the items down the centre: the image 50 pixels above centre, the message
            // right under it, the button 20 pixels below the message.
            WaitImage.Left = (ShowPanel.Width - WaitImage.Width) / 2;
            WaitImage.Top = (ShowPanel.Height - WaitImage.Height) / 2 - 50;

            NoNetworkLabel.Left = (ShowPanel.Width - NoNetworkLabel.Width) / 2;
            NoNetworkLabel.Top = WaitImage.Top + WaitImage.Height;

            RefreshBtn.Left = (ShowPanel.Width - RefreshBtn.Width) / 2;
            RefreshBtn.Top = NoNetworkLabel.Top + NoNetworkLabel.Height + 20;
        }

        private void HideNoNetWork()
        {
            WaitImage.Visible = false;
            NoNetworkLabel.Visible = false;
            RefreshBtn.Visible = false;
        }

        #endregion

        #region 拖动工具条

        private void FrmMain_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // Offset is stored negated so MouseMove can apply it with a single Offset call.
                mouseOff = new Point(-e.X, -e.Y);
                leftFlag = true;
            }
        }

        private void FrmMain_MouseMove(object sender, MouseEventArgs e)
        {
            if (leftFlag)
            {
                // The title panel starts at the form's corner, so panel and form offsets match.
                // Example: pressed at (30, 10), cursor now at screen (400, 300), form moves to
                // (370, 290).
                Point mouseSet = Control.MousePosition;
                mouseSet.Offset(mouseOff.X, mouseOff.Y);
                Location = mouseSet;
            }
        }

        private void FrmMain_MouseUp(object sender, MouseEventArgs e)
        {
            if (leftFlag)
            {
                leftFlag = false;
            }
        }

        #endregion

        private void CloseBtn_MouseEnter(object sender, EventArgs e)
        {
            CloseBtn.Image = Resources.icon_close_window_hover;
        }

        private void CloseBtn_MouseLeave(object sender, EventArgs e)
        {
            CloseBtn.Image = Resources.icon_close_window;
        }

        private void RefreshBtn_MouseDown(object sender, MouseEventArgs e)
        {
            // Reruns the whole check; the no-network view stays up until the new result replaces
            // it.
            LoadPage();
        }

        private void RefreshBtn_MouseEnter(object sender, EventArgs e)
        {
            RefreshBtn.BackgroundImage = Resources.icon_button_bg_hover;
        }

        private void RefreshBtn_MouseLeave(object sender, EventArgs e)
        {
            RefreshBtn.BackgroundImage = Resources.icon_button_bg;
        }
    }
}
