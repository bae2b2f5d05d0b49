/*
 * Shows a transient tip over the main form's display panel with a localized message, then closes
 * it 5000 ms after ShowWnd. The constructor chooses the owner in order: the hotkey drag dialog if
 * it exists and is visible, then the hotkey show dialog, else the main form via its native handle.
 * ShowWnd shows the window, positions it over the panel, starts the hide timer and returns focus
 * to the main form. The timer's Elapsed handler schedules CloseWnd through
 * Constants.syncContextTaskScheduler, and CloseWnd closes the tip and asks the main form to
 * restore display focus.
 */
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using System.Windows.Interop;
using CefSharp;
using CefSharp.WinForms;
using Newtonsoft.Json;
using EvlaZo.Common;
using EvlaZo.Setting;

namespace EvlaZo.Main.ScreenStop
{
    public partial class ScreenStopTip : Window
    {
        Form_Control mainForm = null;
        private System.Timers.Timer hideTimer = null;
        /// <summary>
        /// Longer delay than the screenshot tips: 5000 ms before auto-close.
        /// </summary>
        private int timeNum = 5000;

        public ScreenStopTip(Form_Control mainForm)
        {
            this.mainForm = mainForm;
            InitializeComponent();
            this.ShowInTaskbar = false;
            // A hidden drag dialog is skipped, since owning the tip from an invisible window would
            // not keep it in view.
            if (mainForm.getGameHotKeyDragDlg()!=null&&mainForm.getGameHotKeyDragDlg().IsVisible)
            {
                this.Owner = mainForm.getGameHotKeyDragDlg();
            }
            else if (mainForm.getGameHotKeyShowDlg()!=null)
            {
                this.Owner = mainForm.getGameHotKeyShowDlg();
            }
            else
            {
                WindowInteropHelper helper = new WindowInteropHelper(this);
                helper.Owner = mainForm.Handle;
            }
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
        }

        /// <summary>
        /// 显示窗口
        /// </summary>
        public void ShowWnd()
        {
            Show();
            // Runs after Show so Width from Loaded, 560 in English, is the one centred and
            // clamped.
            MoveWnd();
            InitTimer();
            mainForm.Focus();
        }
        /// <summary>
        /// 关闭窗体
        /// </summary>
        public void CloseWnd()
        {
            this.Close();
            mainForm.TroubleshootDisplayFocus();
        }

        /// <summary>
        /// 移动窗口
        /// </summary>
        public void MoveWnd()
        {
            if (mainForm != null && mainForm.getPanelDisplay() != null)
            {

                // Clamps width to the converted panel width; longer text may then be cut, hence
                // the tooltip set in Loaded.
                if (this.Width > mainForm.SwitchDpiXForForm((int)mainForm.getPanelDisplay().Width))
                {
                    this.Width = mainForm.SwitchDpiXForForm((int)mainForm.getPanelDisplay().Width);
                }
                // Centres horizontally over the panel: e.g. panel 900 wide and tip 560 gives an
                // offset of 170.
                this.Left = mainForm.SwitchDpiXForForm(mainForm.Location.X) + mainForm.SwitchDpiXForForm((int)mainForm.getPanelDisplay().Left) + (mainForm.SwitchDpiXForForm((int)mainForm.getPanelDisplay().Width) - ((Width))) / 2;
                // Centres vertically within the panel below the title-bar height constant.
                this.Top = (int)(mainForm.SwitchDpiYForForm(mainForm.Location.Y) + Constants.TG_TOP_TITLE_H + (mainForm.SwitchDpiYForForm((int)mainForm.getPanelDisplay().Height) - ((Height))) / 2);
            }
        }

        /// <summary>
        /// 窗口加载数据
        /// </summary>
        private void ScreenStopTip_Loaded(object sender, RoutedEventArgs e)
        {
            if (LanguageUtil.isLanguageForEN_US)
            {
                this.Width = 560;
            }
            showLabel.Content = PropertiesValue.getMessage("tg.screen.stop.smartkey.use.tip");
            // Tooltip repeats the full message so text clipped by the width clamp can still be
            // read.
            showLabel.ToolTip = showLabel.Content;
        }

        /// <summary>
        /// 初使化定时器
        /// </summary>
        private void InitTimer()
        {
            // Disposes a previous timer so a repeated ShowWnd does not schedule two closes.
            if (hideTimer != null)
            {
                hideTimer.Close();
                hideTimer = null;
            }
            hideTimer = new System.Timers.Timer();
            hideTimer.Enabled = true;
            hideTimer.Interval = timeNum;
            hideTimer.Elapsed += this.doHideTimerRun;
            hideTimer.Start();
        }

        /// <summary>
        /// 执行定时器操作
        /// </summary>
        /// <param name="source"></param>
        /// <param name="e"></param>
        private void doHideTimerRun(object source, System.Timers.ElapsedEventArgs e)
        {
            Task.Factory.StartNew(() =>
            {
                // CloseWnd is queued on the synchronization-context scheduler, as the window can
                // only be closed from the thread it belongs to; the outer task performs the
                // blocking Wait.
                Task.Factory.StartNew(() => CloseWnd(), new CancellationTokenSource().Token, TaskCreationOptions.None, Constants.syncContextTaskScheduler).Wait();
            });
            // Closes the repeating timer after the first tick.
            hideTimer.Close();
        }
        
    }
}
