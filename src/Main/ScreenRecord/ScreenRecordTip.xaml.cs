/*
 * Shows a topmost prompt that stays out of the taskbar, tied to a device serial and shown at most
 * once per serial, because ShowWnd saves a flag in SettingValue. The constructor picks an owner so
 * the prompt centers over whichever main-window dialog is active. Both buttons go through
 * CloseWnd, which hands focus back to the main form.
 */
using System;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Threading;
using EvlaZo.Main;
using EvlaZo.Common;
using EvlaZo.PublicComponents;
using EvlaZo.Setting;

namespace EvlaZo.Main.ScreenRecord
{
    /// <summary>
    /// ScreenRecordTip.xaml 的交互逻辑
    /// </summary>
    public partial class ScreenRecordTip : Window
    {
        private Form_Control mainForm = null;
        private String serial;
        public ScreenRecordTip(Form_Control mainForm,String serial)
        {
            this.mainForm = mainForm;
            this.serial = serial;
            this.ShowInTaskbar = false;
            this.Topmost = true;
            InitializeComponent();
            // Owner falls through three cases: the drag dialog only while it is visible, else the
            // show dialog if it exists, else the main form's native Handle through
            // WindowInteropHelper, which lets a non-WPF window own this one.
            if (mainForm.getGameHotKeyDragDlg()!=null&& mainForm.getGameHotKeyDragDlg().IsVisible)
            {
                Owner = mainForm.getGameHotKeyDragDlg();
            }
            else if (mainForm.getGameHotKeyShowDlg() != null)
            {
                Owner = mainForm.getGameHotKeyShowDlg();
            }
            else
            {
                new System.Windows.Interop.WindowInteropHelper(this).Owner = mainForm.Handle;
            }
            this.WindowStartupLocation = WindowStartupLocation.CenterOwner;

        }

        public void ShowWnd()
        {
            // The flag is keyed by serial: after the first showing it is saved as true, and later
            // calls do nothing for that serial.
            if (!SettingValue.getInstance().getScreenRecordTip(serial))
            {
                this.Show();
                mainForm.Focus();
                SettingValue.getInstance().saveScreenRecordTip(serial, true);
            }
               
        }

        public void CloseWnd()
        {
            this.Close();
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

        private void DownLoadTipWnd_Loaded(object sender, RoutedEventArgs e)
        {
            if (LanguageUtil.isLanguageForEN_US)
            {
                WarningImage.Margin = new Thickness(0,20,0,0);
                ShowLabel.Margin = new Thickness(35,25,0,0);

            }
            titleLabel.Content = PropertiesValue.getMessage("tg.prompt");
            ShowLabel.Text = PropertiesValue.getMessage("tg.screen.record.not.vip.tip");
            okBtn.Content = PropertiesValue.getMessage("tc.input.dialog.konw");
        }


        private void Grid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove is only valid while the left button is pressed, so other buttons are
            // ignored.
            if (e.ChangedButton == MouseButton.Left)
                this.DragMove();
        }

    }
}
