/*
 * Shows a slider that sets the opacity of the hotkey display window and stores the chosen value as
 * a setting. The constructor picks an owner from the main form's windows and hooks up the slider.
 * showWnd loads the saved value into the slider, and the slider handler then applies it. The
 * window hides itself when it loses focus, but only after it has been open for more than
 * checkCount milliseconds.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using EvlaZo.Common;

namespace EvlaZo.GameHotKey
{
    public partial class KeymapDiaphaneityDlg : Window
    {
        private Form_Control mainForm = null;
        private long curTime = 0;
        /// <summary>
        /// Milliseconds after showWnd during which deactivation is ignored, measured with
        /// getCurrentTimeMillis.
        /// </summary>
        private int checkCount = 2000;

        //构造方法
        public KeymapDiaphaneityDlg(Form_Control mainForm)
        {
            this.mainForm = mainForm;
            InitializeComponent();
            ShowInTaskbar = false;
            // The drag window owns this dialog while it is visible, otherwise the display window
            // does; if neither exists, the main form's native handle becomes the owner through
            // WindowInteropHelper.
            if (mainForm.getGameHotKeyDragDlg() != null && mainForm.getGameHotKeyDragDlg().IsVisible)
            {
                Owner = mainForm.getGameHotKeyDragDlg();
            }
            else if (mainForm.getGameHotKeyShowDlg() != null)
            {
                Owner = mainForm.getGameHotKeyShowDlg();
            }
            else
            {
                WindowInteropHelper helper = new WindowInteropHelper(this);
                helper.Owner = mainForm.Handle;
            }
            this.sliderCtrl.showSlider.ValueChanged += SliderValueChanged;
        }
        
        //改变窗口大小
        public void changeWindowPos(double x, double y, double w, double h)
        {
            Left = x;
            Top = y;
            this.Width = w;
            this.Height = h;
        }
        //初始化参数
        private void initValues(string opacity)
        {
            // Assigning the slider value raises SliderValueChanged when it differs from the
            // current one, and that handler applies and saves the value.
            sliderCtrl.showSlider.Value = StringHelper.ParseDouble(opacity, 0);
            showText.Text = opacity == null ? "" : opacity;
        }
        //窗口显示
        public void showWnd()
        {
            string alpha = GameHotkeyConstant.GAME_ALPHA_DEFAULT + "";
            if (SettingValue.getInstance().isExistKey(GameHotkeyConstant.DIALOG_GAMEHOTKEY_ALPHA))
            {
                alpha = SettingValue.getInstance().getSettingValue(GameHotkeyConstant.DIALOG_GAMEHOTKEY_ALPHA);
            }
            // The stored text is turned into an integer string before use, with GAME_ALPHA_DEFAULT
            // given as the default for text that does not parse.
            initValues(StringHelper.ParseInt(alpha, GameHotkeyConstant.GAME_ALPHA_DEFAULT) + "");
            this.Show();
            // Set after Show, so the deactivation grace period counts from the moment the window
            // appears.
            curTime = Constants.getCurrentTimeMillis();
        }
        //窗口隐藏
        public void hideWnd()
        {
            if (this.IsVisible)
            {
                Hide();
            }
        }

        //透明调节
        private void SliderValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The slider value is truncated, so 37.8 becomes 37; the value is ignored if it is -1
            // or below, or if there is no display window.
            int newValue = (int)e.NewValue;
            if (newValue > -1 && mainForm.getGameHotKeyShowDlg() != null)
            {
                mainForm.getGameHotKeyShowDlg().getShowHandler().updateChildrenOpacity(newValue);
                showText.Text = newValue + "";
                SettingValue.getInstance().saveSettingValue(GameHotkeyConstant.DIALOG_GAMEHOTKEY_ALPHA, newValue);
            }
        }

        private void Window_Deactivated(object sender, EventArgs e)
        {
            // Example: if the window was shown at 10000 ms, a deactivation at 11500 gives 1500 and
            // is ignored, while one at 12500 gives 2500, so the window hides and focus returns to
            // the main form.
            if (Constants.getCurrentTimeMillis() - curTime > checkCount)
            {
                hideWnd();
                mainForm.Focus();
            }
        }
    }
}
