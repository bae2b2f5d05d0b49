/*
 * A non-modal notice shown after the key macro downloads, which hides itself about five seconds
 * after each ShowWnd. ShowWnd shows it, fits and centers it over the main form's display panel,
 * starts a fresh System.Timers.Timer and gives focus back to the main form. The timer fires on a
 * thread-pool thread, so its handler passes HideWnd to the UI thread through a scheduler captured
 * when the window is built.
 */
using System.Windows;
using System.Windows.Controls;
using EvlaZo.GameHotKey;
using EvlaZo.Common;
using System.Threading.Tasks;
using System.Timers;

namespace EvlaZo.GameHotKey.Update
{
    /// <summary>
    /// GameHotkeyDownloadSuccess.xaml 的交互逻辑
    /// </summary>
    public partial class GameHotkeyDownloadSuccess : Window
    {
        /// <summary>
        /// Captured from the constructing thread's synchronization context, so the window must be
        /// created on the UI thread. FromCurrentSynchronizationContext throws when no context is
        /// present.
        /// </summary>
        private readonly TaskScheduler _syncContextTaskScheduler = TaskScheduler.FromCurrentSynchronizationContext();

        private Form_Control mainForm = null;

        private System.Timers.Timer hideTimer = null;
        /// <summary>
        /// Auto-hide delay in milliseconds.
        /// </summary>
        private int timeNum = 5000;

        /// <summary>
        /// 按键宏下载成功提示
        /// </summary>
        /// <param name="dragDlg"></param>
        public GameHotkeyDownloadSuccess(GameHotKeyDragDlg dragDlg)
        {
            mainForm = dragDlg.getMainForm();
            InitializeComponent();
            this.ShowInTaskbar = false;
            this.Owner = dragDlg;
            this.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
        }

        /// <summary>
        /// 按键宏下载成功提示
        /// </summary>
        /// <param name="mainForm"></param>
        public GameHotkeyDownloadSuccess(Form_Control mainForm)
        {
            this.mainForm = mainForm;
            InitializeComponent();
            this.ShowInTaskbar = false;
            this.Owner = mainForm.getGameHotKeyShowDlg();
            this.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
        }

        //显示提示框
        public void ShowWnd()
        {
            this.Show();
            moveDialog();
            initTimer();
            mainForm.Focus();
        }


        //隐藏提示框
        public void HideWnd()
        {
            this.Hide();
            mainForm.TroubleshootDisplayFocus();
        }

        /// <summary>
        /// 移动弹出窗口的位置
        /// </summary>
        public void moveDialog()
        {
            if (mainForm != null)
            {
                // The width is clamped to the panel width first so the centering offset cannot go
                // negative. A 400-wide notice over a 300-wide panel becomes 300 wide and sits at
                // offset (300 - 300) / 2 = 0.
                if (this.Width > mainForm.SwitchDpiXForForm(mainForm.getPanelDisplay().Width))
                {
                    this.Width = mainForm.SwitchDpiXForForm(mainForm.getPanelDisplay().Width);
                }
                this.Left = mainForm.SwitchDpiXForForm(mainForm.Location.X) +
                        mainForm.SwitchDpiXForForm(mainForm.getPanelDisplay().Left) +
                        (mainForm.SwitchDpiXForForm(mainForm.getPanelDisplay().Width) - this.Width) / 2;
                this.Top = (int)(mainForm.SwitchDpiYForForm(mainForm.Location.Y) +
                    Constants.TG_TOP_TITLE_H + (mainForm.SwitchDpiYForForm(mainForm.getPanelDisplay().Height) - this.Height) / 2);
            }
        }

        private void DownLoadTipWnd_Loaded(object sender, RoutedEventArgs e)
        {
            label1.Content = GameHotkeyConstant.DOWNLOD_HOTKEY_SUCCESS_1;
            label2.Content = GameHotkeyConstant.DOWNLOD_HOTKEY_SUCCESS_2;
            label3.Content = GameHotkeyConstant.DOWNLOD_HOTKEY_SUCCESS_3;
            label4.Content = GameHotkeyConstant.DOWNLOD_HOTKEY_SUCCESS_4;
            label5.Text = GameHotkeyConstant.DOWNLOD_HOTKEY_SUCCESS_5;
            label6.Text = GameHotkeyConstant.DOWNLOD_HOTKEY_SUCCESS_6;
        }

        private void initTimer()
        {
            // Closing any earlier timer means a second ShowWnd restarts the five-second count
            // rather than leaving two timers running.
            if (hideTimer != null)
            {
                hideTimer.Close();
                hideTimer = null;
            }
            hideTimer = new System.Timers.Timer();
            hideTimer.Enabled = true;
            hideTimer.Interval = timeNum;
            hideTimer.Elapsed += new System.Timers.ElapsedEventHandler(doHideTimerRun);
            hideTimer.Start();
        }

        private void doHideTimerRun(object source, ElapsedEventArgs e)
        {
            Task.Factory.StartNew(() =>
            {
                // The inner task runs HideWnd on the UI scheduler, while the outer task does the
                // Wait, so the timer's own thread is not blocked.
                Task.Factory.StartNew(() => this.HideWnd(), new System.Threading.CancellationTokenSource().Token,
                                     TaskCreationOptions.None, _syncContextTaskScheduler).Wait();
            });
            // Closing the timer after its first tick makes the hide happen only once.
            hideTimer.Close();
        }
    }
}
