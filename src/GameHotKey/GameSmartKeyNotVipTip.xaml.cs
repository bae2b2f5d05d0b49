/*
 * Shows a localized tip window about the smart key feature, owned by a given parent window,
 * centered over it and kept out of the taskbar. The Loaded handler fills the labels, buttons and
 * tutorial link from message keys. The close buttons only hide the window, so the same instance
 * can be shown again with ShowWnd. The link opens a tutorial address chosen by UI language, and
 * pressing on the grid drags the window.
 */
using System;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using EvlaZo.Common;
using EvlaZo.PublicComponents;

namespace EvlaZo.GameHotKey
{
    public partial class GameSmartKeyNotVipTip : Window
    {
        public GameSmartKeyNotVipTip(Window parentWnd)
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

        //do not use
        private void NeverNotify_Checked(object sender, RoutedEventArgs e)
        {
            doSigmaInputMethod(true);
        }

        //do not use
        private void NeverNotify_Unchecked(object sender, RoutedEventArgs e)
        {
            doSigmaInputMethod(false);
        }

        //do not use
        private void doSigmaInputMethod(bool flag)
        {
            SettingValue.getInstance().saveTipForSmartUse(flag);
        }

        //关闭
        private void CloseBtn_Click(object sender, RoutedEventArgs e)
        {
            // Hides instead of closing, because a closed WPF window cannot be shown again, while
            // ShowWnd can redisplay a hidden one.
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
            // Visible text is looked up by message key each time the window loads, so it follows
            // whatever language PropertiesValue resolves.
            titleLabel.Content = PropertiesValue.getMessage("tc.about.new.year.error.confirm.dialog.title");
            closeBtn.Content = PropertiesValue.getMessage("tc.input.dialog.konw");
            neverNotify.Content = PropertiesValue.getMessage("tg.downlod.notify");
            label1.Text = PropertiesValue.getMessage("tg.game.setting.smartkey.use.tip");
            label2.Text = PropertiesValue.getMessage("tg.game.setting.smartkey.use.tip1");
            label3.Text = PropertiesValue.getMessage("tg.game.setting.smartkey.use.tip2");
            label4.Text = PropertiesValue.getMessage("tg.game.setting.smartkey.use.tip2.1");
            label5.Text = PropertiesValue.getMessage("tg.game.setting.smartkey.use.tip2.2");
            label6.Text = PropertiesValue.getMessage("tg.game.setting.smartkey.use.notice");
            Run run = new Run(PropertiesValue.getMessage("tg.game.setting.smartkey.use.tutorial"));
            // The hyperlink's existing inlines are cleared first, so the localized run replaces
            // its text rather than being appended to it.
            HLink.Inlines.Clear();
            HLink.Inlines.Add(run);
        }

        //打开链接
        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // An English UI gets the English tutorial address and any other language gets the
                // default one; if starting the process throws, the exception is swallowed and the
                // click has no visible effect.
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
            // DragMove throws unless the left button is down, so both the button that changed and
            // its pressed state are checked first.
            if (e.ChangedButton == MouseButton.Left && e.ButtonState == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }
    }
}
