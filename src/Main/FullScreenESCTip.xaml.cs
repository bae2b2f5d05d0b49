using System;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;
using EvlaZo.Common;

namespace EvlaZo.Main
{
    /// <summary>
    /// Shown on entering full screen: Esc leaves it. The tip stands at the top centre of the
    /// screen and hides itself after a few seconds; the main form closes it on leaving.
    /// </summary>
    public partial class FullScreenESCTip : Window
    {
        private Form_Control mainForm = null;
        private DispatcherTimer hideTimer = null;
        private int timeNum = 3000;

        public FullScreenESCTip(Form_Control mainForm)
        {
            this.mainForm = mainForm;
            InitializeComponent();
            // Owned through the main form's Win32 handle, so the tip stays above it.
            WindowInteropHelper helper = new WindowInteropHelper(this);
            helper.Owner = mainForm.Handle;
            showLabel.Content = PropertiesValue.getMessage("tg.fullscreen.esc.tip");
        }

        /// <summary>
        /// 显示窗口
        /// </summary>
        public void ShowWnd()
        {
            // Full screen is the primary screen; SystemParameters is already in WPF units.
            Left = (SystemParameters.PrimaryScreenWidth - Width) / 2;
            Top = 20;
            Show();
            // Focus goes back to the main form, so Esc reaches it.
            mainForm.Focus();
            hideTimer = new DispatcherTimer();
            hideTimer.Interval = TimeSpan.FromMilliseconds(timeNum);
            hideTimer.Tick += doHideTimerRun;
            hideTimer.Start();
        }

        private void doHideTimerRun(object sender, EventArgs e)
        {
            hideTimer.Stop();
            Hide();
        }
    }
}
