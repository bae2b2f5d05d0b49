/*
 * Shows a prompt about the mock-click setting for USB connections. Its text comes from key
 * lookups, and its illustration image is chosen by UI language. The window is kept out of the
 * taskbar, owned through its Win32 handle by the main form, and centred on it. Both buttons close
 * it, so each display needs a new instance.
 */
using EvlaZo.Common;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media.Imaging;

namespace EvlaZo.Dialog.Prompt
{
    /// <summary>
    /// DialogNotSupportMultiTouch.xaml 的交互逻辑
    /// </summary>
    public partial class DialogNotSupportMultiTouch : Window
    {
        /// <summary>
        /// The owner is given as a Win32 handle through WindowInteropHelper; CenterOwner then
        /// centres the dialog on that owner.
        /// </summary>
        public DialogNotSupportMultiTouch(Form_Control mainForm)
        {
            InitializeComponent();
            this.ShowInTaskbar = false;
            WindowInteropHelper helper = new WindowInteropHelper(this);
            helper.Owner = mainForm.Handle;
            this.WindowStartupLocation = WindowStartupLocation.CenterOwner;

        }

        /// <summary>
        /// Content is filled on Loaded. The English flag picks usb_mock_click_remind_en.png, and
        /// any other language picks the file without the suffix. Both paths are built from
        /// Environment.CurrentDirectory, the process working directory, not from the executable's
        /// folder.
        /// </summary>
        private void DialogNotSupportMultiTouch_Loaded(object sender, RoutedEventArgs e)
        {
            titleLabel_lockapp.Content = PropertiesValue.getMessage("tg.prompt");
            closeBtn.Content = PropertiesValue.getMessage("tc.wifi.set.button");
            textBox.Text = PropertiesValue.getMessage("tg.setting.item.tip.usb.mock.click");
            textBox_reboot.Text = PropertiesValue.getMessage("tg.setting.item.warn.usb.mock.click");
            if (LanguageUtil.isLanguageForEN_US)
            {
                // 设置图片的 URI
                string imageUri = System.Environment.CurrentDirectory + "\\resource\\tcg\\usb_mock_click_remind_en.png";

                // 创建 BitmapImage 对象
                BitmapImage bitmapImage = new BitmapImage(new Uri(imageUri, UriKind.Absolute));

                // 将图片设置到 Image 控件中
                this.image_usbdebug.Source = bitmapImage;
            }
            else
            {
                // 设置图片的 URI
                string imageUri = System.Environment.CurrentDirectory + "\\resource\\tcg\\usb_mock_click_remind.png";

                // 创建 BitmapImage 对象
                BitmapImage bitmapImage = new BitmapImage(new Uri(imageUri, UriKind.Absolute));

                // 将图片设置到 Image 控件中
                this.image_usbdebug.Source = bitmapImage;
            }
        }

        #region 隐藏 关闭
        private void HideWnd_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void CloseBtn_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        #endregion
    }
}
