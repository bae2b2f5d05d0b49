/*
 * WPF toast for the mouse lock-in-window state. It is positioned over the main form's display
 * panel like the other toasts. When locking, it builds the unlock shortcut from the Ctrl, Alt and
 * function key settings and formats it into the caller's text; when unlocking, it shows the text
 * as given at width 400. After five seconds the timer closes the window, not just hides it, and
 * then calls mainForm.TroubleshootDisplayFocus. A closed WPF Window cannot be shown again, so each
 * display needs a new instance.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

using EvlaZo.Common;
using EvlaZo.Setting;
using Timer = System.Timers.Timer;
namespace EvlaZo.GameHotKey.Update
{
    /// <summary>
    /// GameMouseLockInWinSuccess.xaml 的交互逻辑
    /// </summary>
    public partial class GameMouseLockInWinSuccess : Window
    {
        private readonly TaskScheduler _syncContextTaskScheduler = TaskScheduler.FromCurrentSynchronizationContext();
        private Form_Control mainForm = null;
        private Timer hideTimer = null;
        private int timeNum = 5000;
        public GameMouseLockInWinSuccess(Form_Control mainForm)
        {
            this.mainForm = mainForm;
            InitializeComponent();
            //隐藏在dock中的图标
            this.ShowInTaskbar = false;
            // Owner preference is the drag dialog while it is visible, then the show dialog
            // whether or not it is visible, and finally mainForm's native handle.
            if (mainForm.getGameHotKeyDragDlg() != null && mainForm.getGameHotKeyDragDlg().IsVisible)
            {
                this.Owner = mainForm.getGameHotKeyDragDlg();
            }
            else if (mainForm.getGameHotKeyShowDlg() != null)
            {
                this.Owner = mainForm.getGameHotKeyShowDlg();
            }
            else
            {
                new System.Windows.Interop.WindowInteropHelper(this).Owner = mainForm.Handle;
            }
            this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
        }

        public void ShowWnd(bool isLocked,string text)
        {
            if (isLocked)
            {
                string ctrl = SettingForShortcut.getMouseLockInWinFuncKeyCtrlStr();
                string alt = SettingForShortcut.getMouseLockInWinFuncKeyAltStr();
                string funckey = SettingForShortcut.getMouseLockInWinFuncKeyStr();
                string funcKeyStr = "";

                // Empty modifiers are skipped, so no stray "+" appears. For example, "Ctrl", ""
                // and "F1" give "Ctrl+F1", and with Alt set as well the result is "Ctrl+Alt+F1".
                if (!StringHelper.IsNullOrEmpty(ctrl))
                {
                    funcKeyStr = funcKeyStr + ctrl + "+";
                }
                if (!StringHelper.IsNullOrEmpty(alt))
                {
                    funcKeyStr = funcKeyStr + alt + "+";
                }
                funcKeyStr = funcKeyStr + funckey;

                // text must contain the placeholder {0} for the shortcut. A null text makes
                // string.Format throw ArgumentNullException.
                string unlockMouseText = string.Format(text, funcKeyStr);
                if (!StringHelper.IsNullOrEmpty(unlockMouseText))
                {
                    showLabel.Text = unlockMouseText;
                    showLabel.ToolTip = showLabel.Text;
                }
            }
            else
            {
                Width = 400;
                // The unlock path sets the label directly, even when text is empty.
                showLabel.Text = text;
                showLabel.ToolTip = showLabel.Text;
            }
            this.Show();
            moveDialog();
            initTimer();
            mainForm.Focus();
        }

        public void CloseWnd()
        {
            // Close disposes the window, so any later ShowWnd call on this instance fails.
            Close();
            mainForm.TroubleshootDisplayFocus();
        }

        public void moveDialog()
        {
            if (mainForm != null && mainForm.getPanelDisplay() != null)
            {
                if (Width > mainForm.SwitchDpiXForForm(mainForm.getPanelDisplay().Width))
                {
                    Width = mainForm.SwitchDpiXForForm(mainForm.getPanelDisplay().Width);
                }
                this.Left = mainForm.SwitchDpiXForForm(mainForm.Location.X) + mainForm.SwitchDpiXForForm(mainForm.getPanelDisplay().Left) + (mainForm.SwitchDpiXForForm(mainForm.getPanelDisplay().Width) - this.Width) / 2;
                this.Top = (int)(mainForm.SwitchDpiYForForm(mainForm.Location.Y) + Constants.TG_TOP_TITLE_H + (mainForm.SwitchDpiYForForm(mainForm.getPanelDisplay().Height) - this.Height) / 2);
            }
        }

        private void GameMouseLockInWinSuccess_Loaded(object sender, RoutedEventArgs e)
        {

        }

        private void initTimer()
        {
            CloseTimer();
            hideTimer = new Timer();
            hideTimer.Enabled = true;
            hideTimer.Interval = timeNum;
            hideTimer.Elapsed += doHideTimerRun;
            hideTimer.Start();
        }

        /// <summary>
        /// Public so that callers can cancel a pending auto-close before it fires.
        /// </summary>
        public void CloseTimer()
        {
            if (hideTimer != null)
            {
                hideTimer.Close();
                hideTimer = null;
            }
        }

        private void doHideTimerRun(Object source, System.Timers.ElapsedEventArgs e)
        {
            Task.Factory.StartNew(() =>
            {
                // CloseWnd touches the window and mainForm, so it must run on the UI scheduler.
                // The pool task only waits for it to finish.
                Task.Factory.StartNew(() => CloseWnd(), new System.Threading.CancellationTokenSource().Token, TaskCreationOptions.None, _syncContextTaskScheduler).Wait();
            });
            hideTimer.Close();
        }
    }
}
