/*
 * Shows a small dialog telling the user to connect a phone before installing an app from the app
 * centre. The dialog is owned by the main form and centred on it, and its texts come from the
 * language file when it loads. OK closes it and hands focus back to the main form, and a press on
 * the grid drags it.
 */
using System.Windows;
using System.Windows.Input;
using EvlaZo.Common;

namespace EvlaZo.AppCenter.Download
{
    /// <summary>
    /// 应用中心安装应用时没有连接手机：提示先连接手机。
    /// </summary>
    public partial class DownloadNoDeviceWnd : Window
    {
        private Form_Control mainForm = null;

        /// <summary>
        /// Owned by the main form through its native handle and shown in the middle of it.
        /// </summary>
        public DownloadNoDeviceWnd(Form_Control mainForm)
        {
            this.mainForm = mainForm;
            InitializeComponent();
            this.ShowInTaskbar = false;
            // The main form is a WinForms form with no WPF Window to assign, so ownership goes
            // through its native handle; this keeps the dialog above the main form and gives
            // CenterOwner a window to centre on.
            new System.Windows.Interop.WindowInteropHelper(this).Owner = mainForm.Handle;
            this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
        }

        public void ShowWnd()
        {
            this.Show();
        }

        private void DownloadNoDeviceWnd_Loaded(object sender, RoutedEventArgs e)
        {
            titleLabel.Content = AppCenterConstant.TIP_LABEL;
            tipLabel.Text = PropertiesValue.getMessage("tg.app.download.no.device.tip");
            okBtn.Content = PropertiesValue.getMessage("tg.app.btn.ok");
        }

        private void OkBtn_Click(object sender, RoutedEventArgs e)
        {
            Close();
            mainForm.TroubleshootDisplayFocus();
        }

        private void Grid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }
    }
}
