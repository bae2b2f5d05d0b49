/*
 * A non-modal notice telling the user that no key macro update is available. It is owned by the
 * main form's hotkey show dialog and centered on it, and takes its texts from the properties
 * messages when loaded. Both close handlers hide it and pass focus back through the main form.
 */
using System.Windows;
using System.Windows.Controls;
using EvlaZo.GameHotKey;
using EvlaZo.Common;

namespace EvlaZo.GameHotKey.Update
{
    /// <summary>
    /// GamehotkeyNoUpdateWnd.xaml 的交互逻辑
    /// </summary>
    public partial class GamehotkeyNoUpdateWnd : Window
    {
        private Form_Control mainForm = null;

        /// <summary>
        /// 按键宏无更新提示
        /// </summary>
        /// <param name="mainForm"></param>
        public GamehotkeyNoUpdateWnd(Form_Control mainForm)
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
            // Show returns at once, and focus goes back to the main form while the notice stays
            // visible.
            mainForm.Focus();
        }

        //隐藏提示框
        public void HideWnd()
        {
            this.Hide();
            mainForm.TroubleshootDisplayFocus();
        }

        private void CloseBtn_Click(object sender, RoutedEventArgs e)
        {
            HideWnd();
        }

        /// <summary>
        /// 隐藏弹出窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HideWnd_Click(object sender, RoutedEventArgs e)
        {
            HideWnd();
        }

        private void DownLoadTipWnd_Loaded(object sender, RoutedEventArgs e)
        {
            titleLabel.Content = PropertiesValue.getMessage("tg.prompt");
            closeBtn.Content = PropertiesValue.getMessage("tc.macro.close");
            showLabel.Content = PropertiesValue.getMessage("tg.downlod.Hotkey.noUpdate.tip.1");
        }
    }
}
