/*
 * Shows a per-device notice with a do-not-remind check box. Ownership falls back from the visible
 * drag dialog to the show dialog, then to the main form's native handle. ShowWnd checks the
 * getLockAppTip flag for the serial and reports through its return value whether the window
 * appeared. A caller can therefore tell a suppressed notice from a shown one. The check box writes
 * saveLockAppTip for the same serial on each change; this flag is separate from the one the THA
 * notice uses.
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
    /// NeedLockAppWnd.xaml 的交互逻辑
    /// </summary>
    public partial class NeedLockAppWnd : Window
    {
        private Form_Control mainForm = null;
        private string serial;
        public NeedLockAppWnd(Form_Control mainForm, string serial)
        {
            this.mainForm = mainForm;
            this.serial = serial;
            this.ShowInTaskbar = false;
            InitializeComponent();
            // The drag dialog is used only while it is visible; a hidden one falls through to the
            // show dialog.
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
        /// Returns true only when the window was shown, and false when the user earlier chose not
        /// to be reminded for this serial.
        /// </summary>
        public bool ShowWnd()
        {
            if (!SettingValue.getInstance().getLockAppTip(serial))
            {
                this.Show();
                mainForm.Focus();
                return true;
            }
            return false;
        }

        public void CloseWnd()
        {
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
            // Saved at once on each check-box change, keyed by the serial passed to the
            // constructor.
            SettingValue.getInstance().saveLockAppTip(serial, flag);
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
            // English text gets a different layout: the image and label move up and the link moves
            // down; other languages keep the XAML margins.
            if (LanguageUtil.isLanguageForEN_US)
            {
                WarningImage.Margin = new Thickness(0, 5, 0, 0);
                ShowLabel.Margin = new Thickness(30, 5, 0, 0);
                LinkLabel.Margin = new Thickness(30, 110, 0, 0);

            }

            titleLabel.Content = PropertiesValue.getMessage("tg.prompt");
            ShowLabel.Text = PropertiesValue.getMessage("tg.setting.device.setting.connect.local.notice");
            okBtn.Content = PropertiesValue.getMessage("tc.input.dialog.konw");
            neverNotify.Content = PropertiesValue.getMessage("tg.donot.note.anymore");


            // Clearing before adding keeps the hyperlink to a single run of localized text.
            Run run = new Run(PropertiesValue.getMessage("tg.setting.device.setting.swich.projection.notice.click"));
            HLink.Inlines.Clear();
            HLink.Inlines.Add(run);
        }



        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Chooses the English or the default help page; any launch exception is ignored,
                // and the window is not closed in either case.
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
            if (e.ChangedButton == MouseButton.Left)
                DragMove();
        }

    }
}
