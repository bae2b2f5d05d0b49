/*
 * WPF toast that reports a hotkey lock or unlock for the current app or a named one. It centres
 * itself over the main form's display panel and hides itself after five seconds. ShowWnd(bool)
 * picks the message and widens the window to 400 for unlock messages, then passes the text to
 * ShowWnd(string). That overload shows and positions the window, restarts the timer and gives
 * focus back to the main form. The timer fires off the UI thread, so the hide is sent back through
 * a scheduler captured at construction. The window is hidden rather than closed, so the same
 * instance can be shown again.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using EvlaZo.Common;

namespace EvlaZo.GameHotKey.Update
{
    /// <summary>
    /// GameKeysLockSuccess.xaml 的交互逻辑
    /// </summary>
    public partial class GameKeysLockSuccess : Window
    {
        /// <summary>
        /// FromCurrentSynchronizationContext needs a synchronization context, so the window must be
        /// constructed on the UI thread or this throws InvalidOperationException.
        /// </summary>
        private readonly TaskScheduler _syncContextTaskScheduler = TaskScheduler.FromCurrentSynchronizationContext();
        private Form_Control mainForm = null;
        private System.Timers.Timer hideTimer = null;
        /// <summary>
        /// Interval in milliseconds: 5000 ms is five seconds.
        /// </summary>
        private int timeNum = 5000;
        
        public GameKeysLockSuccess(Form_Control mainForm)
        {
            this.mainForm = mainForm;
            InitializeComponent();
            //隐藏在dock中的图标
            this.ShowInTaskbar = false;
            // Prefer the show dialog as owner while it is visible. Otherwise, mainForm is a
            // WinForms form rather than a WPF Window, so it is attached as the owner through its
            // native handle with WindowInteropHelper.
            if (mainForm.getGameHotKeyShowDlg() != null && mainForm.getGameHotKeyShowDlg().IsVisible)
            {
                this.Owner = mainForm.getGameHotKeyShowDlg();
            }
            else
            {
                new System.Windows.Interop.WindowInteropHelper(this).Owner = mainForm.Handle;
            }
            // This only affects the first placement; moveDialog repositions the window over the
            // display panel after each Show.
            this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
        }

        public void ShowWnd(bool isLocked)
        {
            // Without a KeysLock, nothing is shown at all.
            if (mainForm.KeysLock == null)
            {
                return;
            }
            string appName = mainForm.KeysLock.getGameHotkeyLockedAppName();

            string str = "";
            // With no app name the generic "current" message is used. Otherwise the message is a
            // format string that takes appName as argument 0.
            if (StringHelper.IsNullOrEmpty(appName))
            {
                if (isLocked)
                {
                    str = PropertiesValue.getMessage("tg.setting.item.shortcut.shotkey.lock.current.success.tip");
                }
                else
                {
                    Width = 400;
                    str = PropertiesValue.getMessage("tg.setting.item.shortcut.shotkey.unlock.current.success.tip");
                }
            }
            else {
                if (isLocked)
                {
                    str = String.Format(PropertiesValue.getMessage("tg.setting.item.shortcut.shotkey.lock.success.tip"), appName);
                }
                else
                {
                    Width = 400;
                    str = String.Format(PropertiesValue.getMessage("tg.setting.item.shortcut.shotkey.unlock.success.tip"), appName);
                }
            }
            ShowWnd(str);
        }

        public void ShowWnd(String msg)
        {
            // A null or empty msg keeps the previous label text.
            if (!StringHelper.IsNullOrEmpty(msg))
            {
                showLabel.Text = msg;
                showLabel.ToolTip = showLabel.Text;
            }
            this.Show();
            moveDialog();
            // Each call closes the old timer and starts a new one, so showing again restarts the
            // five-second countdown.
            initTimer();
            mainForm.Focus();
        }

        public void HideWnd()
        {
            Hide();
        }

        public void moveDialog()
        {
            if (mainForm != null && mainForm.getPanelDisplay() != null)
            {
                // The width is clamped to the panel width, and then the window is centred. Left is
                // form X + panel left + (panel width − window width) / 2, with each form value
                // first passed through SwitchDpiXForForm. For example, 100 + 10 + (800 − 400) / 2
                // = 310. Top adds TG_TOP_TITLE_H to the vertical centring.
                if (Width > mainForm.SwitchDpiXForForm(mainForm.getPanelDisplay().Width))
                {
                    Width = mainForm.SwitchDpiXForForm(mainForm.getPanelDisplay().Width);
                }
                this.Left = mainForm.SwitchDpiXForForm(mainForm.Location.X) + mainForm.SwitchDpiXForForm(mainForm.getPanelDisplay().Left) + (mainForm.SwitchDpiXForForm(mainForm.getPanelDisplay().Width) - this.Width) / 2;
                this.Top = (int)(mainForm.SwitchDpiYForForm(mainForm.Location.Y) + Constants.TG_TOP_TITLE_H + (mainForm.SwitchDpiYForForm(mainForm.getPanelDisplay().Height) - this.Height) / 2);
            }
        }


        private void DownLoadTipWnd_Loaded(object sender, RoutedEventArgs e)
        {

        }

        private void initTimer()
        {
            // Closing the previous timer first keeps only one pending hide.
            if (hideTimer != null)
            {
                hideTimer.Close();
                hideTimer = null;
            }
            hideTimer = new System.Timers.Timer();
            hideTimer.Enabled = true;
            hideTimer.Interval = timeNum;
            // The timer repeats by default, so doHideTimerRun closes it after the first tick.
            hideTimer.Elapsed += doHideTimerRun;
            hideTimer.Start();
        }

        private void doHideTimerRun(Object source, System.Timers.ElapsedEventArgs e)
        {
            // The outer task waits on a pool thread while HideWnd runs on the UI scheduler. The
            // timer's callback returns at once and closes the timer without waiting for the hide.
            Task.Factory.StartNew(() =>
            {
                Task.Factory.StartNew(() => HideWnd(), new System.Threading.CancellationTokenSource().Token, TaskCreationOptions.None, _syncContextTaskScheduler).Wait();
            });
            hideTimer.Close();
        }
    }
}
