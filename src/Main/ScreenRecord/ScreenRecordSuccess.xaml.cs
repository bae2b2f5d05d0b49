/*
 * Shows a small WPF notice after a capture is saved, with a link that opens the save folder; it
 * closes itself three seconds after ShowWnd. The game hot-key dialog owns the window when that
 * dialog is visible, otherwise the main form's window handle does. moveDialog centres the notice
 * over the main form's display panel. ShowWnd starts a System.Timers.Timer whose Elapsed handler
 * hands CloseWnd to Constants.syncContextTaskScheduler, because Elapsed is raised on a pool
 * thread.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Documents;
using System.Timers;
using EvlaZo.Common;
using EvlaZo.Setting;
using System.Diagnostics;
using System.Windows.Interop;
using System.Threading.Tasks;
using System.Threading;

namespace EvlaZo.Main.ScreenRecord
{
    /// <summary>
    /// ScreenRecordSuccess.xaml 的交互逻辑
    /// </summary>
    public partial class ScreenRecordSuccess : Window
    {
        Form_Control mainForm = null;
        System.Timers.Timer hideTimer = null;
        /// <summary>
        /// Auto-close delay in milliseconds: 3 * 1000 = 3000, three seconds.
        /// </summary>
        int timeNum = 3 * 1000;
        public ScreenRecordSuccess(Form_Control mainForm)
        {
            this.mainForm = mainForm;
            InitializeComponent();
            this.ShowInTaskbar = false;

            // A visible hot-key dialog owns the notice so it stays above that dialog; otherwise
            // the WPF window is tied to the WinForms main form through its handle.
            if (mainForm.getGameHotKeyShowDlg() != null && mainForm.getGameHotKeyShowDlg().IsVisible)
            {
                this.Owner = mainForm.getGameHotKeyShowDlg();
            }
            else
            {
                new WindowInteropHelper(this).Owner = mainForm.Handle;
            }
            this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
        }

        public void ShowWnd()
        {
            this.Show();
            this.moveDialog();
            initTimer();
            mainForm.Focus();
        }

        public void CloseWnd()
        {
            this.Close();
            mainForm.TroubleshootDisplayFocus();
        }

        public void moveDialog()
        {
            if (mainForm!=null&&mainForm.getPanelDisplay()!=null)
            {
                // Width is capped at the panel's DPI-converted width, then the window is centred
                // on the panel. With converted values form X 100, panel Left 10, panel width 800
                // and window 300, Left is 100 + 10 + 250 = 360.
                if (this.Width>mainForm.SwitchDpiXForForm(mainForm.getPanelDisplay().Width))
                {
                    this.Width = mainForm.SwitchDpiXForForm(mainForm.getPanelDisplay().Width);
                }

                this.Left = mainForm.SwitchDpiXForForm(mainForm.Location.X) + mainForm.SwitchDpiXForForm(mainForm.getPanelDisplay().Left) + (mainForm.SwitchDpiXForForm(mainForm.getPanelDisplay().Width) - this.Width) / 2;
                // Vertical centring adds TG_TOP_TITLE_H to the form's converted top; the cast then
                // truncates the sum.
                this.Top = (int)(mainForm.SwitchDpiYForForm(mainForm.Location.Y) + Constants.TG_TOP_TITLE_H + (mainForm.SwitchDpiYForForm(mainForm.getPanelDisplay().Height) - this.Height) / 2);
            }
        }

        private void ScreenRecordSuccess_Loaded(object sender, RoutedEventArgs e)
        {
            if (LanguageUtil.isLanguageForEN_US)
            {
                linkLabel.Margin = new Thickness(180, 0, 0, 0);
            }
            this.showLabel.Content = PropertiesValue.getMessage("tg.setting.item.screen.shot.success.file.label1");
            Run run2 = new Run(PropertiesValue.getMessage("tg.setting.item.screen.shot.success.file.label2"));
            // The hyperlink's inline content is cleared and replaced by one localized Run.
            this.HLink.Inlines.Clear();
            this.HLink.Inlines.Add(run2);
        }

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            // Uses the default screenshot folder unless the saved setting is non-empty.
            // Process.Start opens the folder through the shell, and a failure is only logged.
            string savedFolder = SettingConstant.SCREEN_SHOT_SAVED_FOLDER;
            try
            {
                string selectedFolder = SettingValue.getInstance().getSettingValue(SettingConstant.SETTING_SCREEN_SHOT_AND_RECORD_PATH);
                if (!StringHelper.IsNullOrEmpty(selectedFolder))
                {
                    savedFolder = selectedFolder;
                }
                Process.Start(savedFolder);
            }
            catch (Exception ex)
            {
                Log.SystemErr("Screenshot: open File {" + savedFolder + "} fail. " + ex.ToString());
            }
        }

        private void initTimer()
        {
            // An earlier timer is closed first, so repeated ShowWnd calls leave only one pending
            // close.
            if (hideTimer != null)
            {
                hideTimer.Close();
                hideTimer = null;
            }
            hideTimer = new System.Timers.Timer();
            hideTimer.Enabled = true;
            hideTimer.Interval = timeNum;
            hideTimer.Elapsed += new ElapsedEventHandler(doHideTimerRun);
            hideTimer.Start();
        }

        private void doHideTimerRun(object source, ElapsedEventArgs e)
        {
            Task.Factory.StartNew(() =>
            {
                // CloseWnd runs through the scheduler and is waited on from another pool task. The
                // timer is then closed; it repeats by default, and closing it makes this handler
                // run once.
                Task.Factory.StartNew(() => this.CloseWnd(), new CancellationTokenSource().Token, TaskCreationOptions.None, Constants.syncContextTaskScheduler).Wait();
            });
            hideTimer.Close();
        }
    }
}
