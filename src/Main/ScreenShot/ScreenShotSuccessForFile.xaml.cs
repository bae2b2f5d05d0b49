/*
 * Shows a transient tip over the main form's display panel saying a screenshot was saved to a
 * file, with a hyperlink that opens the save folder; it closes itself 3000 ms after ShowWnd. The
 * constructor picks an owner, ShowWnd shows, positions and times the window, and CloseWnd closes
 * it and asks the main form to restore display focus. The Loaded handler fills the label and link
 * text from message keys and shifts the link for the English UI. The folder opened by the link is
 * the configured screenshot and recording path when that setting is non-empty, and a fixed default
 * otherwise.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Diagnostics;
using EvlaZo.Common;
using EvlaZo.Setting;

namespace EvlaZo.Main.ScreenShot
{
    public partial class ScreenShotSuccessForFile : Window
    {
        Form_Control mainForm = null;
        private System.Timers.Timer hideTimer = null;
        private int timeNum = 3000;

        public ScreenShotSuccessForFile(Form_Control mainForm)
        {
            this.mainForm = mainForm;
            InitializeComponent();
            this.ShowInTaskbar = false;
            // Uses the game hotkey dialog as WPF owner when it exists; otherwise attaches the
            // WinForms main form as native owner via its handle.
            if (mainForm.getGameHotKeyShowDlg()!=null)
            {
                this.Owner = mainForm.getGameHotKeyShowDlg();
            }
            else
            {
                var helper = new System.Windows.Interop.WindowInteropHelper(this);
                helper.Owner = mainForm.Handle;
            }
            this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
        }

        /// <summary>  
        /// 显示截图保存文件的图片  
        /// </summary> 
        public void ShowWnd()
        {
            this.Show();
            // Positions after Show so the Loaded layout is applied; explicit Left/Top override
            // CenterOwner.
            moveDialog();
            initTimer();
            // Gives focus back to the main form, so the link is clicked with the mouse rather than
            // the keyboard.
            mainForm.Focus();
        }

        /// <summary>
        /// 关闭窗口 
        /// </summary>
        public void CloseWnd()
        {
            this.Close();
            mainForm.TroubleshootDisplayFocus();
        }
        /// <summary>
        /// 移动窗口到屏幕中心  
        /// </summary>
        public void moveDialog()
        {
            if (mainForm != null && mainForm.getPanelDisplay() != null)
            {
                // Limits the tip width to the panel width so it stays inside the panel when
                // centred.
                if (this.Width>mainForm.SwitchDpiXForForm((int)mainForm.getPanelDisplay().Width))
                {
                    this.Width = mainForm.SwitchDpiXForForm((int)mainForm.getPanelDisplay().Width);
                }
                // Horizontal centre over the panel: e.g. panel left 0, width 1000, tip 400 gives
                // form X plus 300.
                this.Left = mainForm.SwitchDpiXForForm(mainForm.Location.X) + mainForm.SwitchDpiXForForm((int)mainForm.getPanelDisplay().Left) + (mainForm.SwitchDpiXForForm((int)mainForm.getPanelDisplay().Width) - ((Width))) / 2;
                // Vertical centre below the title-bar height constant, which is added without DPI
                // conversion.
                this.Top = (int)(mainForm.SwitchDpiYForForm(mainForm.Location.Y) + Constants.TG_TOP_TITLE_H + (mainForm.SwitchDpiYForForm((int)mainForm.getPanelDisplay().Height) - ((Height))) / 2);
            }
        }

        /// <summary>
        /// 界面上数据的初使化控制  
        /// </summary>
        private void ScreenShotSuccessForFile_Loaded(object sender, RoutedEventArgs e)
        {
            if (LanguageUtil.isLanguageForEN_US)
            {
                // Moves the link right in the English layout, presumably to clear the longer first
                // label.
                linkLabel.Margin = new Thickness(180, 0, 0, 0);
            }
            showLabel.Content = PropertiesValue.getMessage("tg.setting.item.screen.shot.success.file.label1");

            Run run = new Run(PropertiesValue.getMessage("tg.setting.item.screen.shot.success.file.label2"));
            // Replaces the hyperlink's inline content with the localized text, so XAML placeholder
            // text does not remain.
            HLink.Inlines.Clear();
            HLink.Inlines.Add(run);
        }

        /// <summary>
        /// 打开超链接文件   
        /// </summary>
        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            // Fallback folder, kept in a variable outside the try so the log line can name it.
            string folder = SettingConstant.SCREEN_SHOT_SAVED_FOLDER;
            try
            {
                string config = SettingValue.getInstance().getSettingValue(SettingConstant.SETTING_SCREEN_SHOT_AND_RECORD_PATH);
                // An empty or missing setting keeps the default folder.
                if (!StringHelper.IsNullOrEmpty(config))
                {
                    folder = config;
                }
                // Passing a folder path starts the shell on it, which opens it in the file
                // browser; a missing folder throws and is only logged.
                System.Diagnostics.Process.Start(folder);
            }
            catch (Exception ex)
            {
                Log.SystemErr("Screenshot: open File {" + folder + "} fail. " + ex.ToString());
            }
        }

        /// <summary>
        /// 初使化定时器   
        /// </summary>
        private void initTimer()
        {
            // Closes an earlier timer first so repeated ShowWnd calls keep a single pending close.
            if (this.hideTimer != null)
            {
                this.hideTimer.Close();
                this.hideTimer = null;
            }
            this.hideTimer = new System.Timers.Timer();
            this.hideTimer.Enabled = true;
            this.hideTimer.Interval = this.timeNum;
            this.hideTimer.Elapsed += this.doHideTimerRun;
            this.hideTimer.Start();
        }

        /// <summary>
        /// 执行定时器关闭窗口功能    
        /// </summary>
        private void doHideTimerRun(object source, System.Timers.ElapsedEventArgs e)
        {
            Task.Factory.StartNew(() =>
            {
                // Closing must happen where the window belongs, so CloseWnd is queued on the
                // synchronization-context scheduler; the outer pool task absorbs the blocking
                // Wait.
                Task.Factory.StartNew(() => this.CloseWnd(), new CancellationTokenSource().Token, TaskCreationOptions.None, Constants.syncContextTaskScheduler).Wait();
            });
            // Closed after one tick because the timer would otherwise keep firing.
            this.hideTimer.Close();
        }
    }
}
