/*
 * Prompt window whose texts are read from PropertiesValue message keys on load and whose close,
 * cancel and OK buttons all just hide it. It is centered on the game hotkey dialog when that
 * dialog is visible, otherwise on the main form, and it can be dragged with the left button.
 */
using System.Windows.Interop;
using EvlaZo.Common;

namespace EvlaZo.Main
{
    public partial class SoftwareCloseWnd
    {
        public SoftwareCloseWnd(Form_Control mainForm)
        {
            InitializeComponent();
            this.ShowInTaskbar = false;

            // A visible game hotkey dialog becomes the WPF Owner. Otherwise the native owner is
            // the main form's handle. CenterOwner then centers this window on whichever owner was
            // set.
            if (mainForm.getGameHotKeyShowDlg() != null && mainForm.getGameHotKeyShowDlg().IsVisible)
            {
                this.Owner = mainForm.getGameHotKeyShowDlg();
            }
            else
            {
                WindowInteropHelper wndHelper = new WindowInteropHelper(this);
                wndHelper.Owner = mainForm.Handle;
            }
            WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
        }

       

        public void ShowWnd()
        {
            this.Show();
        }

        private void KeyDescShow_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // The texts are filled when the Loaded event fires rather than in the constructor, so
            // they are looked up from PropertiesValue at that point.
            titleLabel.Content = PropertiesValue.getMessage("tg.prompt");
            showLabel.Text = PropertiesValue.getMessage("tg.main.close.btn.set.message");
            okBtn.Content = PropertiesValue.getMessage("tg.app.btn.ok");
            cancelBtn.Content = PropertiesValue.getMessage("tg.app.btn.cancel");
        }

        private void HideWnd_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // The close, cancel and OK handlers only hide the window. The instance stays alive,
            // and ShowWnd can show it again.
            HideWnd();
        }

        private void CancelBtn_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            HideWnd();
        }


        private void OkBtn_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            HideWnd();
        }

        public void HideWnd()
        {
            this.Hide();
        }
        //鼠标按下时，允许拖动窗体
        private void Grid_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // DragMove throws InvalidOperationException unless the left button is down, which this
            // check ensures before calling it.
            if (e.ChangedButton == System.Windows.Input.MouseButton.Left && e.ButtonState == System.Windows.Input.MouseButtonState.Pressed)
                DragMove();
        }
    }
}
