/*
 * Pops up a buy / learn-more prompt beside the main form, then hides it automatically unless the
 * pointer is over it. ShowWnd shows the window, positions it with moveDialog and arms a one-shot
 * timer. When the timer fires, the hide runs as a task on Constants.syncContextTaskScheduler and
 * is skipped while isMouseIn is true. Moving the pointer in and back out hides the window at once
 * and drops the timer. Hiding never closes the window, so the same instance can be shown again.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using EvlaZo.Common;
using Window = System.Windows.Window;

namespace EvlaZo.Main.THA
{
    /// <summary>
    /// THABuyWnd.xaml 的交互逻辑
    /// </summary>
    public partial class THABuyWnd : Window
    {
        private Form_Control mainForm = null;
        /// <summary>
        /// Set by MouseEnter and cleared by InitTimer and MouseLeave; while it is true, the timer
        /// callback leaves the window visible.
        /// </summary>
        private bool isMouseIn = false;
        private System.Threading.Timer hideTimer = null;
        /// <summary>
        /// Delay in milliseconds before the auto-hide check runs.
        /// </summary>
        private int timeNum = 2000;

        private static string TAOBAO_URL = "https://shop.vendor.example/";
        private static string THA_URL = "http://www.vendor.example/tha/";

        public THABuyWnd(Form_Control mainForm)
        {
            this.mainForm = mainForm;
            InitializeComponent();
            this.ShowInTaskbar = false;
            // CenterOwner applies only to the first placement; moveDialog then sets Left and Top
            // explicitly.
            this.Owner = mainForm.getGameHotKeyShowDlg();
            this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
        }

        public void ShowWnd()
        {
            this.Show();
            moveDialog();
            InitTimer();
            mainForm.Focus();
        }

        public void CloseWnd()
        {
            this.Hide();
            mainForm.TroubleshootDisplayFocus();
        }

        public void moveDialog()
        {
            if (mainForm != null && mainForm.getPanelDisplay() != null)
            {
                // Right edges line up: a form at X 100 and 800 wide with a window 300 wide gives
                // 100 + 800 - 300 = 600, with each form value first passed through
                // SwitchDpiXForForm.
                this.Left = mainForm.SwitchDpiXForForm(mainForm.Location.X) + mainForm.SwitchDpiXForForm(mainForm.Width) - this.Width;
                // Vertically centres the window on c_SendSoundBtnGrid: grid top plus title height,
                // minus half the height difference, so a 120-high window next to a 40-high grid
                // starts 40 above the grid top.
                this.Top = mainForm.SwitchDpiYForForm(mainForm.Location.Y) + mainForm.SwitchDpiYForWpf((int)mainForm.getGameHotKeyShowDlg().c_SendSoundBtnGrid.Margin.Top) + Constants.TG_TOP_TITLE_H - (this.Height - mainForm.SwitchDpiYForWpf((int)mainForm.getGameHotKeyShowDlg().c_SendSoundBtnGrid.Height)) / 2;
            }
        }
        private void DownLoadTipWnd_Loaded(object sender, RoutedEventArgs e)
        {
            Label1.Content = PropertiesValue.getMessage("sound.wizard");
            TextBlock1.Text = PropertiesValue.getMessage("tg.tha.no.bug.conntent");
            GoBuyBtn.Content = PropertiesValue.getMessage("buy.now");
            LearnMoreBtn.Content = PropertiesValue.getMessage("learn.more");
        }

        private void InitTimer()
        {
            isMouseIn = false;
            CloseTimer();
            // A period of 0 makes the timer fire once, timeNum milliseconds after it is armed.
            hideTimer = new System.Threading.Timer(new System.Threading.TimerCallback(doHideTimerRun), "doHideTimer", timeNum, 0);
        }

        private void CloseTimer()
        {
            if (hideTimer != null)
            {
                hideTimer.Dispose();
                hideTimer = null;
            }
        }

        private void doHideTimerRun(object state)
        {
            Task.Factory.StartNew(() =>
            {
                Task.Factory.StartNew(() =>
                {
                    if (!isMouseIn)
                    {
                        this.CloseWnd();
                        CloseTimer();
                    }
                }, new System.Threading.CancellationTokenSource().Token, TaskCreationOptions.None, Constants.syncContextTaskScheduler).Wait();
            }
             );
        }

        private void GoBuyBtn_Click(object sender, RoutedEventArgs e)
        {
            // Process.Start opens the page; if it throws, the exception is swallowed and the
            // window stays open because CloseWnd is skipped.
            try
            {
                System.Diagnostics.Process.Start(TAOBAO_URL);
                CloseWnd();
            }
            catch (Exception)
            {

            }
        }

        private void LearnMoreBtn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start(THA_URL);
                CloseWnd();
            }
            catch (Exception)
            {

            }
        }

        private void THABuyWnd_MouseEnter(object sender, MouseEventArgs e)
        {
            isMouseIn = true;
        }

        private void THABuyWnd_MouseLeave(object sender, MouseEventArgs e)
        {
            if (isMouseIn)
            {
                isMouseIn = false;
                this.CloseWnd();
                CloseTimer();
            }
        }

    }
}
