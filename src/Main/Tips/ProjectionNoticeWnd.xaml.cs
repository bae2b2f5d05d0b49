/*
 * Shows a projection notice with a do-not-remind check box, owned either by the hot-key dialogs
 * and main form or by the settings form. The Form_Control constructor picks the visible drag
 * dialog, then the show dialog, then the main form's native handle. The Form_Setting constructor
 * always uses the settings form's handle and takes mainForm from settingForm.MainForm, so focus
 * calls still reach the main form. ShowWnd shows the window every time, while the check box saves
 * saveProjectionLockAppTip for the serial on every change.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using EvlaZo.Common;
using Window = System.Windows.Window;

namespace EvlaZo.Main.Tips
{
    /// <summary>
    /// ProjectionNoticeWnd.xaml 的交互逻辑
    /// </summary>
    public partial class ProjectionNoticeWnd : Window
    {
        private Form_Control mainForm = null;
        private string serial;
        public ProjectionNoticeWnd(Form_Control mainForm, string serial)
        {
            this.mainForm = mainForm;
            this.serial = serial;
            this.ShowInTaskbar = false;
            InitializeComponent();
            if (mainForm.getGameHotKeyDragDlg() != null && mainForm.getGameHotKeyDragDlg().IsVisible == true)
            {
                this.Owner = mainForm.getGameHotKeyDragDlg();
            }
            else if (mainForm.getGameHotKeyShowDlg() != null)
            {
                this.Owner = mainForm.getGameHotKeyShowDlg();
            }
            else
            {
                new System.Windows.Interop.WindowInteropHelper(this).Owner = mainForm.Handle;
            }

            this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
        }

        /// <summary>
        /// Settings-form variant: the owner is the settings form's native handle, so CenterOwner
        /// centres the window over that form rather than over the hot-key dialogs.
        /// </summary>
        public ProjectionNoticeWnd(Form_Setting settingForm, string serial)
        {
            // mainForm comes from the settings form because ShowWnd and CloseWnd need it for focus
            // calls.
            this.mainForm = settingForm.MainForm;
            this.serial = serial;
            this.ShowInTaskbar = false;
            InitializeComponent();

            new System.Windows.Interop.WindowInteropHelper(this).Owner = settingForm.Handle;

            this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
        }



        /// <summary>
        /// No stored flag is read here; unlike NeedLockAppWnd.ShowWnd, this method shows the window
        /// every time it is called.
        /// </summary>
        public void ShowWnd()
        {
            this.Show();
            mainForm.Focus();
        }

        public void CloseWnd()
        {
            this.Hide();
            // Hide rather than Close, so the window can be shown again; focus handling returns to
            // the main form.
            mainForm.TroubleshootDisplayFocus();
        }

        private void NeverNotify_Checked(object sender, RoutedEventArgs e)
        {
            doNeverNotify(true);
        }

        private void NeverNotify_Unchecked(object sender, RoutedEventArgs e)
        {
            doNeverNotify(false);
        }

        private void doNeverNotify(bool flag)
        {
            // The projection flag is stored separately from the lock-app flags, keyed by the
            // serial.
            SettingValue.getInstance().saveProjectionLockAppTip(serial, flag);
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
            // English text needs different margins for the image and both labels; other languages
            // keep the XAML layout.
            if (LanguageUtil.isLanguageForEN_US)
            {
                WarningImage.Margin = new Thickness(0, 10, 0, 0);
                ShowLabel1.Margin = new Thickness(35, 15, 0, 0);
                ShowLabel2.Margin = new Thickness(10, 225, 0, 0);
                ShowLabel2.Margin = new Thickness(10, 0, 0, 10);

            }

            titleLabel.Content = PropertiesValue.getMessage("tg.prompt");
            ShowLabel1.Text = PropertiesValue.getMessage("tg.setting.device.start.click.now");
            ShowLabel2.Text = PropertiesValue.getMessage("tg.setting.device.setting.swich.projection.notice");
            okBtn.Content = PropertiesValue.getMessage("tc.input.dialog.konw");
            neverNotify.Content = PropertiesValue.getMessage("tg.donot.note.anymore");



            // Replacing the hyperlink's inlines shows the localized link text once, even if Loaded
            // runs again.
            Run run = new Run(PropertiesValue.getMessage("tg.setting.device.setting.swich.projection.notice.click"));
            HLink.Inlines.Clear();
            HLink.Inlines.Add(run);
        }



        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (LanguageUtil.isLanguageForEN_US)
                {
                    System.Diagnostics.Process.Start("http://www.vendor.example/en/evlazo/qa/index.php?u=80&t=qa2");
                }
                else
                {
                    System.Diagnostics.Process.Start("http://www.vendor.example/evlazo/qa/index.php?u=80&t=qa2");
                }
            }
            catch (Exception)
            {

            }
        }

        private void Grid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // A left-button drag moves the window.
            if (e.ChangedButton == MouseButton.Left)
                DragMove();
        }

    }
}
