/*
 * Shows a transient tip over the main form's display panel saying a screenshot was copied to the
 * clipboard, closing itself 3000 ms later. ShowWnd shows the window, positions it over the panel,
 * starts the hide timer and returns focus to the main form. The Loaded handler widens the window
 * for the English UI and fills the label, which is why positioning runs after Show. The timer's
 * Elapsed handler schedules CloseWnd through Constants.syncContextTaskScheduler, and CloseWnd
 * closes the tip and asks the main form to restore display focus.
 */
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using EvlaZo.Common;

namespace EvlaZo.Main.ScreenShot
{
    /// <summary>
    /// ScreenShotSuccessForClipboard.xaml 的交互逻辑
    /// </summary>
    public partial class ScreenShotSuccessForClipboard : Window
    {
        Form_Control mainForm = null;
        private System.Timers.Timer hideTimer = null;
        private int timeNum = 3000;

        public ScreenShotSuccessForClipboard(Form_Control mainForm)
        {
            this.mainForm = mainForm;
            InitializeComponent();

            this.ShowInTaskbar = false;
            // Prefers the game hotkey dialog as WPF owner; without it the WinForms main form is
            // set as native owner through its window handle.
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
        /// 显示截图保存到剪切板的图片  
        /// </summary> 
        public void ShowWnd()
        {
            this.Show();
            // Must follow Show: Loaded may have changed Width to 450, and the centring below uses
            // the final width.
            moveDialog();
            initTimer();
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
                // Keeps the tip no wider than the panel, after conversion by SwitchDpiXForForm.
                if (this.Width>mainForm.SwitchDpiXForForm((int)mainForm.getPanelDisplay().Width))
                {
                    this.Width = mainForm.SwitchDpiXForForm((int)mainForm.getPanelDisplay().Width);
                }
                // Left is the form X plus the panel left plus half the free width; a 450-wide tip
                // over a 650-wide panel is offset by 100.
                this.Left = mainForm.SwitchDpiXForForm(mainForm.Location.X) + mainForm.SwitchDpiXForForm((int)mainForm.getPanelDisplay().Left) + (mainForm.SwitchDpiXForForm(mainForm.getPanelDisplay().Width) - ((Width))) / 2;
                // Top adds the title-bar height constant, then centres within the panel height.
                this.Top = (int)(mainForm.SwitchDpiYForForm(mainForm.Location.Y) + Constants.TG_TOP_TITLE_H + (mainForm.SwitchDpiYForForm((int)mainForm.getPanelDisplay().Height) - ((Height))) / 2);
            }
        }
        /// <summary>
        /// 界面上数据的初使化控制  
        /// </summary>
        private void ScreenShotSuccessForClipboard_Loaded(object sender, RoutedEventArgs e)
        {
            if (LanguageUtil.isLanguageForEN_US)
            {
                // English text needs more room; this width is still clamped to the panel by
                // moveDialog.
                this.Width = 450;
            }
            showLabel.Content = PropertiesValue.getMessage("tg.setting.item.screen.shot.success.clipboard");
        }

        /// <summary>
        /// 初使化定时器  
        /// </summary>
        private void initTimer()
        {
            // Releases a previous timer before making a new one, so only one pending close exists.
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
                // CloseWnd touches the window, so it runs on the synchronization-context
                // scheduler; the Wait blocks only the outer pool task.
                Task.Factory.StartNew(() => this.CloseWnd(), new CancellationTokenSource().Token, TaskCreationOptions.None, Constants.syncContextTaskScheduler).Wait();
            });
            // Stops the repeating timer after its first tick.
            this.hideTimer.Close();

        }
    }
}
