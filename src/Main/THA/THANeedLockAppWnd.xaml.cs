/*
 * Shows a permission notice with a do-not-remind check box, keyed by device serial. The
 * constructor picks the owner window: the drag dialog when it is visible, else the show dialog,
 * else the main form's native handle. ShowWnd reads the flag stored for this serial and shows
 * nothing when it is set. Each check-box change writes the flag back immediately under the same
 * serial. Closing only hides the window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using EvlaZo.Common;
using Window = System.Windows.Window;

namespace EvlaZo.Main.THA
{
    /// <summary>
    /// THANeedLockAppWnd.xaml 的交互逻辑
    /// </summary>
    public partial class THANeedLockAppWnd : Window
    {
        private Form_Control mainForm = null;
        /// <summary>
        /// Device key under which the do-not-remind flag is read and saved.
        /// </summary>
        private string serial;
        public THANeedLockAppWnd(Form_Control mainForm, string serial)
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
                // With neither dialog available, the owner is set through mainForm's native handle
                // via WindowInteropHelper.
                new System.Windows.Interop.WindowInteropHelper(this).Owner = mainForm.Handle;
            }

            this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
        }


        public void ShowWnd()
        {
            // The flag is true after the check box was checked for this serial, which suppresses
            // the notice.
            if (!SettingValue.getInstance().getThaLockAppTip(serial))
            {
                this.Show();
                mainForm.Focus();
            }
        }

        public void CloseWnd()
        {
            // Hide keeps the instance alive, so ShowWnd can show it again.
            this.Hide();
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
            // Written on every toggle, so unchecking the box before closing turns reminders back
            // on.
            SettingValue.getInstance().saveThaLockAppTip(serial, flag);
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
            // The English layout needs a taller window (350) and moves the second tip and the link
            // further down; other languages keep the XAML layout.
            if (LanguageUtil.isLanguageForEN_US)
            {
                this.Height = 350;
                ShowLabel2.Margin = new Thickness(10, 100, 0, 0);
                linkLabel.Margin = new Thickness(10, 180, 0, 0);
            }
                       

            titleLabel.Content = PropertiesValue.getMessage("tg.prompt");
            ShowLabel1.Text = PropertiesValue.getMessage("tg.tha.permission.tip.1");
            ShowLabel2.Text = PropertiesValue.getMessage("tg.tha.permission.tip.2");
            okBtn.Content = PropertiesValue.getMessage("tc.input.dialog.konw");
            neverNotify.Content = PropertiesValue.getMessage("tg.donot.note.anymore");


            // The hyperlink's inlines are cleared before the run is added, so reloading does not
            // duplicate the text.
            Run run = new Run(PropertiesValue.getMessage("tg.setting.device.setting.swich.projection.notice.click"));
            HLink.Inlines.Clear();
            HLink.Inlines.Add(run);
        }



        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The help page address depends on the UI language; a failure to launch the
                // browser is swallowed.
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
            // Only the left button starts a drag, which lets the user move the window by its grid.
            if (e.ChangedButton == MouseButton.Left)
            {
                DragMove();
            }
        }

    }
}
