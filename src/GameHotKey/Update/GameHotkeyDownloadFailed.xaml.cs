/*
 * A non-modal notice shown when downloading the key macro fails, with a link that retries the
 * request. Either constructor makes the main form's native handle the owner, because the main form
 * is a Form_Control and not a WPF window. ShowWnd shows the window, places it over the main form's
 * display panel through moveDialog, and then gives focus back to the main form. Clicking the
 * hyperlink hides the notice and asks the game control mode to request the macro again.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Interop;
using EvlaZo.GameHotKey;
using EvlaZo.Common;
using System.Threading.Tasks;

namespace EvlaZo.GameHotKey.Update
{
    /// <summary>
    /// GameHotkeyDownloadFailed.xaml 的交互逻辑
    /// </summary>
    public partial class GameHotkeyDownloadFailed : Window
    {

        private readonly TaskScheduler _syncContextTaskScheduler = TaskScheduler.FromCurrentSynchronizationContext();

        private Form_Control mainForm = null;
        private GameHotKeyDragDlg dragDlg = null;

        /// <summary>
        /// 按键宏下载失败提示
        /// </summary>
        /// <param name="dragDlg"></param>
        public GameHotkeyDownloadFailed(GameHotKeyDragDlg dragDlg)
        {
            this.dragDlg = dragDlg;
            this.mainForm = dragDlg.getMainForm();
            InitializeComponent();
            this.ShowInTaskbar = false;
            WindowInteropHelper helper = new WindowInteropHelper(this);
            // WindowInteropHelper lets a WPF window be owned by a native handle, so the notice
            // stays above the main form and minimizes with it.
            helper.Owner = dragDlg.getMainForm().Handle;
            this.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
        }
        public GameHotkeyDownloadFailed(Form_Control mainForm)
        {
            this.mainForm = mainForm;
            InitializeComponent();
            this.ShowInTaskbar = false;
            WindowInteropHelper helper = new WindowInteropHelper(this);
            helper.Owner = mainForm.Handle;
            this.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
        }

        //显示提示框
        public void ShowWnd()
        {
            this.Show();
            moveDialog();
            // Show returns at once, and focus then goes back to the main form instead of staying
            // on the notice.
            mainForm.Focus();
        }

        //隐藏提示框
        public void HideWnd()
        {
            this.Hide();
        }

        /// <summary>
        /// 移动弹出窗口的位置
        /// </summary>
        public void moveDialog()
        {
            if (mainForm != null)
            {
                // Centers the notice across the display panel: form X, plus panel left, plus half
                // the spare width, with the form values passed through the DPI conversion. If that
                // conversion leaves values unchanged, form X 100, panel left 10, panel width 800
                // and a 400-wide notice give 100 + 10 + (800 - 400) / 2 = 310.
                this.Left = mainForm.SwitchDpiXForForm(mainForm.Location.X) +
                        mainForm.SwitchDpiXForForm(mainForm.getPanelDisplay().Left) +
                        (mainForm.SwitchDpiXForForm(mainForm.getPanelDisplay().Width) - this.Width) / 2;
                // Adds Constants.TG_TOP_TITLE_H to the form's Y before the centering offset, and
                // truncates the sum to int.
                this.Top = (int)(mainForm.SwitchDpiYForForm(mainForm.Location.Y) +
                    Constants.TG_TOP_TITLE_H + (mainForm.SwitchDpiYForForm(mainForm.getPanelDisplay().Height) - this.Height) / 2);
            }
            else if (dragDlg != null)
            {
                // Runs only when mainForm is null, and does the same arithmetic through the drag
                // dialog's main form.
                this.Left = dragDlg.getMainForm().SwitchDpiXForForm(dragDlg.getMainForm().Location.X) +
                        dragDlg.getMainForm().SwitchDpiXForForm(dragDlg.getMainForm().getPanelDisplay().Left) +
                        (dragDlg.getMainForm().SwitchDpiXForForm(dragDlg.getMainForm().getPanelDisplay().Width) - this.Width) / 2;
                this.Top = (int)(dragDlg.getMainForm().SwitchDpiYForForm(dragDlg.getMainForm().Location.Y) +
                    Constants.TG_TOP_TITLE_H + (dragDlg.getMainForm().SwitchDpiYForForm(dragDlg.getMainForm().getPanelDisplay().Height) - this.Height) / 2);
            }
        }

        private void DownLoadTipWnd_Loaded(object sender, RoutedEventArgs e)
        {
            label1.Content = GameHotkeyConstant.DOWNLOD_HOTKEY_FAILED;
            InlineCollection inlines = clickLink.Inlines;  //首相取得Hyperlink的InlineCollection集合对象     
            // The cast throws InvalidCastException unless the hyperlink's content starts with a
            // Run, so the XAML must keep plain text as its first inline.
            Run run = (Run)inlines.FirstInline;  //第一个元素，为包含Hyperlink内容的Run对象
            run.Text = GameHotkeyConstant.DOWNLOD_HOTKEY_AGAIN;
        }

        /// <summary>
        /// 点击超链接
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            HideWnd();
            // The retry is sent only when a control mode exists, the connection is up and keys are
            // enabled. Otherwise the click only closes the notice.
            if (mainForm.getGameControlMode() != null)
            {
                if (mainForm.getConnectionLogic().IsConnected())
                {
                    if (mainForm.getGameControlMode().getKeyEnabled())
                    {
                        mainForm.getGameControlMode().getRequestNewVersionHotKey().requestApkHotkeyAgain(false);
                    }
                }
            }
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
    }
}
