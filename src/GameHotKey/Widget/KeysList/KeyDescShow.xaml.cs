/*
 * A panel that shows a script's title and description. On load it fills both labels with localized
 * text from PropertiesValue. ShowPanel writes the title (after the localized title prefix) and the
 * description, copies each into a tooltip, then makes the panel visible. The close button or
 * HidePanel hides it again.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using EvlaZo.Common;

namespace EvlaZo.GameHotKey.Widget.KeysList
{
    /// <summary>
    /// KeyDescShow.xaml 的交互逻辑
    /// </summary>
    public partial class KeyDescShow : UserControl
    {
        public KeyDescShow()
        {
            InitializeComponent();
        }
    
        private void KeyDescShow_Loaded(object sender, RoutedEventArgs e)
        {
            titleLabel.Content = PropertiesValue.getMessage("tg.hotkey.setting.hotkey.desc");
            showTitle.Content = PropertiesValue.getMessage("tg.hotkey.setting.hotkey.title");
        }

        private void HideWnd_Click(object sender, RoutedEventArgs e)
        {
            HidePanel();
        }

        public void ShowPanel(String title, String desc)
        {
            SetTitle(title);
            setDesc(desc);
            this.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// 关闭窗口
        /// </summary>
        public void HidePanel()
        {
            this.Visibility = Visibility.Hidden;
        }

        public void SetTitle(String text)
        {
            // The label shows the localized prefix followed by the text, while the tooltip gets
            // the bare text without the prefix.
            showTitle.Content = PropertiesValue.getMessage("tg.hotkey.setting.hotkey.title") + text;
            showTitle.ToolTip = text;
        }

        public void setDesc(String desc)
        {
            showDesc.Text = desc;
            showDesc.ToolTip = desc;
        }
    }
}
