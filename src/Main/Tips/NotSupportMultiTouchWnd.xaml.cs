/*
 * Non-modal WPF notice window shown over the main form and reused by hiding instead of closing.
 * The constructor picks the owner in order. It uses mainForm's drag dialog if that exists and is
 * visible, otherwise its show dialog if present, otherwise the main form's native handle. The
 * window is then centred on that owner. The label texts, plus an alternate image and margins for
 * English, are filled in when the window loads.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Interop;
using EvlaZo.Common;


using EvlaZo.Setting;

namespace EvlaZo.Main.Tips
{
    /// <summary>
    /// NotSupportMultiTouchWnd.xaml 的交互逻辑
    /// </summary>
    public partial class NotSupportMultiTouchWnd : Window
    {
        private Form_Control mainForm = null;
        public NotSupportMultiTouchWnd(Form_Control mainForm)
        {
            this.mainForm = mainForm;

            this.ShowInTaskbar = false;

            InitializeComponent();

            if (null!=mainForm.getGameHotKeyDragDlg() && mainForm.getGameHotKeyDragDlg().IsVisible)
            {
                this.Owner = mainForm.getGameHotKeyDragDlg();
            }
            else if (null != mainForm.getGameHotKeyShowDlg())
            {
                this.Owner = mainForm.getGameHotKeyShowDlg();
            }
            else
            {
                // A native handle cannot go into Window.Owner, so WindowInteropHelper assigns it
                // instead.
                new WindowInteropHelper(this).Owner = mainForm.Handle;              
            }
            
            this.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;            
        }

        public void ShowWnd() {
            this.Show();
            // Keyboard focus goes back to the main form while the notice stays visible.
            mainForm.Focus();

        }

        public void CloseWnd() {
             // Hiding keeps this instance alive so ShowWnd can show it again.
             this.Hide();
            mainForm.TroubleshootDisplayFocus();
        }

        private void OkBtn_Click(object sender, RoutedEventArgs e)
        {
            CloseWnd();
        }

        private void HideWnd_Click(object sender, RoutedEventArgs e)
        {
            CloseWnd();
        }

        private void NotSupportMultiTouchWnd_Loaded(object sender, RoutedEventArgs e)
        {
            if (LanguageUtil.isLanguageForEN_US) {
                // The image path is built from the current directory, so it depends on the working
                // directory when the window loads.
                ShowImage.Source = new BitmapImage(new Uri(Environment.CurrentDirectory + "\\resource\\tcg\\usb_mock_click_remind_en.png", UriKind.Absolute));
                ShowLabel.Margin = new Thickness(5, 10, 0, 0);
                ShowImage.Margin = new Thickness(10, 115, 0, 0);               
            }
            titleLabel.Content = PropertiesValue.getMessage("tg.prompt");
            ShowLabel.Text = SettingConstant.TIP_USB_MOCK_CLICK_REMIND;
            NoticeLabel.Content = SettingConstant.TIP_USB_MOCK_CLICK_WARN;

            okBtn.Content = PropertiesValue.getMessage("tc.input.dialog.konw");
          
        }

        private void Grid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
                this.DragMove();
        }

    }
}
