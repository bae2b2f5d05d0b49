using System.Windows;
using System.Windows.Interop;
using EvlaZo.Common;

namespace EvlaZo.Dailog.Notice
{
    /// <summary>
    /// The main form's message window for the VIP check (network lost, logged out, account
    /// refused). Made once with the form; each message shows it again, so it only hides.
    /// </summary>
    public partial class NotNetTipDialog : Window
    {
        public NotNetTipDialog(Form_Control mainForm)
        {
            InitializeComponent();
            WindowInteropHelper helper = new WindowInteropHelper(this);
            helper.Owner = mainForm.Handle;
            this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            titleLabel.Content = PropertiesValue.getMessage("tg.prompt");
            okBtn.Content = PropertiesValue.getMessage("tg.app.btn.ok");
        }

        /// <summary>
        /// Runs on the window's dispatcher.
        /// </summary>
        public void SetTextAndShowMessageWindow(string text)
        {
            showText.Text = text;
            Show();
        }

        private void HideBtn_Click(object sender, RoutedEventArgs e)
        {
            Hide();
        }
    }
}
