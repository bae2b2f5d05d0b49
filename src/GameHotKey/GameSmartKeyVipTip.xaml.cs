/*
 * Shows the VIP variant of the smart key tip window, owned by and centered over a parent window
 * and kept out of the taskbar. As in the non-VIP tip, the Loaded handler fills the text from
 * message keys, the close buttons hide the window so ShowWnd can reuse it, the link opens a
 * tutorial address by UI language, and the grid drags the window. Unlike that tip, it leaves
 * label2 as defined in XAML and shows the third tip line with its numbering removed.
 */
using System;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using EvlaZo.Common;
using EvlaZo.PublicComponents;

namespace EvlaZo.GameHotKey
{
    public partial class GameSmartKeyVipTip : Window
    {
        public GameSmartKeyVipTip(Window parentWnd)
        {
            InitializeComponent();
            ShowInTaskbar = false;
            Owner = parentWnd;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
        }

        //显示窗口
        public void ShowWnd()
        {
            this.Show();
        }
        //隐藏窗口
        public void HideWnd()
        {
            Hide();
        }
        //关闭窗口
        public void CloseWnd()
        {
            Close();
        }
        
        //Do not use
        private void NeverNotify_Checked(object sender, RoutedEventArgs e)
        {
            doSmartTip(true);
        }

        //Do not use
        private void NeverNotify_Unchecked(object sender, RoutedEventArgs e)
        {
            doSmartTip(false);
        }

        //Do not use
        private void doSmartTip(bool flag)
        {
            SettingValue.getInstance().saveTipForSmartUse(flag);
        }

        //关闭
        private void CloseBtn_Click(object sender, RoutedEventArgs e)
        {
            // Hiding rather than closing keeps the instance reusable, because a closed WPF window
            // cannot be shown again.
            HideWnd();
        }

        //关闭
        private void HideWnd_Click(object sender, RoutedEventArgs e)
        {
            HideWnd();
        }

        //加载事件
        private void DownLoadTipWnd_Loaded(object sender, RoutedEventArgs e)
        {
            // Visible text is looked up by message key when the window loads, so it follows the
            // language PropertiesValue resolves.
            titleLabel.Content = PropertiesValue.getMessage("tc.about.new.year.error.confirm.dialog.title");
            closeBtn.Content = PropertiesValue.getMessage("tc.input.dialog.konw");
            neverNotify.Content = PropertiesValue.getMessage("tg.downlod.notify");
            label1.Text = PropertiesValue.getMessage("tg.game.setting.smartkey.use.tip");
            label4.Text = PropertiesValue.getMessage("tg.game.setting.smartkey.use.tip2.1");
            label5.Text = PropertiesValue.getMessage("tg.game.setting.smartkey.use.tip2.2");
            label6.Text = PropertiesValue.getMessage("tg.game.setting.smartkey.use.notice");
            Run run = new Run(PropertiesValue.getMessage("tg.game.setting.smartkey.use.tutorial"));
            // Clearing first makes the localized run replace the hyperlink's text instead of
            // adding to it.
            HLink.Inlines.Clear();
            HLink.Inlines.Add(run);


            
            // Strips the numbering from the tip text: a message "2. Open settings" becomes "Open
            // settings". Replace removes every occurrence, not only a leading one.
            string temp = PropertiesValue.getMessage("tg.game.setting.smartkey.use.tip2");
            temp = temp.Replace("2、","");
            temp = temp.Replace("2. ", "");
            label3.Text = temp;
        }

        //打开链接
        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // An English UI gets the English tutorial address and any other language gets the
                // default one; if the launch throws, the exception is swallowed and nothing else
                // happens.
                if (LanguageUtil.isLanguageForEN_US)
                {
                    System.Diagnostics.Process.Start(GameHotkeyConstant.SMART_KEY_COURSE_URL_EN);
                }
                else
                {
                    System.Diagnostics.Process.Start(GameHotkeyConstant.SMART_KEY_COURSE_URL);
                }
            }
            catch (System.Exception)
            {
                
            }
        }

        //移动窗口
        private void Grid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Starts a drag only when the left button raised the event.
            if (e.ChangedButton == MouseButton.Left)
                this.DragMove();
        }
    }
}
