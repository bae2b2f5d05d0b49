/*
 * Small status window, kept off the taskbar, that shows a status text and a time text beside a
 * given point. Both texts are green-yellow while recording and red otherwise.
 */
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Interop;
using EvlaZo.Common;
using EvlaZo.Main;

namespace EvlaZo.Main
{
    public partial class RecordingTimeTip
    {
        private Form_Control mainForm = null;
        /// <summary>
        /// FromCurrentSynchronizationContext runs at construction and throws
        /// InvalidOperationException when the constructing thread has no current synchronization
        /// context. Instances must therefore be created on a UI thread.
        /// </summary>
        private readonly TaskScheduler _syncContextTaskScheduler =
            TaskScheduler.FromCurrentSynchronizationContext();

        public RecordingTimeTip(Form_Control mainForm)
        {
            this.mainForm = mainForm;
            InitializeComponent();
            this.ShowInTaskbar = false;
            WindowInteropHelper wndHelper = new WindowInteropHelper(this);
            // Setting the native owner to the main form's handle keeps this window above that form
            // in z-order and ties it to that form's minimizing.
            wndHelper.Owner = mainForm.Handle;
        }

        public void ShowWnd()
        {
            this.Show();
            // Focus goes back to the main form right after showing, so the tip does not keep
            // keyboard focus.
            this.mainForm.Focus();
        }

        public void SetTime(bool recording, string status, string time)
        {
            if (recording)
            {
                this.showLabel.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.GreenYellow);
                this.showLabel2.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.GreenYellow);
            }
            else
            {
                this.showLabel.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Red);
                this.showLabel2.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Red);
            }

            this.showLabel.Content = status;
            this.showLabel2.Content = time;
        }
        public void HideWnd()
        {
            this.Hide();
        }

        public bool IsShow()
        {
            return this.IsVisible;
        }

        public void SetPos(int x, int y)
        {
            // Places the window so its right edge sits 25 units right of x. With Width 200 and x =
            // 1000, Left = 825 and the right edge is at 1025. Top is 5 units above y.
            this.Left = x - this.Width + 25;
            this.Top = y - 5;
        }
    }

}
