/*
 * A non-modal prompt about a download for one device and package, identified by serial and
 * packName. The constructor chooses an owner window, and the prompt is then centered on it.
 * ShowWnd displays the prompt and gives focus back to the main form. Every close button runs
 * through HideWnd, which asks the main form to sort out display focus. The never-notify checkbox
 * records a per-device, per-package setting, and Cancel instead marks the device's current app
 * record so that later prompts are skipped.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;

using EvlaZo.GameHotKey.Control;
using EvlaZo.Common;

namespace EvlaZo.GameHotKey.Update
{
    public partial class DownLoadTipWnd : Window
    {
        #region construction method

        private Form_Control mainForm = null;

        private string serial;
        private string packName;
        private bool isShowCancelBtn = true;
        
        public DownLoadTipWnd(Form_Control mainForm, string serial, string packName, bool isShowCancelBtn)
        {
            this.mainForm = mainForm;
            this.serial = serial;
            this.packName = packName;
            this.isShowCancelBtn = isShowCancelBtn;

            this.ShowInTaskbar = false;

            InitializeComponent();

            // Owner preference: the drag dialog only while it is visible, otherwise the show
            // dialog, otherwise the main form itself. The null check comes first so that IsVisible
            // is never read on a null dialog.
            if (null != mainForm.getGameHotKeyDragDlg() && mainForm.getGameHotKeyDragDlg().IsVisible)
            {
                Owner = mainForm.getGameHotKeyDragDlg();
            }
            else if (null != mainForm.getGameHotKeyShowDlg())
            {
                Owner = mainForm.getGameHotKeyShowDlg();
            }
            else
            {
                // The main form supplies a native Handle rather than a WPF Window, so ownership is
                // attached through WindowInteropHelper using the raw handle.
                WindowInteropHelper windowInteropHelper = new WindowInteropHelper(this);
                windowInteropHelper.Owner = mainForm.Handle;
            }

            WindowStartupLocation = WindowStartupLocation.CenterOwner;
        }
        #endregion

        #region private method

        public void ShowWnd()
        {
            this.Show();
            // Focus moves straight back to the main form, so the prompt stays open without taking
            // keyboard input.
            this.mainForm.Focus();
        }

        public void HideWnd()
        {
            this.Hide();

            this.mainForm.TroubleshootDisplayFocus();
        }

        private void NeverNotify_Checked(object sender, RoutedEventArgs e)
        {
            doSigmaInputMethod(true);
        }

        private void NeverNotify_Unchecked(object sender, RoutedEventArgs e)
        {
            doSigmaInputMethod(false);
        }

        /// <summary>
        /// Checking the box stores the current TG version under a key built from serial and
        /// package, and unchecking stores an empty string under the same key. For example, serial
        /// "A1" and package "com.x" give the key "DOWNLOADISPROMPTVERSION|A1|com.x".
        /// </summary>
        private void doSigmaInputMethod(bool flag)
        {
            string TGVersion = AppCenterConstant.getTGVersion();

            if (flag)
            {
                SettingValue.getInstance().saveSettingValue("DOWNLOADISPROMPTVERSION|" + serial + "|" + packName, TGVersion);
            }
            else
            {
                SettingValue.getInstance().saveSettingValue("DOWNLOADISPROMPTVERSION|" + serial + "|" + packName, "");
            }
        }

        private void OkBtn_Click(object sender, RoutedEventArgs e)
        {
            this.HideWnd();
        }

        private void CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            // The window is hidden first. If there is no control mode, or no current app record
            // for this serial and package, nothing else changes.
            this.HideWnd();

            if (null != mainForm.getGameControlMode())
            {
                //取消本次更新，后续不再提示这台设备之前安装的这个app。
                AppUpdataTime appUpdataTime = mainForm.getGameControlMode().getDeviceCurApk(this.serial, this.packName);
                if (null != appUpdataTime)
                {
                    appUpdataTime.NoPrompt = true;
                }
            }
        }

        private void CloseBtn_Click(object sender, RoutedEventArgs e)
        {
            this.HideWnd();
        }

        private void HideWnd_Click(object sender, RoutedEventArgs e)
        {
            this.HideWnd();

        }
        /// <summary>
        /// Runs on Loaded, so the localized texts replace whatever the XAML set.
        /// </summary>
        private void DownLoadTipWnd_Loaded(object sender, RoutedEventArgs e)
        {
            this.titleLabel.Content = PropertiesValue.getMessage("tg.prompt");
            this.okBtn.Content = PropertiesValue.getMessage("tg.app.btn.ok");
            this.cancelBtn.Content = PropertiesValue.getMessage("tg.app.btn.cancel");
            this.closeBtn.Content = PropertiesValue.getMessage("tc.macro.close");
            this.showLabel.Text = PropertiesValue.getMessage("tg.downlod.describe");
            this.neverNotify.Content = PropertiesValue.getMessage("tg.downlod.notify");
        }

        /// <summary>
        /// Removes the separator and checkbox from showGrid, not just hiding them, and resets the
        /// margins so the label and button grids fill the freed space.
        /// </summary>
        public void HideNeverNotifyCheckbox()
        {
            this.neverNotify.Visibility = System.Windows.Visibility.Hidden;
            this.splitLine.Visibility = System.Windows.Visibility.Hidden;

            this.showGrid.Children.Remove(splitLine);
            this.showGrid.Children.Remove(neverNotify);

            this.labelGrid.Margin = new Thickness(30, 35, 30, 50);
            this.btnGrid.Margin = new Thickness(0, 0, 0, 0);
        }
        #endregion

        /// <summary>
        /// A left-button press anywhere on the grid drags the window.
        /// </summary>
        private void Grid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
                DragMove();
        }
    }
}
