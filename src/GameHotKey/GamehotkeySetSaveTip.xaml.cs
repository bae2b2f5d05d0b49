/*
 * Asks for the name under which to save a hotkey scheme, as a modal dialog centered over its
 * owner. ShowWnd builds the prompt from the scheme's kind and from whether saving would overwrite
 * an existing scheme, then fills the name field. It then blocks in ShowDialog until a button or
 * the close control closes the window. The Loaded handler supplies the fixed labels once the
 * window appears.
 */
using System.Windows;
using System.Windows.Input;
using EvlaZo.Common;
using EvlaZo.PublicComponents;

namespace EvlaZo.GameHotKey
{
    public partial class GamehotkeySetSaveTip : Window
    {
        public GamehotkeySetSaveTip(Window parentWnd)
        {
            InitializeComponent();
            ShowInTaskbar = false;
            Owner = parentWnd;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            ShowInTaskbar = false;
        }

        public void ShowWnd(bool isOfficialKey,bool isPrivateKey, string saveName, bool isNeedCover)
        {
            if (label1 != null)
            {
                string type = PropertiesValue.getMessage("tg.hotkey.setting.download.local.defname");
                // The kind defaults to the local name. Official is checked first, so a key flagged
                // as both official and private is described as official.
                if (isOfficialKey)
                {
                    type = PropertiesValue.getMessage("tg.hotkey.setting.download.official.defname");
                }
                else if (isPrivateKey)
                {
                    type = PropertiesValue.getMessage("tg.hotkey.setting.download.private.defname");
                }
                string content = string.Format(PropertiesValue.getMessage("tg.hotkey.setting.saveas.tip"), type);
                // When an overwrite is needed, its prompt replaces the plain save-as prompt, with
                // the same kind inserted by string.Format.
                if(isNeedCover){
                    content = string.Format(PropertiesValue.getMessage("tg.hotkey.setting.saveas.cover.tip"), type);
                }
                label1.Text = content;
            }
            if (inputField != null)
            {
                inputField.Text = saveName;
                // Selecting all and focusing lets typed input replace the suggested name at once.
                inputField.SelectAll();
                inputField.Focus();
            }
            // ShowWnd does not return until one of the click handlers below calls Close.
            ShowDialog();
        }

        private void KeyDescShow_Loaded(object sender, RoutedEventArgs e)
        {
            titleLabel.Content = PropertiesValue.getMessage("tc.about.new.year.error.confirm.dialog.title");
            label2.Text = PropertiesValue.getMessage("tg.hotkey.setting.saveas.name");
            okBtn.Content = PropertiesValue.getMessage("tg.hotkey.setting.saveas.btn.yes");
            cancelBtn.Content = PropertiesValue.getMessage("tg.hotkey.setting.saveas.btn.no");

        }

        private void HideWnd_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
        private void CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
        private void OkBtn_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
        private void Grid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove requires the left button to be down, so it is started only in that state.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }
    }
}
