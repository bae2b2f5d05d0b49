/*
 * Shows a small, ownerless-in-taskbar tip window over the main form's display panel to report that
 * a screenshot failed, then closes it on its own after 3000 ms. The caller builds it with the main
 * form and calls ShowWnd, which shows the window, repositions it over the panel, starts the hide
 * timer and hands focus back to the main form. When the timer fires, CloseWnd is marshalled
 * through Constants.syncContextTaskScheduler, closes the window and asks the main form to restore
 * display focus.
 */
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using EvlaZo.Common;

namespace EvlaZo.Main.ScreenShot
{
    /// <summary>
    /// ScreenShotFailed.xaml 的交互逻辑
    /// </summary>
    public partial class ScreenShotFailed : Window
    {
        Form_Control mainForm = null;
        private System.Timers.Timer hideTimer = null;
        /// <summary>
        /// Auto-close delay in milliseconds, copied into the timer's Interval.
        /// </summary>
        private int timeNum = 3000;

        public ScreenShotFailed(Form_Control mainForm)
        {
            this.mainForm = mainForm;
            InitializeComponent();

            this.ShowInTaskbar = false;
            // The game hotkey dialog, when present, becomes the WPF owner so the tip stays above
            // it; otherwise the WinForms main form is attached as native owner through its handle,
            // since it is not a WPF Window.
            if (mainForm.getGameHotKeyShowDlg()!=null)
            {
                this.Owner = mainForm.getGameHotKeyShowDlg();
            }
            else
            {
                var helper = new System.Windows.Interop.WindowInteropHelper(this);
                helper.Owner = mainForm.Handle;
            }
           this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
        }

        /// <summary>  
        /// 显示使用截图失败的图片 
        /// </summary> 
        public void ShowWnd()
        {
            this.Show();
            // Runs after Show so the layout from Loaded is in place, and its explicit Left/Top
            // replace the CenterOwner placement.
            moveDialog();
            initTimer();
            // Returns keyboard focus to the main form so the non-interactive tip does not keep it.
            mainForm.Focus();
        }

        /// <summary>
        /// 关闭窗口
        /// </summary>
        public void CloseWnd()
        {
            this.Close();
            mainForm.TroubleshootDisplayFocus();
        }
        /// <summary>
        /// 移动窗口到屏幕中心 
        /// </summary>
        public void moveDialog()
        {
            if (mainForm != null && mainForm.getPanelDisplay() != null)
            {
                // Clamps the tip to the panel width so the centring offset below cannot go
                // negative.
                if (this.Width>mainForm.SwitchDpiXForForm((int)mainForm.getPanelDisplay().Width))
                {
                    this.Width = mainForm.SwitchDpiXForForm((int)mainForm.getPanelDisplay().Width);
                }
                // Centres horizontally over the panel: form X plus panel left plus half the spare
                // width, e.g. panel width 800 and tip width 400 give an offset of 200.
                this.Left = mainForm.SwitchDpiXForForm(mainForm.Location.X) + mainForm.SwitchDpiXForForm((int)mainForm.getPanelDisplay().Left) + (mainForm.SwitchDpiXForForm((int)mainForm.getPanelDisplay().Width) - ((Width))) / 2;
                // Vertically the title-bar height constant is added unconverted before centring
                // within the panel height.
                this.Top = (int)(mainForm.SwitchDpiYForForm(mainForm.Location.Y) + Constants.TG_TOP_TITLE_H + (mainForm.SwitchDpiYForForm((int)mainForm.getPanelDisplay().Height) - ((Height))) / 2);
            }
        }

        /// <summary>
        /// 界面上数据的初使化控制  
        /// </summary>
        private void ScreenShotSuccessForClipboard_Loaded(object sender, RoutedEventArgs e)
        {
            showLabel.Content = PropertiesValue.getMessage("tc.snapshot.error.message");
        }

        /// <summary>
        /// 初使化定时器  
        /// </summary>
        private void initTimer()
        {
            // Disposes any earlier timer so a second ShowWnd does not leave two timers closing the
            // window.
            if (this.hideTimer != null)
            {
                this.hideTimer.Close();
                this.hideTimer = null;
            }
            this.hideTimer = new System.Timers.Timer();
            this.hideTimer.Enabled = true;
            this.hideTimer.Interval = this.timeNum;
            this.hideTimer.Elapsed += this.doHideTimerRun;
            this.hideTimer.Start();
        }

        /// <summary>
        /// 执行定时器关闭窗口功能  
        /// </summary>
        private void doHideTimerRun(object source, System.Timers.ElapsedEventArgs e)
        {
            Task.Factory.StartNew(() =>
            {
                // The inner task runs CloseWnd on the synchronization-context scheduler, because
                // the window can only be closed from the thread it belongs to; the outer pool task
                // does the blocking Wait instead of the timer thread.
                Task.Factory.StartNew(() => this.CloseWnd(), new CancellationTokenSource().Token, TaskCreationOptions.None, Constants.syncContextTaskScheduler).Wait();
            });
            // The timer repeats by default, so it is closed after the first tick to close the
            // window only once.
            this.hideTimer.Close();

        }
    }
}
