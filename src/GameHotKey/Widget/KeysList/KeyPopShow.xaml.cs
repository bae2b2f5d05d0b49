/*
 * Shows a popup window with a title, a message and a choice of OK, Cancel or Close buttons, where
 * every button hides the window instead of closing it so the same instance can be shown again.
 * Callers build it with one of three constructors, pick a button layout with one of the Show…Btn
 * methods, then call ShowWnd to show it modally or ShowNoModeWnd to show it without blocking.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using EvlaZo;
using EvlaZo.Common;

namespace EvlaZo.GameHotKey.Widget.KeysList
{
    /// <summary>
    /// KeyPopShow.xaml 的交互逻辑
    /// </summary>
    public partial class KeyPopShow : Window {
        public KeyPopShow(Window parentWnd, string title) {
            InitializeComponent();
            this.titleLabel.Content = title;
            // Owner must be set before the window is shown; with it, CenterOwner centres the popup
            // on parentWnd and keeps the popup above it.
            Owner = parentWnd;
            this.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            this.ShowInTaskbar = false;
        }
        public KeyPopShow(Form_Control mainForm, string title) {
            InitializeComponent();
            this.titleLabel.Content = title;
            this.ShowInTaskbar = false;
            this.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
        }
        public KeyPopShow(Form_Setting settingForm, string title) {
            InitializeComponent();
            this.titleLabel.Content = title;
            this.ShowInTaskbar = false;
            // The owner here is a WinForms form, which a WPF Window cannot take as Owner directly,
            // so the form's Win32 handle is set as owner through WindowInteropHelper instead.
            System.Windows.Interop.WindowInteropHelper helper = new System.Windows.Interop.WindowInteropHelper(this);
            helper.Owner = settingForm.MainForm.Handle;
            this.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
        }
        /// <summary>
        /// 默认展示
        /// </summary>
        /// <param name="text"></param>
        public void ShowWnd(string text) {
            this.showLabel.Text = text;
            // ShowDialog blocks the caller while the popup is displayed; ShowNoModeWnd below is
            // the non-blocking variant.
            this.ShowDialog();
        }

        public void ShowNoModeWnd(string text) {
            this.showLabel.Text = text;
            this.Show();
        }
        /// <summary>
        /// 展示确定取消
        /// </summary>
        public void ShowOkAndCancelBtn() {
            this.okBtn.Visibility = Visibility.Visible;
            this.cancelBtn.Visibility = Visibility.Visible;
            // Hidden, unlike Collapsed, keeps the element's layout space, so the remaining buttons
            // stay where they are.
            this.closeBtn.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// 展示「确认」
        /// </summary>
        public void ShowOnlyOkBtn() {
            // Only OK stays visible, so its margin is cleared; the other two buttons are Hidden
            // and still take up their space.
            okBtn.Margin = new Thickness(0, 0, 0, 0);
            this.okBtn.Visibility = Visibility.Visible;
            this.cancelBtn.Visibility = Visibility.Hidden;
            this.closeBtn.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// 展示「取消」
        /// </summary>
        public void ShowOnlyCancelBtn() {
            this.cancelBtn.Margin = new Thickness(0, 0, 0, 0);
            this.cancelBtn.Visibility = Visibility.Visible;
            this.okBtn.Visibility = Visibility.Hidden;
            this.closeBtn.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// 默认展示「关闭」
        /// </summary>
        public void ShowOnlyCloseBtn() {
            closeBtn.Margin = new Thickness(0, 0, 0, 0);
            this.closeBtn.Visibility = Visibility.Visible;
            this.okBtn.Visibility = Visibility.Hidden;
            this.cancelBtn.Visibility = Visibility.Hidden;
        }

        #region 按钮响应槽
        // 窗口加载
        private void KeyDescShow_Loaded(object sender, RoutedEventArgs e) {
            // Captions come from PropertiesValue message keys when the window loads, so they apply
            // whichever button layout was chosen before showing.
            okBtn.Content = PropertiesValue.getMessage("tg.app.btn.ok");
            cancelBtn.Content = PropertiesValue.getMessage("tg.app.btn.cancel");
            closeBtn.Content = PropertiesValue.getMessage("tc.macro.close");
        }

        // 隐藏
        private void HideWnd_Click(object sender, RoutedEventArgs e) {
            // A closed WPF Window cannot be shown again, so every button only hides the window and
            // the instance stays reusable.
            this.Hide();
        }

        // 关闭
        private void CloseBtn_Click(object sender, RoutedEventArgs e) {
            this.Hide();
        }

        // 取消 「这里要注意，关闭事件是要隐藏，不能执行Close事件」
        private void CancelBtn_Click(object sender, RoutedEventArgs e) {
            this.Hide();
        }

        // 确定
        private void OkBtn_Click(object sender, RoutedEventArgs e) {
            this.Hide();
        }

        // 拖动窗口
        private void Grid_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            // DragMove throws unless the left button is down, so only a left press on the
            // grid starts the drag.
            if (e.ChangedButton == MouseButton.Left) {
                this.DragMove();
            }
        }
        #endregion
    }
}
