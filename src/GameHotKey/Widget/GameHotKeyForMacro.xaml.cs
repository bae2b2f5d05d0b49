/*
 * Implements a single-key macro widget for the hot-key drag dialog. The constructor disables the
 * input method on its text box and adds a hidden white frame. Given a parent dialog, it also
 * creates a widget control and an input control bound to that box. Text is set and read through
 * the input control, hovering shows the frame and close button, and the edit button hands this
 * widget to the dialog to switch its setting view.
 */
using EvlaZo.Common;
using EvlaZo.GameHotKey.Widget.WidgetControl;
using EvlaZo.GameHotKey;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace EvlaZo.GameHotKey.Widget
{
    /// <summary>
    /// GameHotKeyForMacro.xaml 的交互逻辑
    /// </summary>
    public partial class GameHotKeyForMacro : GameHotKeyGridWidget
    {
        //外框   
        private Border m_br;
        private GameHotKeyDragDlg m_setDlg;
        private GameHotKeyInputControl m_inputCtl;
        private GameHotKeyWidgetControl m_widgetCtl;

        public GameHotKeyForMacro(GameHotKeyDragDlg parent)
        {
            this.InitializeComponent();

            InitText();

            // Turning the input method off stops typed keys from going through IME composition, so
            // the box receives plain key input.
            InputMethod.SetIsInputMethodEnabled(this.c_InputBox,false); 
            //外边框
            m_br = new Border()
            {
                Width = this.Width,
                Height = this.Height,
                BorderBrush = new SolidColorBrush(Colors.White),
                BorderThickness = new Thickness(1),
                Visibility = Visibility.Hidden
            };
            this.Children.Add(m_br);

            if (null != parent)
            {
                m_setDlg = parent;
                m_widgetCtl = new GameHotKeyWidgetControl(this, parent);

                m_inputCtl = new GameHotKeyInputControl(this, parent, c_InputBox);
            }
           
        }

        private void InitText()
        {
            //使用 （按下左键后再按键）
            c_GridToolTip.Text = PropertiesValue.getMessage("tg.game.hot.key.set.tooltip.set.key");
        }

        private void gameHotKeyForDefault_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            m_br.Width = this.Width;
            m_br.Height = this.Height;
            Canvas.SetLeft(m_br, 0);
            Canvas.SetTop(m_br, 0);
            m_br.Visibility = Visibility.Visible;
            c_closeBtn.Visibility = Visibility.Visible;
        }

        private void gameHotKeyForDefault_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            m_br.Visibility = Visibility.Hidden;
            c_closeBtn.Visibility = Visibility.Hidden;
        }

        private void c_closeBtn_Click(object sender, RoutedEventArgs e)
        {
            //编辑模式
            m_setDlg.removeWidget(this);

        }

        public TextBox InputText
        {
            get { return this.c_InputBox; }
            // The setter swaps only the field reference; later calls to setInputText and
            // checkInputText pass whichever box it now holds.
            set { this.c_InputBox = value; }
        }

        public void setInputText(string text)
        {
            m_inputCtl.setText(text,c_InputBox);
        }
        public string getInputText()
        {
            return m_inputCtl.ShowText;
        }

        public void checkInputText(TextBox tb, int keycode)
        {
            // Checking a key code against a given box is left entirely to the input control.
            m_inputCtl.keyInputCheck(tb, keycode);
        }

        private void c_editBtn_Click(object sender, RoutedEventArgs e)
        {
            // Passes false and this widget to the dialog, which switches between its hot-key and
            // macro setting views.
            m_setDlg.SwitchHotKeySetOrMarcoSetUI(false, this);
        }
    }
}
