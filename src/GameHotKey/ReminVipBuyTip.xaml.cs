/*
 * A tip window that is owned by either a WinForms form or a WPF window and centered on it. The
 * close button, the hide button and the KnowClose area all hide it rather than close it, so the
 * same instance can be shown again with ShowWnd, while CloseWnd ends it. On load it picks an
 * English or a default background image from the current language. A left-button press on the
 * background grid drags the window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using EvlaZo.Common;

namespace EvlaZo.GameHotKey
{
    /// <summary>
    /// ReminVipBuyTip.xaml 的交互逻辑
    /// </summary>
    public partial class ReminVipBuyTip : Window
    {
        /// <summary>
        /// Windows show on the middle of the owner form
        /// </summary>
        /// <param name="mainForm"></param>
        public ReminVipBuyTip(System.Windows.Forms.Form mainForm)
        {
            InitializeComponent();

            this.ShowInTaskbar = false;

            // A WPF window cannot take a WinForms form as its Owner, so the owner is set through
            // the interop helper from the form's native handle; this is what lets CenterOwner
            // below center against the form.
            System.Windows.Interop.WindowInteropHelper helper = new System.Windows.Interop.WindowInteropHelper(this);
            helper.Owner = mainForm.Handle;

            this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
        }

        /// <summary>
        /// Windows show on the middle of the parent window
        /// </summary>
        /// <param name="parentWnd"></param>
        public ReminVipBuyTip(Window parentWnd)
        {
            InitializeComponent();

            this.ShowInTaskbar = false;

            this.Owner = parentWnd;

            this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
        }

        /// <summary>
        /// show windows
        /// </summary>
        public void ShowWnd()
        {
            this.Show();
        }

        /// <summary>
        /// hide windows
        /// </summary>
        public void HideWnd()
        {
            Hide();
        }

        /// <summary>
        /// close windows
        /// </summary>
        public void CloseWnd()
        {
            Close();
        }

        private void CloseBtn_Click(object sender, RoutedEventArgs e)
        {
            HideWnd();
        }

        private void HideWnd_Click(object sender, RoutedEventArgs e)
        {
            HideWnd();
        }

        private void DownLoadTipWnd_Loaded(object sender, RoutedEventArgs e)
        {
            // The pack URIs resolve to images built into the application; the English background
            // is used only when the language check reports en-US, and every other language gets
            // the default image.
            if (LanguageUtil.isLanguageForEN_US)
            {
                this.showGrid.Background = new ImageBrush
                {
                    ImageSource = new BitmapImage(new Uri("pack://application:,,,/Resource/tcg/remin_buy_bg_en.png"))
                };
            }
            else
            {
                this.showGrid.Background = new ImageBrush
                {
                    ImageSource = new BitmapImage(new Uri("pack://application:,,,/Resource/tcg/remin_buy_bg.png"))
                };
            }
        }

        private void KnowClose_MouseDown(object sender, MouseButtonEventArgs e)
        {
            HideWnd();
        }

        private void ShowGrid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws unless the left button is down, so this check keeps right or middle
            // presses from reaching it.
            if (e.ChangedButton == MouseButton.Left)
                this.DragMove();
        }
    }
}
