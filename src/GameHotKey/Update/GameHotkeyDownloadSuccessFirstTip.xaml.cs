/*
 * A non-modal tip shown after a first successful hotkey download. It is owned by the show dialog
 * and centered on it. Both dismiss paths hide the tip and then, when a GameControlMode exists,
 * call showUserHelp. On load, the title and button text come from PropertiesValue, and the body
 * lines come from GameHotkeyConstant.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;

using EvlaZo.Common;

namespace EvlaZo.GameHotKey.Update
{
    /// <summary>
    /// The first apk download success tip window
    /// </summary>
    public partial class GameHotkeyDownloadSuccessFirstTip : Window
    {
        #region construction method

        private Form_Control mainForm = null;

        public GameHotkeyDownloadSuccessFirstTip(Form_Control mainForm)
        {
            this.mainForm = mainForm;

            InitializeComponent();

            this.ShowInTaskbar = false;
            // The owner is set after InitializeComponent, and CenterOwner uses it when the window
            // is first shown.
            this.Owner = mainForm.getGameHotKeyShowDlg();
            this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
        }
        #endregion

        #region private method

        public void ShowWnd()
        {
            // Focus returns to the main form right after Show, the same as in the download prompt.
            this.Show();
            this.mainForm.Focus();
        }

        public void HideWnd()
        {
            this.Hide();

            this.mainForm.TroubleshootDisplayFocus();
        }

        private void CloseBtn_Click(object sender, RoutedEventArgs e)
        {
            // Hiding comes before showUserHelp, and help opens only if the main form has a control
            // mode.
            this.HideWnd();

            if (null != mainForm.getGameControlMode())
            {
                mainForm.getGameControlMode().showUserHelp();
            }
        }

        private void HideWnd_Click(object sender, RoutedEventArgs e)
        {
            this.HideWnd();

            if (null != mainForm.getGameControlMode())
            {
                mainForm.getGameControlMode().showUserHelp();
            }
        }
        private void DownLoadTipWnd_Loaded(object sender, RoutedEventArgs e)
        {
            titleLabel.Content = PropertiesValue.getMessage("tg.prompt");
            closeBtn.Content = PropertiesValue.getMessage("tc.wifi.set.button");

            // label1 to label4 take their text through Content, while label5 and label6 are set
            // through Text.
            label1.Content = GameHotkeyConstant.DOWNLOD_HOTKEY_SUCCESS_1;
            label2.Content = GameHotkeyConstant.DOWNLOD_HOTKEY_SUCCESS_2;
            label3.Content = GameHotkeyConstant.DOWNLOD_HOTKEY_SUCCESS_3;
            label4.Content = GameHotkeyConstant.DOWNLOD_HOTKEY_SUCCESS_4;

            label5.Text = GameHotkeyConstant.DOWNLOD_HOTKEY_SUCCESS_5;
            label6.Text = GameHotkeyConstant.DOWNLOD_HOTKEY_SUCCESS_6;
        }

       

        #endregion

        private void Grid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
                DragMove();
        }
    }
}
